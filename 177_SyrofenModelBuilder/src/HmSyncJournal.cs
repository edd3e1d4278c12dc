/*
 * Holds settings for one synchronization run: the path for a new snapshot, whether the run is
 * limited to a selection, and that selection's name, with no validation.
 */
namespace Syrofen.ModelBuilder
{
	public class HmSyncJournal
	{
		public HmSyncJournal()
		{
		}

		public string NewSnapshotPath
		{
			get
			{
				return m_newSnapshotPath;
			}
			set
			{
				m_newSnapshotPath = value;
			}
		}

		public bool IsSyncBySelection
		{
			get
			{
				return this.m_syncBySelection;
			}
			set
			{
				this.m_syncBySelection = value;
			}
		}

		public string SyncBySelectionName
		{
			get
			{
				return this.m_syncBySelectionName;
			}
			set
			{
				this.m_syncBySelectionName = value;
			}
		}

		private string m_newSnapshotPath;
		private bool m_syncBySelection;
		private string m_syncBySelectionName;
	}
}
