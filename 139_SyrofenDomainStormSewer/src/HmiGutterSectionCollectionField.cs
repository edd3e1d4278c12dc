namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The geometry gutter section collection of an element: the names of the fields that keep an
	/// irregular section's points and their count beside it.
	/// </summary>
	public static class HmiGutterSectionCollectionField
	{
		public enum CustomField
		{
			GutterCrossSectionData,
			GutterCrossSectionDataCount
		}
	}

	/// <summary>
	/// The rows of a geometry gutter section collection: the names of its columns.
	/// </summary>
	public static class HmiGutterSectionCollectionFieldListManager
	{
		public enum Section
		{
			GutterShape,
			GutterSectionCollection_CrossSectionIndex,
			InflowPatternType_BaseInflow
		}
	}
}
