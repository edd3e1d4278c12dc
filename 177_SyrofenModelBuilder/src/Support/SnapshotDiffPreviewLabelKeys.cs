namespace Syrofen.ModelBuilder.Support
{
	/// <summary>
	/// Key for the label text, not the label itself.
	/// </summary>
	public struct SnapshotDiffPreviewLabelKeys
	{
		// Options Form labels (Misc Options Tab).
		public static string SnapshotModifiedColor = "SnapshotModifiedColorLabel";
	}
}
