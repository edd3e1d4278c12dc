namespace Syrofen.StormSewer.EditorModel
{
	/// <summary>
	/// Names under which the storm sewer editor models hold their field definitions, for callers
	/// that look a definition up by name.
	/// </summary>
	public static class ElementEditorModelPropertyNames
	{
		/// <summary>The water quality results table's time-concentration result curve.</summary>
		public const string ResultTimeConcentrationCurve = "ResultTimeConcentrationCurve";
	}
}
