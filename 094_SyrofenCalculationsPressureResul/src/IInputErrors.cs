/*
 * Input error codes paired with element IDs. They can be read as whole arrays or by the same index
 * through both getters.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IInputErrors
	{
		int NumberOfInputErrorCodes { get; }
		int[] AllInputErrorCodes { get; }
		string[] AllInputErrorElementIDs { get; }
		
		int GetInputErrorCode(int index);
		string GetInputErrorElementID(int index);
	}
}
