namespace Syrofen.ModelBuilder.Support
{
	/// <summary>
	/// The positions of the fields that SnapshotDiffPreviewElementManager.SupportedFields lists.
	/// </summary>
	public enum SnapshotDiffPreviewTableFields
	{
		TableName,
		HasDiffs
	}
}
