namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Names of the fields that every modeling element manager of the water model holds.
	/// </summary>
	public static class StandardModelingElementFieldID
	{
		public const string ElementID = "ElementID";
		public const string Label = "Label";
		public const string Notes = "Notes";
	}
}
