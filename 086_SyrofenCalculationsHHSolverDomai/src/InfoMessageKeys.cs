/*
 * Keys of information messages; its one key, valued 1, reports EQTW stored successfully.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum InfoMessageKeys
	{
		EQTWStoredSuccessfully = 1
	}
}
