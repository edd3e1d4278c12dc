/*
 * Turns a fixed-step rainfall curve into an excess rainfall intensity curve on the simulation's
 * output step. GetAdjustedIntensityCurve first makes the curve cumulative. It then derives one
 * intensity per rainfall step, either from a runoff-depth calculation that accounts for losses or,
 * when there are none to apply, from plain differences of cumulative depth. The times and
 * intensities go with a new, empty curve to RainfallCurveLibrary.AdjustIntensityCurve, and that
 * same curve object is returned.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.RunoffDepth;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Support.Rainfall
{
    /// <summary>
    /// Maintains a reference to the current excess rainfall curve.
    /// </summary>
    public class ExcessRainfallCurve
    {
        #region Constructor

        public ExcessRainfallCurve()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null runoffDepth always takes the plain-difference path, while computeRunoffDepth set
        /// to true forces the runoff path even when the loss method is None.
        /// </summary>
        public IFixedStepRainfallCurve GetAdjustedIntensityCurve(double outputIncrementHours, double simulationDurationInHours, IFixedStepRainfallCurve rainfallCurve, ICatchmentRunoff runoffDepth, bool computeRunoffDepth)
        {
            IFixedStepRainfallCurve cumulativeRainfallDepthCurve = RainfallCurveLibrary.TranslateCurveToCumulative(rainfallCurve);
            // Built in hours and inches per hour on the output step and duration, and carrying the
            // cumulative curve's ID and ReturnPeriod; the method hands this object to the library
            // call and returns it.
            IFixedStepRainfallCurve keyRainfallIncrementCurve = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour, cumulativeRainfallDepthCurve.ID, string.Empty, Guid.NewGuid(), StormEventGroupTypeEnum.Distribution, StormEventDepthTypeEnum.None, cumulativeRainfallDepthCurve.ReturnPeriod, 0, outputIncrementHours, simulationDurationInHours);
            double[] rainTimes = new double[] { };
            double[] rainDepths = new double[] { };
            double[] newExcessRainfallCurve = new double[]{};
            cumulativeRainfallDepthCurve.ToArray(out rainTimes, out rainDepths);
            int excessCurvePoints = rainTimes.Length;

            UnitConversionManager.UnitIndex xUnitIndex = cumulativeRainfallDepthCurve.XUnitIndex;
            Unit curveUnit = UnitConversionManager.Current.UnitAt(xUnitIndex);
            // The curve step and the duration are both brought to whole seconds, so GetRowCount
            // gets them in one unit whatever time unit the curve uses.
            double curveIncrement = Math.Round(Unit.Seconds.ConvertFrom(cumulativeRainfallDepthCurve.Increment, curveUnit));
            double duration = Math.Round(Unit.Seconds.ConvertFrom(simulationDurationInHours, Unit.Hours));
            int hydrographPoints = MathLibrary.GetRowCount(0, curveIncrement, duration);

            // Sized to the larger count so it can hold every rainfall step and every hydrograph
            // row; entries not assigned below stay zero.
            newExcessRainfallCurve = new double[Math.Max(hydrographPoints, excessCurvePoints)];

            //When we have no infiltration to account for, no reason to modify the curve (in fact, it can degrade the quality).
            if (runoffDepth != null && (runoffDepth.InfiltrationMethod.LossMethod != LossMethodTypeEnum.None || computeRunoffDepth))
            {
                IRunoffDepthCalculator runoffDepthCalculator = new RunoffDepthCalculator(runoffDepth, null, cumulativeRainfallDepthCurve);
                IRunoffDepthOutput output = runoffDepthCalculator.ComputeRunoffDepth(double.NaN);

                // The time axis starts at the curve's Start and steps by its Increment, running
                // past the last rainfall point up to hydrographPoints rows, where the intensities
                // remain zero.
                double[] xData = new double[Math.Max(hydrographPoints, excessCurvePoints)];

                double newTime = cumulativeRainfallDepthCurve.Start;
                for (int i = 0; i < excessCurvePoints; i++)
                {
                    xData[i] = newTime;
                    newTime += cumulativeRainfallDepthCurve.Increment;
                    // Assumes both incremental arrays from the calculator have at least
                    // excessCurvePoints entries. Intensity is pervious plus connected-impervious
                    // runoff depth for the step, divided by the step length; for example 0.05 +
                    // 0.1 over a step of 0.25 gives 0.6.
                    double runoffDepthIncrement = output.PerviousIncrementalRunoffDepth[i];
                    double impervConnDepthIncrement = output.ImperviousConnectedIncrementalRunoffDepth[i];
                    newExcessRainfallCurve[i] = (runoffDepthIncrement + impervConnDepthIncrement) / cumulativeRainfallDepthCurve.Increment;
                }
                for (int i = excessCurvePoints; i < hydrographPoints; i++)
                {
                    xData[i] = newTime;
                    newTime += cumulativeRainfallDepthCurve.Increment;
                }
                // Only this branch replaces rainTimes with the extended axis; the other branch
                // passes the curve's own times from ToArray.
                rainTimes = xData;
            }
            else
            {
                // Starts at 1 because each intensity needs the previous cumulative depth, so index
                // 0 stays zero. For cumulative depths 0, 0.2, 0.5 and a step of 0.25 the
                // intensities are 0, 0.8 and 1.2.
                for (int j = 1; j < rainDepths.Length; j++)
                {
                    double excessRainfallIncrementDepth = rainDepths[j] - rainDepths[j - 1];
                    newExcessRainfallCurve[j] = excessRainfallIncrementDepth / cumulativeRainfallDepthCurve.Increment;
                }
            }
            AdjustIntensityCurve(keyRainfallIncrementCurve, cumulativeRainfallDepthCurve.Increment, outputIncrementHours, simulationDurationInHours, rainTimes, newExcessRainfallCurve);
            return keyRainfallIncrementCurve;
        }

        private void AdjustIntensityCurve(IFixedStepRainfallCurve intensityCurve, double oldRainfallIncrement, double outputIncrementHours, double simulationDurationInHours, double[] rainTimes, double[] rainCurve)
        {
            RainfallCurveLibrary.AdjustIntensityCurve(intensityCurve,
                oldRainfallIncrement, outputIncrementHours, simulationDurationInHours, rainTimes, rainCurve);
        }

        #endregion

    }
}
