/*
 * Two storage estimation methods, T and I, valued 0 and 1.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum StorageEstimationMethodType
	{
		MethodT = 0,
		MethodI
	}
}
