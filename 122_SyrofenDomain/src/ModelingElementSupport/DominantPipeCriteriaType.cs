namespace Syrofen.Domain.ModelingElementSupport
{
	/// <summary>
	/// The rule by which a skeletonizing operation picks the dominant pipe of a merged pair, as
	/// the skeletonizer's operation broker (225) reads it.
	/// </summary>
	public enum DominantPipeCriteriaType
	{
		MinimumLength,
		MaximumLength,
		MinimumPipeDiameter,
		MaximumPipeDiameter,
		MinimumPipeRoughness,
		MaximumPipeRoughness,
		LongestPipe,
		LargestPipeDiameter,
	}
}
