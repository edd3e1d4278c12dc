/*
 * Energy figures looked up by pump ID string. PumpIDs lists the pump IDs and PumpIDExists checks
 * one of them. A single peak energy usage value sits beside the per-pump values.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IEnergyResults
	{
		string[] PumpIDs { get; }
		double PeakEnergyUsage { get; }

		[return: MarshalAs(UnmanagedType.U1)]
		bool PumpIDExists(string pumpId);

		double GetUtilization(string pumpId);
		double GetAverageEfficiency(string pumpId);
		double GetAveragePowerPerVolume(string pumpId);
		double GetAveragePower(string pumpId);
		double GetPeakPower(string pumpId);
		double GetAverageCostPerDay(string pumpId);
	}
}
