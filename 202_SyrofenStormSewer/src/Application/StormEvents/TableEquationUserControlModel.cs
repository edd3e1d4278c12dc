/*
 * Backs the table-equation editor of an IDF storm-event group. Edits go through a lazily built
 * TableEquationEditorModel; Compute commits them, computes a new results collection for the active
 * group and makes it the active IDF collection, which a read-only IDF table model wraps. That
 * read-only model is rebuilt from the active collection after each Compute, and Reset disposes
 * both models. Reports combine the IDF results, a library status table and an XY line graph.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class TableEquationUserControlModel : IDFStormEventUserControlModelBase
	{
		#region Constructors and destructors

		public TableEquationUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
			: base("TableEquationUserControlModel", aapplicationModel, messageHandler, formModel)
		{
			// Starts with a null-object collection rather than null, so the read-only table model
			// has a collection to wrap before any Compute.
			ActiveIDFCollection = new NullIDFCollectionFieldListManager();
		}
		#endregion

		#region Public methods

		public void MakeDirty()
		{
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}

		public override void Commit()
		{
			TableEquationEditorModel.Commit();
		}

		/// <summary>
		/// Commits if allowed, calls Refresh with the new id, then points the existing
		/// table-equation editor model at that id instead of rebuilding it.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if (allowCommit)
			{
				Commit();
			}
			Refresh(id);
			TableEquationEditorModel.UpdateElementID(id);
		}

		public override void Dispose()
		{
			// Reset runs before the base disposal so both child models are released first.
			Reset();
			base.Dispose();
		}

		public override void Reset()
		{
			if (m_editorModelTableEquation != null)
				m_editorModelTableEquation.Dispose();
			m_editorModelTableEquation = null;

			if (m_controlModelIDFReadOnly != null)
				m_controlModelIDFReadOnly.Dispose();
			m_controlModelIDFReadOnly = null;
		}

		/// <summary>
		/// Order matters: pending table edits are committed first so the computation reads them;
		/// the results are then committed, the old read-only model is disposed so its next read
		/// rebuilds it around the new collection, and only then is the new collection made active.
		/// </summary>
		public IIDFCollectionFieldListManager Compute()
		{
			TableEquationEditorModel.Commit();

			IIDFCollectionFieldListManager activeIDFCollection = new IDFCollectionFieldListManager(
				IDFStormEventTreeNodeType.TableEquation,
				"IDFTableEquationResults", 
				DomainDataSet, 
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
				ActiveStormEventGroupID,
				MessageHandler,
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
			activeIDFCollection.ComputeTableEquation(ActiveStormEventGroupID);
			activeIDFCollection.Commit();

			if (m_controlModelIDFReadOnly != null)
				m_controlModelIDFReadOnly.Dispose();
			m_controlModelIDFReadOnly = null;

			ActiveIDFCollection = activeIDFCollection;

			return activeIDFCollection;
		}

		public override bool HasResults()
		{
            // True only once the active collection reports at least one column.
            return ActiveIDFCollection != null && ActiveIDFCollection.Columns().Count > 0;
		}

		public override void ForceReload()
		{
		}

		/// <summary>
		/// Builds one generator for the active group from the read-only IDF results and the first
		/// table if one is passed, then appends a library status section showing the group's
		/// synchronization details and a scaled 500 by 375 XY line graph of the given graph.
		/// Reading IDFTableReadOnlyUserControlModel here can create that model.
		/// </summary>
		public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
		{
			IReportEditorModelEx reportEditorModel = new StormGroupReportEditorModel(
				this.ActiveStormEventGroupID,
				StormEventElementType,
				StormEventGroupManager,
				base.DomainApplicationModel.SupportElementEventChannel,
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, 
				(IDomainProject)  DomainApplicationModel.ProjectManager.CurrentProject, 
				IDFTableReadOnlyUserControlModel.IDFTableEditorModel.ActiveIDFCollection,
				tables.Length > 0 ? tables[0] : null
				);

			IReportGenerator generator = reportEditorModel.NewReportGenerator(this.ActiveStormEventGroupID);

			ITableEditorModel  tableEditorModel = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;
			IReportSection reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
				"LibraryStatusSection",
				TextManager.Current["LibraryStatusSection"],
				generator,
				tableEditorModel);

			((ITableReportSection) reportSection).DisplayGroupHeader = true;
			((ITableReportSection) reportSection).UseColumnWidthInCharacters = true;
			generator.ReportSections.Add(reportSection);

			IGraphReportSection graphSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection(
				Name, 
				((IEditLabeled) generator).Label, 
				generator, 
				ChartType.XYLine, 
				(IGraphModel) graph, 
				false);
			graphSection.GraphWidth = 500;
			graphSection.GraphHeight = 375;
			graphSection.Scale = true;
			generator.ReportSections.Add(graphSection);

			ReportGeneratorCollection generators = new ReportGeneratorCollection();
			generators.Add(generator);

			IReportModel reportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, generators);

			return reportModel;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Created on first use for the active group; FullRefresh retargets it with UpdateElementID
		/// rather than replacing it.
		/// </summary>
		public TableEquationEditorModel TableEquationEditorModel
		{
			get
			{
				if (m_editorModelTableEquation == null)
				{
					m_editorModelTableEquation = new TableEquationEditorModel(
						this.ActiveStormEventGroupID, 
						this.StormEventGroupManager, 
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
						DomainApplicationModel.SupportElementEventChannel, 
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)  DomainApplicationModel.ProjectManager.CurrentProject);
				}

				return m_editorModelTableEquation;
			}
		}

		/// <summary>
		/// Wraps whichever collection is active when first read; Compute and Reset clear it so the
		/// next read picks up the current collection.
		/// </summary>
		public IDFTableReadOnlyUserControlModel IDFTableReadOnlyUserControlModel
		{
			get
			{
				if (m_controlModelIDFReadOnly == null)
				{
					m_controlModelIDFReadOnly = new IDFTableReadOnlyUserControlModel(
						DomainApplicationModel,
						ActiveIDFCollection,
						MessageHandler,
						IDFStormEventsEditorFormModel);
				}

				return m_controlModelIDFReadOnly;
			}
		}

		/// <summary>
		/// Unit index of the display unit the project uses for storm-event durations, looked up
		/// again on each read.
		/// </summary>
		public UnitConversionManager.UnitIndex DurationUnitIndex
		{
			get
			{
				return UnitConversionManager.Current.UnitIndexFor(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormEventDuration)].DisplayUnit);
			}
		}

		/// <summary>
		/// Same lookup as DurationUnitIndex, for the storm-event intensity formatter.
		/// </summary>
		public UnitConversionManager.UnitIndex IntensityUnitIndex
		{
			get
			{
				return UnitConversionManager.Current.UnitIndexFor(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormEventIntensity)].DisplayUnit);
			}
		}

		IIDFCollectionFieldListManager ActiveIDFCollection
		{
			get
			{
				return m_activeIDFCollection;
			}
			set
			{
				m_activeIDFCollection = value;
			}
		}

		#endregion

		#region Data

		const int StormEventElementType = 105;

		TableEquationEditorModel m_editorModelTableEquation = null;

		IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly = null;

		IIDFCollectionFieldListManager m_activeIDFCollection = null;

		#endregion
	}
}
