/*
 * Declares the four header values, which HeaderFileSection reads from bytes 0 to 15.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public interface IFlushingHeaderFileSection
	{
		int GetMagicNumber();
		int GetFileVersion();
		int GetNumberOfTargetPipes();
		int GetNumberOfFlushingEvents();
	}
}
