/*
 * Holds the field name under which SnapshotDiffPreviewOptionsElement writes and reads the
 * modified-color option.
 */
namespace Syrofen.ModelBuilder.Support
{
	public struct SnapshotDiffPreviewFieldNames
	{
		// Misc Options Fields.
		public static string SnapshotModifiedColor = "SnapshotModifiedColor";
	}
}
