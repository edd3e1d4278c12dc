/*
 * Implements IClimateMultiplierLoader as a no-op that reports ClimateAdjustmentType.None and a
 * multiplier of 1.0, so any quantity scaled by it stays the same.
 */
#region
using Syrofen.Domain.StormSewer;
#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Rainfall
{
    public class NullClimateMultiplierLoader : IClimateMultiplierLoader
    {
        #region IClimateMultiplierLoader Members

        public Syrofen.Domain.StormSewer.ClimateAdjustmentType ClimateAdjustmentType

        {
            get { return Syrofen.Domain.StormSewer.ClimateAdjustmentType.None; }
        }

        public double GetMultiplier()
        {
            return 1.0;
        }

        #endregion
    }
}
