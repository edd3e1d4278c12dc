namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Element type values of a table link that name no element type of the model.
	/// </summary>
	public enum HmEnumExternalElementType
	{
		/// <summary>The link maps to no element type (see HmExternalTableLinkDefinition.IsNoneElementType).</summary>
		None = -1
	}
}
