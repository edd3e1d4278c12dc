/*
 * Backs a ground-profile options dialog and lets Cancel undo the user's edits. Begin writes the
 * options object to an XML file in the user's temporary directory through a storage manager.
 * Cancel reads that file back, which restores the values saved at Begin. End closes the manager,
 * unregisters the options and deletes the file, so Begin has to run before Cancel or End, which
 * both use the manager it creates. Ok rebuilds the curve's station/elevation/depth collection in
 * the table's current row order. The options and both editor models are created lazily on first
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
	public class GroundProfileOptionsFormModel : SyrofenFormModel
	{
		#region Fields
		IGroundProfileOptions m_groundProfileOptions;
		GroundProfileOptionsEditorModel m_editorModelGroundProfile;
		StationElevationDepthTableEditorModel m_tableModelStationElevationDepth;
		IStorageFile m_file;
		IStorageManager m_manager;
		#endregion

		public GroundProfileOptionsFormModel(IApplicationModel aapplicationModel, IGroundProfileOptions groundProfileOptions) :
			base("GroundProfileOptionsFormModel", aapplicationModel)
		{
			m_groundProfileOptions = groundProfileOptions;
		}

		#region SyrofenFormModel Members

		public override void Begin()
		{
			base.Begin();

			// This manager is used to cancel out of the OK if the user chooses.
			m_file = new XmlStorageFileBase("Ground Profile Options", Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, "GroundProfileOptions.xml"));
			m_manager = new StorageManagerBase(m_file);
			// The options are registered before the Write so that they are part of the snapshot
			// that Cancel reads back.
			m_manager.Register(GroundProfileOptions);
			m_manager.Write(new StorageWriteContext(ApplicationDescription.HmiProduct, new Version(1, 0, 0, 0), string.Empty));
		}

		public override void Cancel()
		{
			base.Cancel();

			// This reads in the saved value from the xml file that was backed up at the start of the operation.
			m_manager.Read();
		}

		public override void Ok()
		{
			base.Ok();

			// The list is sized from the row count taken before the filter is reset, so this is
			// only an initial capacity.
			IList<IStationElevationDepth> temporaryList = new List<IStationElevationDepth>(StationElevationDepthTableModel.Count);
			// The filter context is set to an empty array and the sort/filter is reapplied before
			// the rows are walked, so Count and ElementIdAt below use the table with no filter
			// entries.
			StationElevationDepthTableModel.FilterContext = new TableEditorFilterContext[0];
			StationElevationDepthTableModel.ApplySortFilter();

			for (int i = 0; i < StationElevationDepthTableModel.Count; i++)
			{
				// Each row's element ID indexes the curve's collection, so temporaryList holds the
				// items in row order.
				IStationElevationDepth currentItem = GroundProfileOptions.GroundElevationCurve.StationElevationDepths[StationElevationDepthTableModel.ElementIdAt(i)];
				temporaryList.Add(currentItem);
			}
			// The table and the curve's collection are both cleared before the items are re-added.
			// For example, rows showing items 7, 3 and 5 end up stored in that order.
			StationElevationDepthTableModel.Clear();
			GroundProfileOptions.GroundElevationCurve.StationElevationDepths.Clear();

			for (int i = 0; i < temporaryList.Count; i++)
			{
				StationElevationDepthTableModel.Add(temporaryList[i]);
			}
		}

		public override void End()
		{
			base.End();

			// Cleanup (delete) the backup xml file.
			m_manager.Close();
			m_manager.Unregister(GroundProfileOptions);

			// This path has to match the one built in Begin, or the backup file would be left
			// behind.
			if (File.Exists(Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, "GroundProfileOptions.xml")))
				File.Delete(Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, "GroundProfileOptions.xml"));
		}

		public override void Dispose()
		{
			if (m_editorModelGroundProfile != null)
				m_editorModelGroundProfile.Dispose();
			m_editorModelGroundProfile = null;

			if (m_tableModelStationElevationDepth != null)
				m_tableModelStationElevationDepth.Dispose();
			m_tableModelStationElevationDepth = null;

			base.Dispose();
		}

		public override string HelpId
		{
			get { return StandardHelpIDs.EngineeringProfileGroundProfileOptionsForm; }
		}
		#endregion

		#region Public Methods
		public IGroundProfileOptions GroundProfileOptions
		{
			get
			{
				// A null options object passed to the constructor is replaced here with a new
				// default one.
				if (m_groundProfileOptions == null)
					m_groundProfileOptions = new GroundProfileOptions();
				return m_groundProfileOptions;
			}
		}

		public GroundProfileOptionsEditorModel GroundProfileOptionsEditorModel
		{
			get
			{
				// Built from the current project's numeric presentation manager at first read. The
				// cached instance does not pick up a later change of project.
				if (m_editorModelGroundProfile == null)
					m_editorModelGroundProfile	= new GroundProfileOptionsEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GroundProfileOptions);
				return m_editorModelGroundProfile;
			}
		}

		public StationElevationDepthTableEditorModel StationElevationDepthTableModel
		{
			get
			{
				// The table edits the curve's collection directly through the IObjectListManager
				// cast, which is why Ok can rebuild that collection through the table.
				if (m_tableModelStationElevationDepth == null)
					m_tableModelStationElevationDepth = new StationElevationDepthTableEditorModel((IObjectListManager)GroundProfileOptions.GroundElevationCurve, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
				return m_tableModelStationElevationDepth;
			}
		}
		#endregion
	}
}
