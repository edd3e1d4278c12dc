/*
 * Backs the UK Flood Estimation Handbook storm event control. Users enter parameters in a lazily
 * built FloodEstimationHandbookUKEditorModel, and Compute commits them and produces an IDF results
 * collection for the active storm event group. The computed collection becomes the active
 * collection, which feeds a lazily built read-only IDF table control model. Compute discards the
 * cached read-only model so that the next access rebuilds it over the new results. Reset disposes
 * both cached models, Dispose calls Reset first, and NewReportModel combines the read-only table's
 * collection, the library synchronization details and a graph into one report.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;

namespace Syrofen.StormSewer.Application.StormEvents
{
    /// <summary>
    /// FloodEstimationHandbookUKUserControlModel is responsible for the control model of the FloodEstimationHandbookUKUserControlModel.
    /// </summary>
    public class FloodEstimationHandbookUKUserControlModel : IDFStormEventUserControlModelBase
    {        
        public FloodEstimationHandbookUKUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
            : base(ModelNames.FloodEstimationHandbookUKUserControlModel.ToString(), aapplicationModel, messageHandler, formModel)
        {
            // Starts with a null-object collection so that ActiveIDFCollection is not null before
            // the first Compute.
            ActiveIDFCollection = new NullIDFCollectionFieldListManager();
        }

        /// <summary>
        /// The cast assumes the current project derives from ProjectBase; any other project type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public void MakeDirty()
        {
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// Accepts user entered data into the editors.
        /// </summary>
        public override void Commit()
        {
            FEHEditorModel.Commit();
        }

        /// <summary>
        /// When allowed, commits first so that pending edits are saved before Refresh reloads for
        /// the new ID, then points the editor model at that ID; reading FEHEditorModel here
        /// recreates it if Reset cleared it.
        /// </summary>
        public override void FullRefresh(int id, bool allowCommit)
        {
            if (allowCommit) Commit();
            Refresh(id);
            //Call the update method in the FloodEstimationHandbookUKEditorModel class
            FEHEditorModel.UpdateElementID(id);
        }

        public override void Dispose()
        {
            Reset();
            base.Dispose();
        }

        /// <summary>
        /// Disposes and clears both cached models, and the properties rebuild them on next access.
        /// The active IDF collection is kept, so a rebuilt read-only model still shows the last
        /// computed results.
        /// </summary>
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
        /// Computes and returns the IDF collection for the user entered Table/GEV model parameters.
        /// </summary>
        public IIDFCollectionFieldListManager Compute()
        {
            // Commits the user's parameters before computing, so the results reflect the values
            // just entered.
            FEHEditorModel.Commit();

            IIDFCollectionFieldListManager clicm = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.FloodEstimationUK,
                "IDFTableEquationResults", DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ActiveStormEventGroupID,
                MessageHandler, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);            
            // Computes and then commits the results into this new collection; every call creates a
            // fresh collection object rather than updating the previous one.
            clicm.ComputeFloodEstimationHandbookUK(ActiveStormEventGroupID);
            clicm.Commit();

            // Drops the read-only control model so that its next access rebuilds it over the new
            // collection instead of showing the previous results.
            if (m_controlModelIDFReadOnly != null)
                m_controlModelIDFReadOnly.Dispose();
            m_controlModelIDFReadOnly = null;

            ActiveIDFCollection = clicm;
            return clicm;
        }

        /// <summary>
        /// Determines if the control currently has an IDF table with results.
        /// </summary>
        public override bool HasResults()
        {
            // True only when an active collection exists and has at least one column, for example
            // after Compute has produced results.
            return ActiveIDFCollection != null && ActiveIDFCollection.Columns().Count > 0;
        }

        public override void ForceReload()
        {

        }

        public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
        {
            // Reading IDFTableReadOnlyUserControlModel here builds the read-only model if Compute
            // or Reset cleared it, so the report uses the current active collection. Only the
            // first table argument is passed on, or null when no table is given.
            IReportEditorModelEx reportEditorModel = new StormGroupReportEditorModel(
                        ActiveStormEventGroupID,
                        (int)SupportElementType.StormEventGroup,
                        StormEventGroupManager,
                        DomainApplicationModel.SupportElementEventChannel,                        
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject,
                        IDFTableReadOnlyUserControlModel.IDFTableEditorModel.ActiveIDFCollection, 
                        tables.Length > 0 ? tables[0] : null);

            IReportGenerator reportGenerator = reportEditorModel.NewReportGenerator(ActiveStormEventGroupID);

            // The library status section lists the group's synchronization details, shows group
            // headers and measures column widths in characters.
            ITableEditorModel synchDetails = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;            
            IReportSection librarySection = new XtraReportCollectionSection(ModelNames.LibraryStatusSection.ToString(),
                TextManager.Current["LibraryStatusSection"], reportGenerator, synchDetails);
            ((ITableReportSection)librarySection).DisplayGroupHeader = true;
            ((ITableReportSection)librarySection).UseColumnWidthInCharacters = true;
            // Sections are added in order, with library status first and the graph second.
            reportGenerator.ReportSections.Add(librarySection);

            //----graph section----------

            IGraphReportSection graphSection = new XtraReportGraphSection(Name, reportGenerator.Label, reportGenerator,
                ChartType.XYLine, (IGraphModel)graph, false);
            // The graph argument is cast to IGraphModel, so the caller must pass an object
            // implementing it; it is drawn as an XY line chart sized 500 by 375 with scaling
            // turned on.
            graphSection.GraphWidth = 500;
            graphSection.GraphHeight = 375;
            graphSection.Scale = true;
            reportGenerator.ReportSections.Add(graphSection);            
            
            // The single generator is wrapped in a collection because the generic report model
            // takes a set of generators for the current project.
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            reportGenerators.Add(reportGenerator);

            return new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
        }

        /// <summary>
        /// Editor model for the table equation control
        /// </summary>
        public FloodEstimationHandbookUKEditorModel FEHEditorModel
        {
            get
            {
                // Created on first access for the active group with the current project's
                // managers, and reused until Reset disposes it.
                if (m_editorModelTableEquation == null)
                    m_editorModelTableEquation = new FloodEstimationHandbookUKEditorModel(ActiveStormEventGroupID,
                        StormEventGroupManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                        DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);

                return m_editorModelTableEquation;
            }
        }

        public IDFTableReadOnlyUserControlModel IDFTableReadOnlyUserControlModel
        {
            get
            {
                // Built over whichever collection is active at first access; Compute and Reset
                // clear it, so a later access picks up a newer collection.
                if (m_controlModelIDFReadOnly == null)
                {
                    m_controlModelIDFReadOnly = new IDFTableReadOnlyUserControlModel(DomainApplicationModel, ActiveIDFCollection, this.MessageHandler,
                        IDFStormEventsEditorFormModel);
                }
                return m_controlModelIDFReadOnly;
            }
        }
        
        IIDFCollectionFieldListManager ActiveIDFCollection
        {
            get { return m_activeIDFCollection; }
            set { m_activeIDFCollection = value; }
        }

        private FloodEstimationHandbookUKEditorModel m_editorModelTableEquation;
        private IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly;
        private IIDFCollectionFieldListManager m_activeIDFCollection;
    };
}
