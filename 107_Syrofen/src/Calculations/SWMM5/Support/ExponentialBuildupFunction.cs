/*
 * Exponential build-up formula that forwards the maximum build-up, rate constant, normalizer, unit
 * system and source pollutant to BuildUpFormula, passing zero as the third constant. On unit
 * conversion it returns the rate constant unchanged, whatever the target system.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class ExponentialBuildUpFunction : BuildUpFormula
   {
      public ExponentialBuildUpFunction(double maxBuildUp, double rateConstant, BldupNormalizerEnum normalizer, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID = null)
         : base(maxBuildUp, rateConstant, 0, normalizer, unitSystem, sourcePollutantID)
      {
      }

      public override BuildupFunctEnum FunctionType => BuildupFunctEnum.ExponentialBuildupFunctType;

      protected override double ConvertRateConstant(UnitConversionManager.UnitSystemIndex toUnitSystem)
      {
         return RateConstant;
      }

      /// <summary>
      /// Ignores the formulaConst argument and carries this instance's Normalizer and
      /// SourcePollutantID into the copy.
      /// </summary>
      protected override BuildUpFormula GetNew(double maxBuildUp, double rateConstant, double formulaConst, UnitConversionManager.UnitSystemIndex unitSystem)
      {
         return new ExponentialBuildUpFunction(maxBuildUp, rateConstant, Normalizer, unitSystem, SourcePollutantID);
      }
   }
}
