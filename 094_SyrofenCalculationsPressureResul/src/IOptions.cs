/*
 * Run options as integer codes and timing values, plus the time step array. The calculation flags
 * check returns a bool marshalled as one byte.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IOptions
	{
		int WaterQualityOptions { get; }
		int FlowUnits { get; }
		int PressureUnits { get; }
		int TimeStatisticsFlag { get; }
		int ReportStartTime { get; }
		int ReportTimeStep { get; }
		int SimulationDuration { get; }
		int NumberOfReportingPeriods { get; }
		int[] TimeSteps { get; }

		bool AreCalculationFlagsPresent { [return: MarshalAs(UnmanagedType.U1)] get; }
	}
}
