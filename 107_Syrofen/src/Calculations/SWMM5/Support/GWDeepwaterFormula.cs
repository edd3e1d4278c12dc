/*
 * Groundwater deep-flow formula that keeps the lateral variable converters but scales the whole
 * equation by the factor between the target and source infiltration units. That step does nothing
 * when both flow units share a unit system.
 */
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class GWDeepwaterFormula : GWLateralFormula
   {
      public GWDeepwaterFormula(string sourceString, UnitConversionManager.UnitIndex flowUnit)
         : base(sourceString, flowUnit)
      {
      }

      protected override EquationConverter GetNewEquationConverter(UnitConversionManager.UnitIndex toFlowUnit)
      {
         return new EquationConverter(InfiltrationUnitFromFlowUnit(toFlowUnit), InfiltrationUnitFromFlowUnit(FlowUnit));
      }
   }
}
