/*
 * Declares header reads of format version and target pipe count, plus a validity check.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public interface IFlushingCrossAreaHeaderFileSection
	{
		int GetFileVersion();
		int GetNumberOfTargetPipes();
		bool IsValid();
	}
}
