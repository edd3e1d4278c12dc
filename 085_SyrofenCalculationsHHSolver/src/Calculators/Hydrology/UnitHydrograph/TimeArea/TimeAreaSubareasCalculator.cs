/*
 * Computes one combined hydrograph from a collection of subareas, each handled as its own
 * time-area catchment. Every subarea turns the shared rainfall into its own excess intensity
 * curve. It then builds segments from its pervious area and composite Tc with a coefficient of 1,
 * and produces a time-area series. A HydrographManager set to the constructor's start, step and
 * end combines the series through ComputeInflowHydrograph(true). Times are in hours.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;
using Syrofen.Calculations.HHSolver.Support.Rainfall;
using Syrofen.Support.Support;
using System;
using Units = Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
	public class TimeAreaSubareasCalculator
	{
		public TimeAreaSubareasCalculator(double timeIncrement, double startTime, double endTime)
		{
			StartTime = startTime;
			EndTime = endTime;
			TimeStep = timeIncrement;
		}

		public ITimeSeries CalculateSubareaCollection(IFixedStepRainfallCurve rainfallCurve, ITimeAreaCatchmentCollection subareas)
		{
			var hydComputer = new HydrographManager
			{
				Start = StartTime,
				Increment = TimeStep,
				End = EndTime
			};

			// Each element is cast to TimeAreaCatchment, so an element of any other type throws
			// InvalidCastException.
			foreach (TimeAreaCatchment cat in subareas)
			{
				hydComputer.Hydrographs.Add(
					this.CalcHydrographForCatchment(rainfallCurve, cat));
			}

			return hydComputer.ComputeInflowHydrograph(true);
		}

		private ITimeSeries CalcHydrographForCatchment(IFixedStepRainfallCurve rainCurve, TimeAreaCatchment cat)
		{
			var excessRain = new ExcessRainfallCurve();
			var intCurve = excessRain.GetAdjustedIntensityCurve(TimeStep, EndTime, rainCurve, cat, true);


			var calc = CreateSegmentCalculatorFromCatchment(intCurve, cat);

			var timeAreaCalculator = new TimeAreaCalculator();

			return timeAreaCalculator.Compute(
				new TimeAreaComputeArguments(
				intCurve,
				calc.SegmentAreas,
				calc.SegmentCoefficients));
		}

		private SegmentCalculator CreateSegmentCalculatorFromCatchment(IFixedStepRainfallCurve rain, TimeAreaCatchment catchment)
		{
			// Only PerviousArea is used, converted from acres to square feet (1 acre gives
			// 43,560), with a coefficient of 1. Tc is converted from hours to seconds; for
			// example, 0.5 h gives 1800 s.
			var tc = catchment.TimeOfConcentration.CompositeTc;

			var segment = new SegmentCalculator(
				SegmentFactory.NewSegment(
					catchment,
					AcresToSquareFeet(catchment.PerviousArea),
					TimeStep,
					HoursToSeconds(tc),
					1));

			segment.Compute(rain.Count, TimeStep, HoursToSeconds(tc));

			return segment;
		}

		double HoursToSeconds(double time)
		{
			return Units.Unit.Seconds.ConvertFrom(time, Units.Unit.Hours);
		}

		double AcresToSquareFeet(double area)
		{
			return Units.Unit.SquareFeet.ConvertFrom(area, Units.Unit.Acres);
		}

		double StartTime { get; }
		double EndTime { get; }
		double TimeStep { get; }
	}
}
