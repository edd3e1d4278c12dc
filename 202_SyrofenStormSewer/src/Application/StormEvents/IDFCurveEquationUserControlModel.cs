/*
 * Drives an IDF storm event page whose curves come from equation inputs. The equation editor model
 * and the curve table hold the inputs, and Compute turns them into a collection of
 * intensity-duration results. Those results are kept in ActiveIDFCollection, which starts as a
 * null-object collection. That collection is handed to the read-only table model when the model is
 * first built, and it is also passed into reports. FullRefresh commits if asked, drops the
 * per-group models through Reset and rebinds the editor model to the new group id; the curve
 * manager and the table model are then recreated lazily on their next access.
 */
using System;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class IDFCurveEquationUserControlModel : IDFStormEventUserControlModelBase
    {
        /// <summary>
        /// Curve manager for the active storm event group. Reset clears it, so the next access
        /// builds one for the current group id.
        /// </summary>
        IIDFCurveCollectionFieldListManager m_idfCurveManager = null;
        IDFCurveEquationTableModel m_tableModelIDFCurves;
        IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly;
        /// <summary>
        /// Latest computed results. Compute sets this to null only briefly; otherwise it holds
        /// either real results or a null-object collection.
        /// </summary>
        IIDFCollectionFieldListManager m_activeIDFCollection;
        IDFCurveEquationEditorModel m_editorModelIDFCurve;

        public IDFCurveEquationUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel) :
            base("IDFCurveEquationUserControlModel", aapplicationModel, messageHandler, formModel)
        {
            // Starting with a null-object collection gives the read-only table model and reports a
            // collection object instead of null before any Compute runs.
            ActiveIDFCollection = new NullIDFCollectionFieldListManager();
        }

        public void MakeDirty()
        {
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// The equation inputs are committed before the curve table. Both getters create their
        /// model on demand, so Commit also works when neither model has been shown yet.
        /// </summary>
        public override void Commit()
        {
            IDFCurveEquationEditorModel.Commit();
            IDFCurveTableModel.Commit();
        }

        /// <summary>
        /// Reset runs after the optional commit, so pending edits are stored before the models that
        /// hold them are disposed. UpdateElementID rebinds the existing editor model instead of
        /// rebuilding it, because Reset keeps that model.
        /// </summary>
        public override void FullRefresh(Int32 id, Boolean allowCommit)
        {
            if (allowCommit)
            {
                Commit();
            }

            Reset();
            Refresh(id);
            IDFCurveEquationEditorModel.UpdateElementID(id);
        }

        /// <summary>
        /// Only the models tied to the group are discarded. The equation editor model and
        /// ActiveIDFCollection survive, and FullRefresh and Compute handle them.
        /// </summary>
        public override void Reset()
        {
            m_idfCurveManager = null;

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

        /// <summary>
        /// Reset disposes the table and read-only models; the equation editor model, which Reset
        /// keeps, is disposed here.
        /// </summary>
        public override void Dispose()
        {
            this.Reset();

            if (m_editorModelIDFCurve != null)
            {
                m_editorModelIDFCurve.Dispose();
            }
            m_editorModelIDFCurve = null;


            base.Dispose();
        }

        public IIDFCollectionFieldListManager Compute()
        {
            // Curve edits are committed first so the computation below works from the stored curve
            // values.
            IDFCurveManager.Commit();
            ActiveIDFCollection = null;

            // The read-only table model captured the previous collection when it was built. It is
            // disposed here so it is rebuilt with the new results on its next access.
            if (m_controlModelIDFReadOnly != null)
            {
                m_controlModelIDFReadOnly.Dispose();
            }
            m_controlModelIDFReadOnly = null;

            IDFCurveEquationEditorModel.Commit();

            // Duration and intensity units are read from the storm event group. They are not the
            // project display units exposed by DurationUnitIndex and IntensityUnitIndex.
            IField durationUnitField = StormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            UnitConversionManager.UnitIndex durationUnitIndex = (UnitConversionManager.UnitIndex)durationUnitField.GetValue(ActiveStormEventGroupID);

            IField intensityUnitField = StormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex intensityUnitIndex = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue(ActiveStormEventGroupID);

            // Both units must be set. If either one is None, nothing is computed and a null-object
            // collection replaces the results.
            if (durationUnitIndex != UnitConversionManager.UnitIndex.None && intensityUnitIndex != UnitConversionManager.UnitIndex.None)
            {
                IDFCurveManager.Compute(durationUnitIndex, intensityUnitIndex);
                ActiveIDFCollection = IDFCurveManager.Results;
            }
            else
            {
                ActiveIDFCollection = new NullIDFCollectionFieldListManager();
            }

            // The caller receives the same object that HasResults and reports now use.
            return ActiveIDFCollection;
        }

        /// <summary>
        /// Reloads the current group without committing first.
        /// </summary>
        public override void ForceReload()
        {
            this.FullRefresh(ActiveStormEventGroupID, false);
        }

        public override Boolean HasResults()
        {
            // Null is checked because Compute clears the field before it assigns the new results.
            return ActiveIDFCollection != null && ActiveIDFCollection.Columns().Count > 0;
        }

        /// <summary>
        /// Builds one report: a library status header taken from the group's synchronization
        /// details, then a 500 by 375 scaled line chart of graph. Only the first two tables are
        /// used and either one may be absent. A graph that is not an IGraphModel reaches the chart
        /// section as null.
        /// </summary>
        public override Syrofen.Framework.Application.IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
        {
            IReportEditorModelEx reportEditorModel;
            reportEditorModel = new GenericIDFStormEventReportEditorModel(
                ActiveStormEventGroupID,
                (Int32)SupportElementType.StormEventGroup,
                StormEventGroupManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject,
                this.IDFCurveManager,
                this.ActiveIDFCollection,
                tables.Length > 0 ? tables[0] : null,
                tables.Length > 1 ? tables[1] : null);

            Syrofen.Framework.Support.IReportGenerator reportGenerator = reportEditorModel.NewReportGenerator(ActiveStormEventGroupID);
            Syrofen.Framework.Adapting.ITableEditorModel syncDetailsTable = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;

            Syrofen.Framework.Support.ITableReportSection headerSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("LibraryStatusSection",
                Syrofen.Support.Support.TextManager.Current["LibraryStatusSection"], reportGenerator, syncDetailsTable);
            
            headerSection.DisplayGroupHeader = true;
            headerSection.UseColumnWidthInCharacters = true;
            
            reportGenerator.ReportSections.Add(headerSection);
            
            Syrofen.Framework.Support.IGraphReportSection graphSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection(
                this.Name,
                reportGenerator.Label,
                reportGenerator,
                Syrofen.Framework.Adapting.ChartType.Line,
                graph as Syrofen.Framework.Adapting.IGraphModel,
                false);
            graphSection.GraphWidth = 500;
            graphSection.GraphHeight = 375;
            graphSection.Scale = true;
            reportGenerator.ReportSections.Add(graphSection);

            ReportGeneratorCollection repGens = new ReportGeneratorCollection();
            repGens.Add(reportGenerator);

            return new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(
                DomainApplicationModel.ProjectManager.CurrentProject, repGens);
        }

        /// <summary>
        /// Built on first access over the current curve manager. Reset disposes it so it is rebuilt
        /// with the manager for the next group.
        /// </summary>
        public IDFCurveEquationTableModel IDFCurveTableModel
        {
            get
            {
                if (m_tableModelIDFCurves == null)
                {
                    m_tableModelIDFCurves = new IDFCurveEquationTableModel(
                        this.IDFCurveManager,
                        NumericPresentationManager);
                }

                return m_tableModelIDFCurves;
            }
        }

        /// <summary>
        /// Receives ActiveIDFCollection as it is at creation time, which is why Compute and Reset
        /// dispose this model when the collection changes.
        /// </summary>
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

        /// <summary>
        /// Created once, for the group that is active at first access; later group changes reach it
        /// through UpdateElementID in FullRefresh.
        /// </summary>
        public IDFCurveEquationEditorModel IDFCurveEquationEditorModel
        {
            get
            {
                if (m_editorModelIDFCurve == null)
                {
                    m_editorModelIDFCurve = new IDFCurveEquationEditorModel(
                        ActiveStormEventGroupID, 
                        StormEventGroupManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.SupportElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
                }
                return m_editorModelIDFCurve;
            }
        }

        /// <summary>
        /// Converts the project's time display unit into a unit index; Compute does not use this
        /// value.
        /// </summary>
        public UnitConversionManager.UnitIndex DurationUnitIndex
        {
            get
            {
                return UnitConversionManager.Current.UnitIndexFor(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)].DisplayUnit);
            }
        }

        /// <summary>
        /// Converts the project's storm intensity display unit into a unit index; Compute does not
        /// use this value either.
        /// </summary>
        public UnitConversionManager.UnitIndex IntensityUnitIndex
        {
            get
            {
                return UnitConversionManager.Current.UnitIndexFor(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormIntensity)].DisplayUnit);
            }
        }

        IIDFCurveCollectionFieldListManager IDFCurveManager
        {
            get
            {
                if (m_idfCurveManager == null)
                {
                    m_idfCurveManager = new IDFCurveCollectionFieldListManager(
                        "IDFCurveEquation",
                        this.DomainDataSet,
                        this.NumericPresentationManager,
                        ActiveStormEventGroupID,
                        MessageHandler, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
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
                this.m_activeIDFCollection = value;
            }
        }
    }
}
