namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// The names of the feature fields that a synchronized element type may have.
	/// </summary>
	public enum HmEnumFeatureFieldID
	{
		FeatureDefinition
	}
}
