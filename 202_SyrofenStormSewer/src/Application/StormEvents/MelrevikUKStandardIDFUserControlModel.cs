/*
 * Backs a UK standard IDF storm event editor by holding the models its views bind to and
 * rebuilding them when the storm event group changes or a computation runs. The curve manager,
 * curve equation table model, read-only table model and editor model are each created on first
 * access and kept until Reset or Dispose clears them. Compute commits pending edits, reinitializes
 * the working IDF collection through the storm event library, and either computes UK standard
 * values into it or falls back to a null collection. The resulting active collection feeds the
 * read-only table, HasResults and the report built by NewReportModel.
 */
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Support.Support;
using SupportLib = Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
   public class MelrevikUKStandardIDFUserControlModel : IDFStormEventUserControlModelBase
    {
        /// <summary>
        /// Created lazily by IDFCurveManager for the active storm event group and cleared by Reset,
        /// so the next access rebuilds it for the current group.
        /// </summary>
        private IIDFCurveCollectionFieldListManager m_idfCurveManager;
        private IDFCurveEquationTableModel m_tableModelIDFCurves;
        private IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly;
        /// <summary>
        /// Working IDF collection; InitializeIDFCollection can replace it by reference, and Compute
        /// swaps in a null collection when validation fails.
        /// </summary>
        private IIDFCollectionFieldListManager m_idfCollection;
        private MelrevikUKStandardIDFEditorModel m_editorModelIDFCurve;
        /// <summary>
        /// Passed into the library initialization call and overwritten with its return value, so it
        /// carries the load state from one initialization to the next.
        /// </summary>
        private bool m_boolIsLoaded;
        /// <summary>
        /// The collection currently shown in the read-only table; it is null after Reset and at the
        /// start of Compute until a new one is chosen.
        /// </summary>
        private IIDFCollectionFieldListManager m_activeIDFCollection;

        public MelrevikUKStandardIDFUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
            : base("MelrevikUKStandardIDFUserControlModel", aapplicationModel, messageHandler, formModel)
        {
            // Null-object collections give the unguarded Commit calls in Commit and Compute an
            // object to call before any real collection has been initialized.
            m_idfCollection = new NullIDFCollectionFieldListManager();
            ActiveIDFCollection = new NullIDFCollectionFieldListManager();
        }

        #region Public Methods

        /// <summary>
        /// The casts throw InvalidCastException if the application model or current project is not
        /// of the expected type.
        /// </summary>
        public void MakeDirty()
        {
            ((ProjectBase)((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// The IDF collection is committed both before and after the editor model; reading
        /// MelrevikUKStandardIDFEditorModel creates the editor model if it does not exist yet.
        /// </summary>
        public override void Commit()
        {
            IDFCollectionFieldListManager.Commit();
            MelrevikUKStandardIDFEditorModel.Commit();
            IDFCollectionFieldListManager.Commit();
        }

        /// <summary>
        /// Commits only when allowCommit is true, then drops cached models so they are rebuilt for
        /// the new id. The editor model survives Reset, so UpdateElementID is what points it at the
        /// new group.
        /// </summary>
        public override void FullRefresh(int id, bool allowCommit)
        {
            if (allowCommit)
            {
                Commit();
            }
            Reset();
            Refresh(id);
            MelrevikUKStandardIDFEditorModel.UpdateElementID(id);
        }

        /// <summary>
        /// Only the curve manager, active collection and the two table models are cleared; the
        /// working collection and the editor model are kept.
        /// </summary>
        public override void Reset()
        {
            m_idfCurveManager = null;
            m_activeIDFCollection = null;

            if (null != m_tableModelIDFCurves)
            {
                m_tableModelIDFCurves.Dispose();
            }

            m_tableModelIDFCurves = null;

            if (null != m_controlModelIDFReadOnly)
            {
                m_controlModelIDFReadOnly.Dispose();
            }

            m_controlModelIDFReadOnly = null;
        }

        /// <summary>
        /// Reset runs first so the table models are disposed before the editor model and the base
        /// class.
        /// </summary>
        public override void Dispose()
        {
            Reset();

            if (null != m_editorModelIDFCurve)
            {
                m_editorModelIDFCurve.Dispose();
            }

            m_editorModelIDFCurve = null;

            base.Dispose();
        }

        /// <summary>
        /// Returns the collection to display: the computed UK collection when valid, otherwise
        /// whatever the reinitialized null path leaves in m_idfCollection.
        /// </summary>
        public IIDFCollectionFieldListManager Compute()
        {
            // Make sure any changes to active collection get commited before creating view collection
            IDFCollectionFieldListManager.Commit();

            // Clearing the active collection here means a failed computation cannot leave the
            // previous result showing.
            ActiveIDFCollection = null;

            // The read-only model captured the old active collection when it was built, so it is
            // disposed and rebuilt on the next access with the new one.
            if (null != m_controlModelIDFReadOnly)
            {
                m_controlModelIDFReadOnly.Dispose();
            }

            m_controlModelIDFReadOnly = null;

            MelrevikUKStandardIDFEditorModel.Commit();

            // Derived from the collection type: true once a real collection exists, false while it
            // is still the null object; the library call receives this flag.
            IsLoaded = !(IDFCollectionFieldListManager is NullIDFCollectionFieldListManager);

            InitializeIDFCollection(false);

            // Both casts need InitializeIDFCollection to have left a
            // MelrevikUKIDFCollectionFieldListManager in m_idfCollection; a direct cast throws for
            // any other type.
            if (((MelrevikUKIDFCollectionFieldListManager)IDFCollectionFieldListManager).IsValid(ActiveStormEventGroupID))
            {
                ((MelrevikUKIDFCollectionFieldListManager)IDFCollectionFieldListManager).ComputeStandardUK(ActiveStormEventGroupID);
                ActiveIDFCollection = IDFCollectionFieldListManager;
            }
            else
            {
                // Starting again from a null collection with IsLoaded false makes the library
                // initialize the group from scratch.
                m_idfCollection = new NullIDFCollectionFieldListManager();

                IsLoaded = false;

                InitializeIDFCollection(false);

                ActiveIDFCollection = m_idfCollection;
            }

            return ActiveIDFCollection;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Built once from the lazily created curve manager; it stays bound to that manager until
        /// Reset disposes it.
        /// </summary>
        public IDFCurveEquationTableModel IDFCurveTableModel
        {
            get
            {
                if (null == m_tableModelIDFCurves)
                {
                    m_tableModelIDFCurves = new IDFCurveEquationTableModel(
                        IDFCurveManager,
                        NumericPresentationManager);
                }

                return m_tableModelIDFCurves;
            }
        }

        /// <summary>
        /// Wraps whichever active collection exists at first access, substituting a null collection
        /// if none has been set yet. Later changes to the active collection reach it only after
        /// Reset or Compute dispose it.
        /// </summary>
        public IDFTableReadOnlyUserControlModel IDFTableReadOnlyUserControlModel
        {
            get
            {
                if (null == m_controlModelIDFReadOnly)
                {
                    if (null == ActiveIDFCollection)
                    {
                        ActiveIDFCollection = new NullIDFCollectionFieldListManager();
                    }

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
        /// Created once for the storm event group that is active at first access; FullRefresh later
        /// moves it to a new group through UpdateElementID.
        /// </summary>
        public MelrevikUKStandardIDFEditorModel MelrevikUKStandardIDFEditorModel
        {
            get
            {
                if (null == m_editorModelIDFCurve)
                {
                    m_editorModelIDFCurve = new
                         MelrevikUKStandardIDFEditorModel(ActiveStormEventGroupID, StormEventGroupManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.SupportElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
                }

                return m_editorModelIDFCurve;
            }
        }

        #endregion Public Properties

        #region Public Properties

        /// <summary>
        /// False when no active collection exists or when it has no columns.
        /// </summary>
        public override bool HasResults()
        {
            return null != ActiveIDFCollection && ActiveIDFCollection.Columns().Count > 0;
        }

        /// <summary>
        /// Only the first two tables are used, and either one missing becomes null. The report has
        /// one generator with a library status section first, followed by a line graph section;
        /// graph must implement IGraphModel or the cast throws.
        /// </summary>
        public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
        {
            IReportEditorModelEx reportEditorModel =
                new GenericIDFStormEventReportEditorModel(
                ActiveStormEventGroupID,
                105,
                StormEventGroupManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject,
                IDFCurveManager,
                IDFCollectionFieldListManager,
                tables.Length > 0 ? tables[0] : null,
                tables.Length > 1 ? tables[1] : null);

            IReportGenerator generator = reportEditorModel.NewReportGenerator(ActiveStormEventGroupID);

            ITableEditorModel synchronizationModel =
                IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;

            IReportSection librarySection = new XtraReportCollectionSection(
                "LibraryStatusSection",
                TextManager.Current["LibraryStatusSection"],
                generator,
                synchronizationModel);

            ((ITableReportSection)librarySection).DisplayGroupHeader = true;
            ((ITableReportSection)librarySection).UseColumnWidthInCharacters = true;
            generator.ReportSections.Add(librarySection);

            IGraphReportSection graphSection = new XtraReportGraphSection(
                Name,
                generator.Label,
                generator,
                ChartType.Line,
                (IGraphModel)graph,
                false);

            // The graph is set to 500 by 375 with scaling turned on.
            graphSection.GraphWidth = 500;
            graphSection.GraphHeight = 375;
            graphSection.Scale = true;

            generator.ReportSections.Add(graphSection);

            ReportGeneratorCollection generators = new ReportGeneratorCollection();

            generators.Add(generator);

            XtraGenericReportModel reportModel = new XtraGenericReportModel(
                DomainApplicationModel.ProjectManager.CurrentProject, generators);

            return reportModel;
        }

        /// <summary>
        /// Maps the project's display unit for the Duration formatter to a unit index from the
        /// conversion manager.
        /// </summary>
        public UnitConversionManager.UnitIndex DurationUnitIndex
        {
            get
            {
                Unit durationUnit = DomainApplicationModel.ProjectManager.CurrentProject
                    .NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)].DisplayUnit;

                return UnitConversionManager.Current.UnitIndexFor(durationUnit);
            }
        }

        /// <summary>
        /// Derives the index from the display unit of the Depth formatter.
        /// </summary>
        public UnitConversionManager.UnitIndex IntensityUnitIndex
        {
            get
            {
                Unit intensityUnit = DomainApplicationModel.ProjectManager.CurrentProject
                    .NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)].DisplayUnit;

                return UnitConversionManager.Current.UnitIndexFor(intensityUnit);
            }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Bound to ActiveStormEventGroupID at creation; Reset clears it so a later access uses the
        /// current group.
        /// </summary>
        private IIDFCurveCollectionFieldListManager IDFCurveManager
        {
            get
            {
                if (null == m_idfCurveManager)
                {
                    m_idfCurveManager = new IDFCurveCollectionFieldListManager(
                        "IDFCurveEquation",
                        DomainDataSet,
                        NumericPresentationManager,
                        ActiveStormEventGroupID,
                        MessageHandler,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
                }

                return m_idfCurveManager;
            }
        }

        /// <summary>
        /// Plain accessor with no lazy creation; it returns the null collection until
        /// initialization replaces it.
        /// </summary>
        private IIDFCollectionFieldListManager IDFCollectionFieldListManager
        {
            get
            {
                return m_idfCollection;
            }
        }

        #endregion Private Properties

        #region Properties

        private bool IsLoaded
        {
            get
            {
                return m_boolIsLoaded;
            }
            set
            {
                m_boolIsLoaded = value;
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Delegates to the storm event library, which receives the current load flag and reLoad
        /// and may replace m_idfCollection through the ref argument; its return value becomes the
        /// new load flag.
        /// </summary>
        private void InitializeIDFCollection(bool reLoad)
        {
            IsLoaded = Syrofen.StormSewer.Library.StormEvents.StormEventLibrary.InitializeUKStormEventGroup(
                DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                ActiveStormEventGroupID,
                IsLoaded,
                reLoad,
                MessageHandler,
                ref m_idfCollection);
        }

        #endregion Private Methods

        #region Private Properties

        /// <summary>
        /// Plain accessor; callers handle null, as HasResults and the read-only table property do.
        /// </summary>
        private IIDFCollectionFieldListManager ActiveIDFCollection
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

        #endregion Private Properties

        /// <summary>
        /// Rebuilds for the current group through FullRefresh without committing first.
        /// </summary>
        public override void ForceReload()
        {
            this.FullRefresh(ActiveStormEventGroupID, false);
        }
    }
}
