/*
 * Backs the log-polynomial IDF equation editor for one storm event group. It creates an equation
 * manager, a table editor model, an equation editor model and a read-only results model the first
 * time each is needed, then commits their edits, runs the computation and builds a report. Compute
 * reads the duration and intensity units stored on the group and asks the manager to compute. It
 * keeps the manager's results as the active IDF collection, which HasResults, the read-only model
 * and the report all read. Reset drops the manager, the table model and the results so the
 * properties rebuild them. The equation editor model survives Reset: FullRefresh moves it to a new
 * ID and only Dispose releases it.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IDFLogPolynomialEquationUserControlModel : IDFStormEventUserControlModelBase
	{
		#region Member Variables
		/// <summary>
		/// Built on first read of the IDFLogPolynomialEquationManager property with the
		/// ActiveStormEventGroupID of that moment. Reset clears it so the next read builds one for
		/// the current group.
		/// </summary>
		IIDFLogPolynomialEquationManager m_idfCurveManager;
		private IDFLogPolynomialEquationTableEditorModel m_tableModelIDFCurves;
		private IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly;
		private IIDFCollectionFieldListManager m_activeIDFCollection;
		/// <summary>
		/// Not cleared by Reset, so it outlives group changes. FullRefresh moves it with
		/// UpdateElementID, and Dispose releases it.
		/// </summary>
		private IDFLogPolynomialEquationEditorModel m_editorModelLogPolynomialEquation; 
		#endregion

		public IDFLogPolynomialEquationUserControlModel(IApplicationModel aapplicationModel,
														IMessageHandler messageHandler,
														IDFStormEventsEditorFormModel formModel)
			: base("IDFCurveEquationUserControlModel", aapplicationModel, messageHandler, formModel)
		{
			// Starts as an empty collection object rather than null, before any computation has
			// run.
			ActiveIDFCollection = new NullIDFCollectionFieldListManager();
		}

		public void MakeDirty()
		{
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}


		/// <summary>
		/// The manager is committed both before and after the equation editor model commits.
		/// </summary>
		public override void Commit()
		{
			IDFLogPolynomialEquationManager.Commit();
			IDFLogPolynomialEquationEditorModel.Commit();
			IDFLogPolynomialEquationManager.Commit();
		}

	
		/// <summary>
		/// With allowCommit false, pending edits are not committed before Reset drops the manager
		/// and table models. Every lazily built object is rebuilt on its next read after Refresh.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if (allowCommit)
			{
				Commit();
			}
			Reset();
			Refresh(id);
			// Reset keeps the equation editor model, so it is moved to the new ID here instead of
			// being recreated.
			IDFLogPolynomialEquationEditorModel.UpdateElementID(id);
		}

		public override void Reset()
		{
			// The manager and the results collection are dropped without Dispose. Only the table
			// and read-only models are disposed, and each is rebuilt by its property on next read.
			m_idfCurveManager = null;
			m_activeIDFCollection = null;
			if (m_tableModelIDFCurves != null)
			{
				m_tableModelIDFCurves.Dispose();
			}
			m_tableModelIDFCurves = null;
			if (m_controlModelIDFReadOnly != null)
			{
				m_controlModelIDFReadOnly.Dispose();
			}
			m_controlModelIDFReadOnly = null;
		}
		public override void Dispose()
		{
			Reset();
			if (m_editorModelLogPolynomialEquation != null)
			{
				m_editorModelLogPolynomialEquation.Dispose();
			}
			m_editorModelLogPolynomialEquation = null;
			base.Dispose();
		}

		/// <summary>
		/// Computes for this event group and returns results.
		/// </summary>
		/// <returns></returns>
		public IIDFCollectionFieldListManager Compute()
		{
			// Commit tables
			IDFLogPolynomialEquationManager.Commit();
			// The read-only model takes the active collection when it is constructed, so it is
			// disposed and cleared here. Its property then rebuilds it around the new results.
			ActiveIDFCollection = null;
			if (m_controlModelIDFReadOnly != null)
			{
				m_controlModelIDFReadOnly.Dispose();
			}
			m_controlModelIDFReadOnly = null;

			IDFLogPolynomialEquationEditorModel.Commit();

			// Both fields are read for ActiveStormEventGroupID and cast straight to UnitIndex, so
			// the stored values must belong to that enum.
			var field = StormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
			UnitConversionManager.UnitIndex currentDurationUnitIndex = (UnitConversionManager.UnitIndex) field.GetValue(ActiveStormEventGroupID);
			var field2 = StormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
			UnitConversionManager.UnitIndex currentIntensityUnitIndex = (UnitConversionManager.UnitIndex) field2.GetValue(ActiveStormEventGroupID);

			// If either unit is None (unset), nothing is computed and an empty collection is returned,
			// so HasResults reports false.
			if(currentDurationUnitIndex != UnitConversionManager.UnitIndex.None && currentIntensityUnitIndex != UnitConversionManager.UnitIndex.None)
			{
				// Compute the storm event group
				IDFLogPolynomialEquationManager.Compute(currentDurationUnitIndex, currentIntensityUnitIndex);

				ActiveIDFCollection = IDFLogPolynomialEquationManager.Results;
			}
			else
			{
				ActiveIDFCollection = new NullIDFCollectionFieldListManager();
			}

			return ActiveIDFCollection;
		}

		public override bool HasResults()
		{
			// The collection is null after Reset until Compute runs again, so a control that was
			// just reset reports no results.
			return ActiveIDFCollection != null && ActiveIDFCollection.Columns().Count > 0;
		}

		public override void ForceReload()
		{
			// Reloads the current group without committing pending edits first.
			FullRefresh(ActiveStormEventGroupID, false);
		}

		/// <summary>
		/// Creates a report model for the active storm event group.
		/// </summary>
		/// <param name="graph">The graph.</param>
		/// <param name="tables">The tables.</param>
		/// <returns></returns>
		public override IReportModel NewReportModel(object graph, params ITableEditorModel [] tables)
		{
			// The first two tables passed, if any, go to the report editor model, and a missing
			// one is passed as null. Zero, one or two tables are all accepted, and any further
			// tables are ignored.
			IReportEditorModelEx uiReportEditorModelEx = new GenericIDFStormEventReportEditorModel(ActiveStormEventGroupID, (int) Syrofen.Domain.SupportElementType.StormEventGroup,
				StormEventGroupManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, IDFLogPolynomialEquationManager, ActiveIDFCollection,
				tables.Length > 0 ? tables [0] : null, tables.Length > 1 ? tables [1] : null);

			IReportGenerator uiReportGenerator = uiReportEditorModelEx.NewReportGenerator(ActiveStormEventGroupID);

			ITableEditorModel synchronizationDetails = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;
			// The synchronization-details table of the form's group editor model becomes a library
			// status section. It is added before the graph, so it comes first in ReportSections.
			IReportSection libraryStatusSection = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], uiReportGenerator, synchronizationDetails);
			((ITableReportSection)libraryStatusSection).DisplayGroupHeader = true;
			((ITableReportSection)libraryStatusSection).UseColumnWidthInCharacters = true;
			uiReportGenerator.ReportSections.Add(libraryStatusSection);


			// graph must be an IGraphModel; any other non-null object makes this cast throw
			// InvalidCastException.
			IGraphModel graphModel = (IGraphModel)graph;
			IGraphReportSection graphReportSection = new XtraReportGraphSection(this.Name, uiReportGenerator.Label, uiReportGenerator, ChartType.Line, graphModel, false);
			graphReportSection.GraphWidth = 500;
			graphReportSection.GraphHeight = 375;
			graphReportSection.Scale = true;
			uiReportGenerator.ReportSections.Add(graphReportSection);


			// Only this one generator goes into the collection, so the report covers the active
			// group alone.
			ReportGeneratorCollection uiReportGeneratorCollection = new ReportGeneratorCollection();
			uiReportGeneratorCollection.Add(uiReportGenerator);
			return new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, uiReportGeneratorCollection);
		}

		#region Properties

		public IDFLogPolynomialEquationTableEditorModel IDFLogPolynomialEquationTableEditorModel
		{
			get
			{
				if (m_tableModelIDFCurves == null)
				{
					m_tableModelIDFCurves = new IDFLogPolynomialEquationTableEditorModel(IDFLogPolynomialEquationManager, 
							NumericPresentationManager);
				}
				return m_tableModelIDFCurves;
			}
		}


		public IDFTableReadOnlyUserControlModel IDFTableReadOnlyUserControlModel
		{
			get
			{
				if (m_controlModelIDFReadOnly == null)
				{
					m_controlModelIDFReadOnly = new IDFTableReadOnlyUserControlModel(DomainApplicationModel, ActiveIDFCollection, MessageHandler, IDFStormEventsEditorFormModel);
				}
				return m_controlModelIDFReadOnly;
			}
		}


		public IDFLogPolynomialEquationEditorModel IDFLogPolynomialEquationEditorModel
		{
			get
			{
				if (m_editorModelLogPolynomialEquation == null)
				{
					m_editorModelLogPolynomialEquation = new IDFLogPolynomialEquationEditorModel(ActiveStormEventGroupID, StormEventGroupManager, 
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
						DomainApplicationModel.SupportElementEventChannel, 
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, 
						(IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
				}
				return m_editorModelLogPolynomialEquation;
			}
		}

		/// <summary>
		/// Maps the display unit of the project's Duration numeric formatter to a unit index. This
		/// follows the project's display settings, not the units saved on the group that Compute
		/// uses.
		/// </summary>
		public Syrofen.Support.Units.UnitConversionManager.UnitIndex DurationUnitIndex
		{
			get
			{
				return UnitConversionManager.Current.UnitIndexFor(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)].DisplayUnit);
			}
		}

		/// <summary>
		/// Same mapping as DurationUnitIndex, applied to the RainfallIntensity formatter's display
		/// unit.
		/// </summary>
		public UnitConversionManager.UnitIndex IntensityUnitIndex
		{
			get
			{
				return UnitConversionManager.Current.UnitIndexFor(
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity)].DisplayUnit);
			}
		}

		/// <summary>
		/// Private lazy accessor shared by Commit, Compute, the table model and the report. It
		/// captures the group ID current when it is first built.
		/// </summary>
		IIDFLogPolynomialEquationManager IDFLogPolynomialEquationManager
		{
			get
			{
				// Create IDFCurveManager
				if (m_idfCurveManager == null)
				{
					m_idfCurveManager = new IDFLogPolynomialEquationManager("IDFLogPolynomialEquation", DomainDataSet,
						NumericPresentationManager, ActiveStormEventGroupID, this.MessageHandler, this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
				}

				return m_idfCurveManager;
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
	}
}
