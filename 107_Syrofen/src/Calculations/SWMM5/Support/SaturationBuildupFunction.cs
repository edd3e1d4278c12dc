/*
 * Saturation build-up formula that passes 0 as the second base argument and formulaConst as the
 * third. On conversion it always reports 0 for the rate constant.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class SaturationBuildUpFunction : BuildUpFormula
   {
      public SaturationBuildUpFunction(double maxBuildUp, double formulaConst, BldupNormalizerEnum normalizer, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID = null)
         : base(maxBuildUp, 0, formulaConst, normalizer, unitSystem, sourcePollutantID)
      {
      }

      public override BuildupFunctEnum FunctionType => BuildupFunctEnum.SaturationBuildupFunctType;

      protected override double ConvertRateConstant(UnitConversionManager.UnitSystemIndex toUnitSystem)
      {
         return 0;
      }

      /// <summary>
      /// Uses formulaConst, ignores rateConstant, and keeps this instance's Normalizer and
      /// SourcePollutantID.
      /// </summary>
      protected override BuildUpFormula GetNew(double maxBuildUp, double rateConstant, double formulaConst, UnitConversionManager.UnitSystemIndex unitSystem)
      {
         return new SaturationBuildUpFunction(maxBuildUp, formulaConst, Normalizer, unitSystem, SourcePollutantID);
      }
   }
}
