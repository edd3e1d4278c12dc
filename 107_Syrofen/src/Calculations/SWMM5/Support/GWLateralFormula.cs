/*
 * Text formula for groundwater lateral flow. Each of the variables Hgw, Hsw, Hcb, Hgs, Ks, K, Fi,
 * Fu and A is rescaled by name when the flow unit changes, and the whole expression is then
 * multiplied by a fixed constant chosen by the target unit system.
 * SwmmTextFormula.ConvertToUnitSystem drives the calls: it registers these converters through
 * InitializeConverters, applies them in order, and applies the GetNewEquationConverter result
 * last.
 */
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class GWLateralFormula : SwmmTextFormula
   {
      public const string HGW = "Hgw";
      public const string HSW = "Hsw";
      public const string HCB = "Hcb";
      public const string HGS = "Hgs";
      public const string KS  = "Ks";
      public const string K   = "K";
      public const string FI  = "Fi";
      public const string FU  = "Fu";
      public const string A   = "A";

      public GWLateralFormula(string sourceString, UnitConversionManager.UnitIndex flowUnit)
         : base(sourceString, flowUnit)
      {
      }

      protected override EquationConverter GetNewEquationConverter(UnitConversionManager.UnitIndex toFlowUnit)
      {
         // Equal flow units get a unitless-to-unitless converter, which UpdateFormula returns
         // untouched.
         if (FlowUnit == toFlowUnit)
         {
            return new EquationConverter();
         }

         // The constant depends only on the target's unit system, so a change between two
         // different SI flow units is also multiplied by the first constant.
         if (UnitSystemFromFlowUnit(toFlowUnit) == UnitConversionManager.UnitSystemIndex.Si)
         {
            return new EquationConverter(() => 0.0699723370538171);
         }
         return new EquationConverter(() => 14.2913620168336);
      }

      protected override SwmmTextFormula CreateNew(string source, UnitConversionManager.UnitIndex flowUnit)
      {
         return new GWLateralFormula(source, flowUnit);
      }

      protected override void InitializeConverters(UnitConversionManager.UnitIndex toFlowUnit)
      {
         AddConverter(HGW, DepthUnitFromFlowUnit(FlowUnit), DepthUnitFromFlowUnit(toFlowUnit));
         AddConverter(HSW, DepthUnitFromFlowUnit(FlowUnit), DepthUnitFromFlowUnit(toFlowUnit));
         AddConverter(HCB, DepthUnitFromFlowUnit(FlowUnit), DepthUnitFromFlowUnit(toFlowUnit));
         AddConverter(HGS, DepthUnitFromFlowUnit(FlowUnit), DepthUnitFromFlowUnit(toFlowUnit));
         AddConverter(KS , InfiltrationUnitFromFlowUnit(FlowUnit), InfiltrationUnitFromFlowUnit(toFlowUnit));
         // Ks is converted before K, and K uses a word-boundary regex, so neither the K inside
         // "Ks" nor the K inside the already inserted "(factor * Ks)" is matched again.
         AddRegexConverter(K, InfiltrationUnitFromFlowUnit(FlowUnit), InfiltrationUnitFromFlowUnit(toFlowUnit));
         AddConverter(FI , InfiltrationUnitFromFlowUnit(FlowUnit), InfiltrationUnitFromFlowUnit(toFlowUnit));
         AddConverter(FU , InfiltrationUnitFromFlowUnit(FlowUnit), InfiltrationUnitFromFlowUnit(toFlowUnit));
         AddConverter(A  , AreaUnitFromFlowUnit(FlowUnit), AreaUnitFromFlowUnit(toFlowUnit));
      }
   }
}
