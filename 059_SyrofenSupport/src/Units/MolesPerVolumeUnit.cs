/*
 * Lists moles or millimoles per liter, numbered from 1.
 */
namespace Syrofen.Support.Units
   {
   public enum MolesPerVolumeUnit
      {
      MolePerLiter=1,
      MilliMolePerLiter
      }
   }
