/*
 * Maps a formatter name to a display unit and formats stored doubles as text.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   public interface IPresentationUnitsManager
   {
      Unit GetDisplayUnitFor(string formatterName);
      string StringFromDoubleUnit(double value, string formatterName, Unit storageUnit);
   }
}
