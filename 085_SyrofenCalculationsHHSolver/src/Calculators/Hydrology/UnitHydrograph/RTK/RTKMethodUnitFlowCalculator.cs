/*
 * Builds a triangular unit hydrograph and returns it with its start time. The ordinates start at
 * Hour, rise linearly to PeakFlow at Hour+T, then fall linearly to zero over T·K more time. The
 * curve is sampled every TimeStep until an ordinate reaches zero within six digits or goes
 * negative. The key of the result is the start time Hour, and the value holds the ordinates in
 * order.
 */
using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Calculators.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK
{
	/// <summary>
	/// Computes the unit flow hydrographs for the RTK method.
	/// </summary>
	public class RTKMethodUnitFlowCalculator
	{

		public RTKMethodUnitFlowCalculator()
		{
		}

		public KeyValuePair<double, double[]> ComputeUnitFlowHydrograph(RTKCatchmentUnitFlowArguments arguments)
		{
			HHSolver.Library.CalculationDebugLibrary.WriteRTKUnitFlowDetails(
				arguments.TimeStep, arguments.PeakFlow, arguments.T, arguments.K, arguments.Hour);

			var unitflow = new DoubleCollection();
			double chydRFDP = arguments.Hour;

			const Int32 ZEROPRECISION = 6;
			double firstRootSecs = chydRFDP;
			// With T positive, the ordinate at Hour is 0. It is added before the loop so the array
			// always starts there, and it lets the val >= 0 loop test pass on entry.
			double val = ComputeUnitFlow(chydRFDP, arguments);
			HHSolver.Library.CalculationDebugLibrary.WriteRTKUnitFlowPrefix(chydRFDP, val);
			unitflow.Add(val);
			chydRFDP += arguments.TimeStep;

			using (var clock = new HmCodeTimer())
			{
				while (val >= 0)
				{
					// An ordinate that is near zero or negative ends the loop without being added,
					// so the array ends at the last positive ordinate.
					val = ComputeUnitFlow(chydRFDP, arguments);

					//we're done when the unit flow dips below some very
					//small, quasi-arbitrary threshold.
					if (MathLibrary.EqualsWithinPrecision(val, 0, ZEROPRECISION))
					{
						break;
					}

					if (val < 0)
					{
						break;
					}

					if (MathLibrary.EqualsWithinPrecision(val, 0, ZEROPRECISION))
					{
						break;
					}

					HHSolver.Library.CalculationDebugLibrary.WriteRTKUnitFlowResults(chydRFDP, val);
					unitflow.Add(val);
					chydRFDP += arguments.TimeStep;

					// Occasionally service UI request and give user a chance to cancel. 
					if (clock.ElapsedMilliseconds > 125)
					{
						Engine.Current.RefreshStatus();
						clock.Start();
					}
				}
			}

			return new KeyValuePair<double, double[]>(firstRootSecs, unitflow.ToArray());
		}

		/// <summary>
		/// For example, with Hour=0, T=2, K=1 and PeakFlow=10: t=1 gives 5, t=2 gives 10 (the
		/// peak), t=3 gives 10·(1−1/2)=5, and t=4 gives 0, which stops the caller's loop.
		/// </summary>
		private double ComputeUnitFlow(double time, RTKCatchmentUnitFlowArguments args)
		{
			double result = -1;

			if (time <= (args.Hour + args.T))
			{
				result = (time - args.Hour) * args.PeakFlow / args.T;
			}
			else
			{
				result = args.PeakFlow * (1.0F - (time - args.Hour - args.T) / (args.T * args.K));
			}

			return result;
		}

	}
}
