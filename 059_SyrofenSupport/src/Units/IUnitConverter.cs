/*
 * Converts a double to and from a base unit, with one method for each direction.
 */
namespace Syrofen.Support.Units
   {
   public interface IUnitConverter
      {
      double FromBaseUnit(double adouble);
      double ToBaseUnit(double adouble);
      };
   }
