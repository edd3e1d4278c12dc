/*
 * Shows two check boxes tied to the link's SyncOptions. Each box writes its value straight into
 * SnapshotsEnabled or UseSnapshotToDetectChanges when it changes, so there is nothing to save on
 * leaving the page. The second box is enabled only while the first is checked. OnPreActivate
 * reloads both boxes from SyncOptions each time the page is shown, and the remaining wizard hooks
 * never block moving on or going back.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// The wizard's snapshot page: whether the connection keeps snapshots of its source after each
	/// sync, and whether the next sync uses the last snapshot to find what changed.
	/// </summary>
	public class HmExternalDatabasePage3b : UserControl, IWizardPageControl
	{
		private readonly IExternalDatabaseLink m_externalDatabaseLink;
		private readonly CheckBox m_checkBoxSnapshotsEnabled = new CheckBox();
		private readonly CheckBox m_checkBoxUseSnapshot = new CheckBox();

		public HmExternalDatabasePage3b(IProjectManager projectManager, IExternalDatabaseLink aexdblink, SnapshotDiffPreviewOptionsElement snapshotDiffPreviewOptions, ModelBuilderFormModel formModel)
		{
			m_externalDatabaseLink = aexdblink;

			m_checkBoxSnapshotsEnabled.Text = TextManager.Current["MBSnapshotsEnabled"];
			m_checkBoxSnapshotsEnabled.AutoSize = true;
			m_checkBoxSnapshotsEnabled.Location = new System.Drawing.Point(8, 8);
			m_checkBoxUseSnapshot.Text = TextManager.Current["MBUseSnapshotToDetectChanges"];
			m_checkBoxUseSnapshot.AutoSize = true;
			m_checkBoxUseSnapshot.Location = new System.Drawing.Point(24, 32);
			Controls.Add(m_checkBoxSnapshotsEnabled);
			Controls.Add(m_checkBoxUseSnapshot);

			m_checkBoxSnapshotsEnabled.CheckedChanged += delegate
			{
				m_externalDatabaseLink.SyncOptions.SnapshotsEnabled = m_checkBoxSnapshotsEnabled.Checked;
				// Unchecking the first box only disables the second; its check and
				// UseSnapshotToDetectChanges keep their values.
				m_checkBoxUseSnapshot.Enabled = m_checkBoxSnapshotsEnabled.Checked;
			};
			m_checkBoxUseSnapshot.CheckedChanged += delegate
			{
				m_externalDatabaseLink.SyncOptions.UseSnapshotToDetectChanges = m_checkBoxUseSnapshot.Checked;
			};
		}

		public string HelpKeyword
		{
			get { return string.Empty; }
		}

		public void OnPreActivate(bool aboolforward)
		{
			// Setting Checked here runs the CheckedChanged handlers above when the value differs,
			// which write the same values back to SyncOptions.
			m_checkBoxSnapshotsEnabled.Checked = m_externalDatabaseLink.SyncOptions.SnapshotsEnabled;
			m_checkBoxUseSnapshot.Checked = m_externalDatabaseLink.SyncOptions.UseSnapshotToDetectChanges;
			// Set explicitly because CheckedChanged does not fire when the loaded value equals the
			// box's current one, and the enabled state would then stay stale.
			m_checkBoxUseSnapshot.Enabled = m_checkBoxSnapshotsEnabled.Checked;
		}

		public void OnPostActivate(bool aboolforward)
		{
		}

		public void OnPreDeactivate()
		{
		}

		public bool QueryDeactivate()
		{
			return true;
		}

		public bool QueryBackButtonEnable()
		{
			return true;
		}

		/// <summary>
		/// The page has no separate model (as the other model builder pages), so this always throws.
		/// </summary>
		public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
		{
			get { throw new System.NotSupportedException(); }
		}
	}
}
