/*
 * Holds on/off switches for filtering a snapshot difference view. The constructor turns every one
 * on, so a new instance shows value changes, geometry changes, adds and deletes.
 */
namespace Syrofen.ModelBuilder.Support
{
	public class SnapshotDiffFilterOptionsElement
	{
		public SnapshotDiffFilterOptionsElement()
		{
			EnableFilter = true;
			ShowValueChanges = true;
			ShowGeometryChanges = true;
			ShowAdds = true;
			ShowDeletes = true;
		}

		public bool EnableFilter { get; set; }
		public bool ShowValueChanges { get; set; }
		public bool ShowGeometryChanges { get; set; }
		public bool ShowAdds { get; set; }
		public bool ShowDeletes { get; set; }
	}
}
