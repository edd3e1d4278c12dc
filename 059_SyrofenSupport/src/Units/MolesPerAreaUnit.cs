/*
 * Lists moles and millimoles per square meter, foot or centimeter, numbered from 1.
 */
namespace Syrofen.Support.Units
   {
   public enum MolesPerAreaUnit 
      { 
      MolePerSquareMeter=1,
      MilliMolePerSquareMeter,
      MolePerSquareFeet,
      MilliMolePerSquareFeet,
      MolePerSquareCentimeter,
      MilliMolePerSquareCentimeter
      }
   }
