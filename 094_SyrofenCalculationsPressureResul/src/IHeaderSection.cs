/*
 * Values from a results file header. They cover file identity, counts of each element kind, load
 * and calculation bounds, time values, and descriptive strings and names.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IHeaderSection
	{
		int MagicNumber { get; }
		int Version { get; }

		float LiquidSpecificGravity { get; }

		int NumberOfNodes { get; }
		int NumberOfReservoirsAndTanks { get; }
		int NumberOfValves { get; }
		int NumberOfPumps { get; }
		int NumberOfLinks { get; }

		/// <summary>
		/// These two are 64-bit values, while the load and calculation bounds below are plain ints.
		/// </summary>
		long TimeStamp { get; }
		long StartDateTime { get; }

		int LoadStart { get; }
		int LoadStop { get; }
		int CalculationStart { get; }
		int CalculationStop { get; }

		string InputFileName { get; }

		string ProblemTitle1 { get; }
		string ProblemTitle2 { get; }
		string ProblemTitle3 { get; }

		string ReportFileName { get; }
		string ChemicalName { get; }
		string ChemicalConcentrationUnitsName { get; }
		int WarningFlag { get; }
	}
}
