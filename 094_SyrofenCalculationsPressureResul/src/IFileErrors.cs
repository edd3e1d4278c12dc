/*
 * Gives the file error codes as a count, a whole array, or one code by index.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IFileErrors
	{
		int NumberOfFileErrorCodes { get; }
		int[] AllFileErrorCodes { get; }

		int GetFileErrorCode(int index);
	}
}
