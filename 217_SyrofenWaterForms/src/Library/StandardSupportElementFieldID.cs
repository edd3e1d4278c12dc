namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Names of the fields of the water model's support elements that the editors read.
	/// </summary>
	public static class StandardSupportElementFieldID
	{
		public const string Label = "Label";
	}
}
