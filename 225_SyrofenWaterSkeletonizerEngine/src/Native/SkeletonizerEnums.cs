// Enumerations of the native skeletonizer.
namespace Syrofen.Water.Skeletonizer.Engine
{
	/// <summary>
	/// Which pipe of a merged pair gives the new pipe its properties. The values are the pipe
	/// attribute codes that OperationDataBroker converts a DominantPipeCriteriaType to.
	/// </summary>
	public enum EDominantPipeCriteria
	{
		MinimumLength = 0,
		MaximumLength = 1,
		MinimumDiameter = 3,
		MaximumDiameter = 4,
		MinimumRoughness = 6,
		MaximumRoughness = 7,
		LongestPipe = 8,
		LargestDiameter = 9,
	}

	/// <summary>
	/// How the parallel pipe remover treats the minor losses of the pipe it removes.
	/// </summary>
	public enum EMinorLossStrategy
	{
	}
}
