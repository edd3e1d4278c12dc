/*
 * Three unit demand load kinds numbered 0, 1 and 3; no member has 2.
 */
namespace Syrofen.Domain.LibraryObjects
{
   public enum UnitDemandLoadTypeEnum
   {
      PopulationBasedType,
      AreaBasedType,
      CountUnitType = 3
   }
}
