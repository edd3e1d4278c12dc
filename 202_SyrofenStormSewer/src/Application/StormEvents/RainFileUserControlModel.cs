/*
 * User-control model for a storm event group stored as a rain file. A lazily created rain-file
 * editor model is bound to the active group and the project's support element manager, undo
 * manager and event channel. Commit, Reset and FullRefresh go through that editor. The report is
 * built from a group report generator plus a library status section taken from the owning form
 * model.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class RainFileUserControlModel : IDFStormEventUserControlModelBase
	{
		private RainFileEditorModel m_editorModelRainFile;


		public RainFileUserControlModel(string name, IApplicationModel aapplicationModel, Syrofen.Support.User.IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel) : base(name, aapplicationModel, messageHandler, formModel) {}


		public override void Dispose() {
			// Reset disposes the editor model before the base class cleans up.
			Reset();
			base.Dispose();
		}

		/// <summary>
		/// Nothing is cached beyond the editor model, so a forced reload does nothing.
		/// </summary>
		public override void ForceReload() {}

		public RainFileEditorModel RainFileEditorModel {
			get {
				if (m_editorModelRainFile == null) {
					IDomainProject currentDomainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
					// Built with the active group id at creation time. FullRefresh later retargets
					// it through UpdateElementID.
					m_editorModelRainFile = new RainFileEditorModel(ActiveStormEventGroupID, "RainFile", (int)Syrofen.Domain.SupportElementType.StormEventGroup, currentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.StormEventGroup), CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, currentDomainProject.UndoManager, currentDomainProject);
				}
				return m_editorModelRainFile;
			}
		}


		#region IStormEventUserControlModel Members
		public override bool HasResults() {
			// Always reports results, so a report can be requested even before any data exists.
			return true;
		}

		public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
		{
			// The graph and tables arguments are ignored. The two trailing nulls leave the group
			// report model without those inputs.
			IReportEditorModelEx reportEditorModel = new StormGroupReportEditorModel(ActiveStormEventGroupID, (int)Syrofen.Domain.SupportElementType.StormEventGroup, StormEventGroupManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, null, null);
			IReportGenerator reportGenerator = reportEditorModel.NewReportGenerator(ActiveStormEventGroupID);
			// The status table comes from the owning form model's group editor. Its
			// synchronization details become the only section added to the generator here.
			ITableEditorModel tableEditorModel = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;
			IReportSection reportSection = new XtraReportCollectionSection("LibraryStatusSection", Syrofen.Support.Support.TextManager.Current["LibraryStatusSection"], reportGenerator, tableEditorModel);
			((ITableReportSection)reportSection).DisplayGroupHeader = true;
			((ITableReportSection)reportSection).UseColumnWidthInCharacters = true;
			reportGenerator.ReportSections.Add(reportSection);
			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportGenerator);
			return new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
		}

		public override void Commit()
		{
			RainFileEditorModel.Commit();
		}

		public override void Reset()
		{
			if (m_editorModelRainFile != null)
			{
				m_editorModelRainFile.Dispose();
			}
			m_editorModelRainFile = null;
		}

		public override void FullRefresh(int id, bool allowCommit)
		{
			// Pending rain-file edits are committed before the base Refresh moves to the new group
			// id.
			if (allowCommit)
			{
				Commit();
			}
			Refresh(id);
			// Reading the property creates the editor if it was reset. UpdateElementID then points
			// it at the new group.
			RainFileEditorModel.UpdateElementID(id);
		}
		#endregion
	}
}
