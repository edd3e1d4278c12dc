/*
 * Ties a domain application model to an interactive drawing and keeps the two in step. The
 * constructor builds the domain manager and the drawing tool manager from subclass factories, then
 * subscribes to the model's element and scenario event channels; Dispose removes those
 * subscriptions. Opening or reloading a project runs a subclass-supplied synchronizer to copy
 * database state into the drawing, marks the project dirty when that changes anything, and pushes
 * drawing style, active-topology, flow-arrow and symbology updates to the feature manager. Zoom,
 * selection and primitive tools are built lazily, and right-click pan or zoom on them switches the
 * current tool and raises ToolSelected. Scenario changes are bracketed by a reference count so
 * that nested changes share one batch feature transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Library;
using Syrofen.Mapping.Support;
using Syrofen.Drawing;
using Syrofen.Drawing.Tools;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Subclasses supply the tool sets, domain manager, synchronizer and change handlers. The base
    /// constructor calls NewDomainManager and NewDrawingTools and subscribes the abstract handlers,
    /// so these overrides run before the derived constructor body has executed and must not depend
    /// on state set there.
    /// </summary>
    public abstract class LayoutControllerBase : ILayoutController, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Created in the constructor from NewDrawingTools, with the tool named "PaletteSelect" as
        /// the initial current tool; the pan and zoom handlers replace CurrentTool on it.
        /// </summary>
        DrawingToolManager m_drawingToolManager;
        /// <summary>
        /// Stays null until a caller assigns it. The scenario-change handlers check for null and
        /// skip the batch transaction, but UpdateAllActiveTopology's stored-query path uses it
        /// without a check.
        /// </summary>
        IBatchFeatureManager m_batchFeatureManager = null;
        IDomainApplicationModel m_domainApplicationModel;
        /// <summary>
        /// Created once and never replaced, so AutoCADDrawing is never null from this class; its
        /// ImportDatabase flag decides whether a non-stand-alone project is imported on open or
        /// reload.
        /// </summary>
        AutoCADDrawingFile m_autoCADDrawingFile = new AutoCADDrawingFile();

        IDomainManager m_domainManager; 
        IFeatureManager m_featureManager;

        /// <summary>
        /// Lazily built map from tool name to zoom or pan tool; see ZoomTools.
        /// </summary>
        IDictionary m_dicZoomTools = null;
        /// <summary>
        /// Lazily built map from tool name to border, text or line tool; see PrimitiveTools.
        /// </summary>
        IDictionary m_dicPrimitiveTools = null;

        Syrofen.Drawing.Resources.CursorFactory m_factorCursor = new Syrofen.Drawing.Resources.CursorFactory();

        /// <summary>
        /// Built on first use of SelectionTool through the subclass factory NewDomainSelectionTool.
        /// </summary>
        DomainSelectionTool m_selectTool = null;
        // Added to resolve bug#: 00003520, wherein the polygon select option 
        // was coming up disabled, because the m_selectTool was reset in a
        // collection changed event.
        PolygonSelectionTool m_selectByPolygonTool = null;
        

        /// <summary>
        /// Nesting depth of BeforeScenarioChanged and AfterScenarioChanged pairs. The batch
        /// transaction starts when the count goes from 0 to 1 and ends when it returns to 0.
        /// </summary>
        int m_scenarioChangedRefCount = 0;
        IGraphicalParentFormUIModel m_parentFormUIModel = null;
        /// <summary>
        /// Null means the stored-query check has not run yet. Once set, it holds for the life of
        /// the controller, and nothing in this class clears it.
        /// </summary>
        bool? m_doesActiveTopologyStoredQueryExist = null;

        #endregion //Private Members

        /// <summary>
        /// Raised through OnToolSelected when a tool's right-click pan or zoom makes the controller
        /// switch tools, so a palette can show the same current tool.
        /// </summary>
        public event ToolSelectedHandler ToolSelected;

        #region Constructors
        //-------------------Constructors----------------------
        
        public LayoutControllerBase(IDomainApplicationModel domainApplicationModel, IGraphicalParentFormUIModel parentFormUIModel)
        {
            // The model must be stored before InitializeEvents, because that method reads its
            // event channels through DomainApplicationModel.
            m_domainApplicationModel = domainApplicationModel;
            m_parentFormUIModel = parentFormUIModel;

            // Domain manager first, then the tool manager, then the event subscriptions, so no
            // change handler can fire before the managers exist.
            InitializeDomainManager();
            InitializeDrawingToolManager(); 
            InitializeEvents();
        }

        #endregion //Constructors

        #region Public Methods
        //-------------------Public Methods----------------------
        public AutoCADDrawingFile AutoCADDrawing
        {
            get
            {
                return m_autoCADDrawingFile;
            }
        }

        public DrawingToolManager DrawingToolManager
        {
            get
            {
                return m_drawingToolManager;
            }

            set
            {
                // Replacing the manager does not move the tools or the current tool from the old
                // one.
                this.m_drawingToolManager = value;
            }
        }

        public IBatchFeatureManager BatchFeatureManager
        {
            get
            {
                return m_batchFeatureManager;
            }
            set
            {                
               // Assigning null makes the scenario-change handlers skip beginning and ending the
               // batch transaction.
               m_batchFeatureManager = value;
            }
        }

        public IDomainManager DomainManager
        {
            get
            {
                return m_domainManager;
            }
            set
            {
                this.m_domainManager = value;
            }
        }

        public IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
            set
            {
                // The setter also copies the value into the model when the model is an
                // IMappingApplicationModel, so both objects refer to the same feature manager.
                // Otherwise only this controller holds it.
                m_featureManager = value;

                // Also set the Feature Manager in the Domain Application Model in cases that 
                // the framework needs access to Feature Manager
                if (DomainApplicationModel != null && DomainApplicationModel is IMappingApplicationModel)
                {
                    ((IMappingApplicationModel)DomainApplicationModel).FeatureManager = value;
                }
            }
        }

        /// <summary>
        /// Sets the DrawingControlDelegate
        /// </summary>
        /// <param name="adelegate">
        /// The <c>DrawingControlDelegate</c> for setting the IDrawing to the FeatureManager.
        /// This is ONLY used in the AddIn (not in GIS) and specific to the FeatureManager of
        /// the AddIin.
        /// </param>
        public void SetDrawingControlDelegate(DrawingControlDelegate adelegate)
        {
            // For any feature manager that is not a StandAloneFeatureManagerBase, including null,
            // the call does nothing.
            if (FeatureManager is StandAloneFeatureManagerBase)
            {
                ((StandAloneFeatureManagerBase)FeatureManager).SetDrawingControlDelegate(adelegate);
            }
        }

        /// <summary>		
        /// Reloads the graphical information from the <c>IGraphicalProject</c> passed in. 		
        /// </summary>		
        /// <param name="project">		
        /// The <cpr>IGraphicalProject</cpr> that is to be reloaded. 		
        /// </param>		
        /// <param name="aprogressindicator">		
        /// The indictor showing the progress of the operation.		
        /// </param>	
        public void ReloadOnProject(IProject project, IProgressIndicator aprogressindicator) 
        {
            // The cast throws InvalidCastException when the project is not an IGraphicalProject.
            IGraphicalProject graphicalProject = (IGraphicalProject)project;

            if (FeatureManager is StandAloneFeatureManagerBase)
            {
                // "If the FeatureManager is not the MapObjects one, then we are currently
                // running under the Addin which requires a Db Import after an open has occurred.

                graphicalProject = (IGraphicalProject)project;
                ((StandAloneFeatureManagerBase)FeatureManager).ReloadOnProject(graphicalProject);
                // In the stand-alone case the import always runs after the feature manager
                // reloads, whatever the ImportDatabase flag says.
                ImportFromDatabase(graphicalProject, aprogressindicator);
            }
            else
            {
                IGraphicalProject iGraphicalProject = (IGraphicalProject)project;

                // If the drawing options(or something else) requires 
                // an Import, go ahead and sync the database once the project
                // has been opened and drawing has been set. This allows us
                // to minimize unsolicited syncs; the user gets notification
                // for an import when they go to drawing and click on something (e.g select node)
                if (AutoCADDrawing.ImportDatabase == true)
                {
                    // The import runs here only when the ImportDatabase flag of AutoCADDrawing is
                    // set. Unlike InitializeOnProject, the project's NeedDrawingImport flag is not
                    // consulted.
                    ImportFromDatabase(iGraphicalProject, aprogressindicator);

                }   
            }
        }

        /// <summary>
        /// Sets the drawing up for a project that has just been opened (or created): the feature
        /// manager takes the project (a stand-alone one builds its layer definitions for an empty
        /// drawing), the drawing styles and annotation follow the user's preference, and the
        /// drawing is filled from the database when it is stand-alone (as ReloadOnProject does),
        /// when the project asks for an import, or when the drawing options ask for one.
        /// The question handler is there for callers that answer prompts of the import; the import
        /// itself asks none.
        /// </summary>
        public void InitializeOnProject(IProject project, IMessageQuestionHandler messageQuestionHandler, IProgressIndicator aprogressindicator)
        {
            IGraphicalProject graphicalProject = (IGraphicalProject)project;
            // The as-cast yields null for any other feature manager, and that null later serves as
            // the "not stand-alone" test in the import condition.
            StandAloneFeatureManagerBase standAloneFeatureManager = FeatureManager as StandAloneFeatureManagerBase;
            if (standAloneFeatureManager != null)
            {
                // A stand-alone manager receives the whole project through its own initializer. A
                // plain FeatureManagerBase only has its Project property set, and any other kind
                // gets neither.
                standAloneFeatureManager.InitializeOnProject(project);
            }
            else if (FeatureManager is FeatureManagerBase)
            {
                ((FeatureManagerBase)FeatureManager).Project = project;
            }

            // Styles and annotation are configured before any import, so features created by the
            // import are drawn with them.
            InitializeLayerDrawingStyleAndAnnotation(graphicalProject);

            // Example: for a non-stand-alone project with NeedDrawingImport false and
            // ImportDatabase false, nothing is imported. If either flag is true, or the manager is
            // stand-alone, ImportFromDatabase runs and clears NeedDrawingImport.
            if (standAloneFeatureManager != null || graphicalProject.NeedDrawingImport
                || (AutoCADDrawing != null && AutoCADDrawing.ImportDatabase))
            {
                ImportFromDatabase(graphicalProject, aprogressindicator);
            }
        }

        public void Dispose()
        {
            // Only the event-channel subscriptions made in the constructor are removed.
            DisposeEvents();
        }        
        
        public void SynchronizeDecorations(IGraphicalProject project, int[] scenarioIds, IProgressIndicator aprogressIndicator)
        {
            // Each call builds a fresh synchronizer over the managers chosen by the subclass for
            // this project.
            DrawingSynchronizerBase synchronizer = NewDrawingSynchronizer(ManagersToSynchronize(project), aprogressIndicator);

            // Unlike ExecuteSynchronizer, this path marks the project dirty unconditionally once
            // the decorations are synchronized, and then copies the total number of opens.
            synchronizer.SynchronizeDecorations(project, scenarioIds);
            
            ((ProjectBase)project).MakeDirty();

            // Synchronize the Total Number of Opens to the Feature's Drawing Property
            project.SynchronizeTotalNumberOfOpens();
        }

        /// <summary>
        /// Synchronizes the drawing with the database using the project's total number of opens.
        /// </summary>
        /// <param name="aproject">The IGraphicalProject containing elements to synchronize</param>
        /// <param name="aprogressindicator">The current progress indictor</param>
        public void SynchronizeWithDatabase(IGraphicalProject aproject, IProgressIndicator aprogressindicator)
        {
            // Uses the count stored on the project itself; ImportFromDatabase instead passes 0
            // through ExecuteSynchronizer.
            SynchronizeWithDatabase(aproject, aprogressindicator, aproject.DrawingTotalNumberOfOpens);
        }
        
        /// <summary>
        /// Synchronizes the drawing with the database using the given total number of opens.
        /// </summary>
        /// <param name="aproject">The IGraphicalProject containing elements to synchronize</param>
        /// <param name="aprogressindicator">The current progress indictor</param>
        /// <param name="drawingTotalNumberOfOpens">
        /// The total number of opens passed on to the synchronizer.
        /// </param>
        public virtual void SynchronizeWithDatabase(IGraphicalProject aproject, IProgressIndicator aprogressindicator, uint drawingTotalNumberOfOpens)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SynchronizeWithDatabase");

            if (aproject.Drawing != null)
            {
                // The drawing's selection is cleared before the synchronizer runs. The null checks
                // let a project without a drawing still be synchronized.
                aproject.Drawing.ClearSelection();
            }

            // ExecuteSynchronizer marks the project dirty only when the synchronizer reports that
            // it did something.
            ExecuteSynchronizer(aproject, BatchFeatureTransactionType.SynchronizeWithDatabase, aprogressindicator, drawingTotalNumberOfOpens);

            if( aproject.Drawing != null)
            {    
                // Drawing options are refreshed only after the synchronization has finished.
                aproject.Drawing.UpdateDrawingOptions();
            }
            
            // Synchronize the Total Number of Opens to the Feature's Drawing Property
            aproject.SynchronizeTotalNumberOfOpens();

            // Only a concrete DomainApplicationModel is told to reset all domain elements; other
            // IDomainApplicationModel implementations get no notification.
            if (DomainApplicationModel is DomainApplicationModel)
            {
                ((DomainApplicationModel)DomainApplicationModel).NotifyResetAllDomainElements();
            }
        }

        /// <summary>
        /// Refreshes the drawing of the current project.
        /// </summary>
        public void RefreshDrawing()
        {
            IMappingProject project = CurrentProject;
            // The project, feature manager and symbology collection are all read from the current
            // project at the moment of the call.
            MappingLibrary.RefreshDrawing(project, FeatureManager, ElementSymbologyManagerCollection);
        }

        public void SetParentFormUIModel(IGraphicalParentFormUIModel uiModel)
        {
            // Replaces the UI model given to the constructor; ParentFormUIModel returns whichever
            // was set last.
            m_parentFormUIModel = uiModel;
        }

        /// <summary>
        /// Writes each element's active-topology flag, per scenario, into the features. When the
        /// stored query exists, the flags come from one query per scenario and are pushed in one
        /// batch call per element type. Otherwise each element type's field is read and every
        /// element is updated with its own call.
        /// </summary>
        public void UpdateAllActiveTopology(int[] scenarioIds)
        {
            // The stored-query check runs once, against the first current project that reaches it.
            if (DoesActiveTopologyStoredQueryExist)
            {
                for (int scenarioCnt = 0; scenarioCnt < scenarioIds.Length; scenarioCnt++)
                {
                    int scenarioId = scenarioIds[scenarioCnt];
                    HmIDCollection relevantDomainElementTypes = GetElementTypesThatSupportActiveTopoogy();
                    // The query runs through the manager of the first relevant element type, so at
                    // least one type must be present. The rows it returns are keyed by element ID
                    // and may span several types; they are grouped by type below.
                    IDomainElementManager manager = CurrentProject.DomainDataSet.DomainElementManager(relevantDomainElementTypes[0]);

                    // Retrieve new IsActive values using Stored queries. This will return isActivevalue for all Elements for the current Scenario. 
                    IScenario scenario = (IScenario)CurrentProject.DomainDataSet.ScenarioManager.Element(scenarioId);
                    // Each scenario names its own active-topology alternative, and the query is
                    // filtered on that alternative's ID.
                    int alternativeId = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
                    Hashtable conditions = new Hashtable(1);
                    // The key matches the parameter name the stored query expects.
                    conditions["@AlternativeID"] = alternativeId;
                    FieldTypeCollection fieldTypes = new FieldTypeCollection(1);
                    // Only the IsActive field is requested, so each row carries one boolean.
                    IFieldType baseScenarioIsActiveField = CurrentProject.DomainDataSet.DomainDataSetType().AlternativeType("HMIActiveTopology").FieldType("HMIActiveTopologyIsActive");
                    fieldTypes.Add(baseScenarioIsActiveField);
                    IHmIDToObjectDictionary results;
                    // The reader is disposed before the results are used, so GetValues must return
                    // a dictionary that outlives it.
                    using (IFieldCollectionDataReader reader = manager.GetDataReader("HMIActiveTopologyDataLoadQueryDef", fieldTypes, conditions))
                    {
                        results = (IHmIDToObjectDictionary)reader.GetValues("HMIActiveTopologyIsActive");                        
                    }

                    // Maps each element ID to its element type ID; the grouping below depends on
                    // every ID in the results being present here.
                    IHmIDToObjectDictionary domainElementTypeIds = CurrentProject.DomainDataSet.DomainElementTypeIDs();


                    // Batch update per domain element type.
                    Dictionary<int, GenericPair<List<int>, List<bool>>> allElementIdData = new Dictionary<int, GenericPair<List<int>, List<bool>>>(relevantDomainElementTypes.Count);
                    // Builds, for each element type, two parallel lists of element IDs and flags
                    // in result order. Example: results {5: true, 9: false, 12: true}, with 5 and
                    // 12 of type 2 and 9 of type 3, give {2: ([5, 12], [true, true]), 3: ([9],
                    // [false])}.
                    IHmIDToObjectDictionaryEnumerator resultsEnum = results.GetEnumerator();
                    while (resultsEnum.MoveNext())
                    {
                        int domainElementTypeId = (int)domainElementTypeIds[resultsEnum.Int32Key];
                        if (!allElementIdData.ContainsKey(domainElementTypeId))
                        {
                            // The first ID seen for a type creates that type's empty pair of
                            // lists.
                            allElementIdData.Add(domainElementTypeId, new GenericPair<List<int>, List<bool>>(new List<int>(), new List<bool>()));
                        }
                        GenericPair<List<int>, List<bool>> elementIdAndIsActivePairs = allElementIdData[domainElementTypeId];
                        elementIdAndIsActivePairs.First.Add(resultsEnum.Int32Key);
                        elementIdAndIsActivePairs.Second.Add((bool)resultsEnum.Value);
                    }
                                        
                    foreach (KeyValuePair<int, GenericPair<List<int>, List<bool>>> elementIdAndIsActive in allElementIdData)
                    {
                        // One call per element type. The count equals the length of both arrays,
                        // and index i of the ID array matches index i of the flag array.
                        BatchFeatureManager.UpdateFeatureActiveTopologies( CurrentProject, scenarioId, elementIdAndIsActive.Key, elementIdAndIsActive.Value.First.Count,
                            elementIdAndIsActive.Value.First.ToArray(), elementIdAndIsActive.Value.Second.ToArray());
                    }
                }
            }
            else
            {
                #region Old Code
                //--------------------------------------------------------------------Old Code-----------------------------------------------------------
                HmIDCollection relevantDomainElementTypes = GetElementTypesThatSupportActiveTopoogy();
                // Fallback path: no batching, one UpdateFeatureIsActive call per element per type
                // per scenario.
                IMappingProject project = CurrentProject;

                for (int scenarioCnt = 0; scenarioCnt < scenarioIds.Length; scenarioCnt++)
                {
                    int scenarioId = scenarioIds[scenarioCnt];
                    IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId);
                    int alternativeId = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

                    for (int domainElementTypeCnt = 0; domainElementTypeCnt < relevantDomainElementTypes.Count; domainElementTypeCnt++)
                    {
                        int domainElementType = relevantDomainElementTypes[domainElementTypeCnt];
                        // Reads the IsActive field of this element type under the scenario's
                        // active-topology alternative.
                        IField field = project.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, domainElementType, alternativeId);
                        // The dictionary's keys are element IDs and its values are booleans, as
                        // the casts below require.
                        System.Collections.IDictionary tempvalues = field.GetValues();

                        IDictionaryEnumerator enumerator = tempvalues.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            int id = (int)enumerator.Key;
                            bool value = (bool)enumerator.Value;
                            FeatureManager.UpdateFeatureIsActive(project, scenarioId, domainElementType, id, value);
                        }
                    }
                }
                //--------------------------------------------------------------------------------------------------------------------------------------
                #endregion//Old Code
            }
        }

        #endregion //Public Methods

        #region Protected Members
        //---------------------Protected Members------------------------

        protected IGraphicalProject CurrentProject
        {
            get
            {
                // Reads the project manager's current project every time and casts it, so the
                // value follows project switches.
                return (IGraphicalProject)(this.DomainApplicationModel).ProjectManager.CurrentProject;
            }
        }
        /// <summary>
        /// DomainApplicationModel
        /// </summary>
        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                return m_domainApplicationModel;
            }
        }

        protected ElementSymbologyManagerCollection ElementSymbologyManagerCollection
        {
            get
            {
                // Taken from CurrentProject on each access, never cached.
                return CurrentProject.ElementSymbologyManagerCollection;
            }
        }

        protected IGraphicalParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
        }

        protected bool DoesActiveTopologyStoredQueryExist
        {
            get
            {
                // Lazy Loaded
                if (!m_doesActiveTopologyStoredQueryExist.HasValue)
                {
                    // Runs the existence check once; later reads return the cached answer.
                    m_doesActiveTopologyStoredQueryExist = CurrentProject.DomainDataSet.DomainDataSetType().StoredQueryExists("HMIActiveTopologyDataLoadQueryDef");
                }

                return m_doesActiveTopologyStoredQueryExist.Value;
            }
        }

        #region Initialization
        protected abstract IDictionary LinkTools { get; }

        protected abstract IDictionary NodeTools { get; } 

        protected abstract IDictionary PolygonTools { get; }

        protected abstract IDictionary LayoutTools { get; }

        protected abstract IDomainManager NewDomainManager();

        protected abstract void HandleDomainElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e);

        protected abstract void HandleSupportElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e);

        protected abstract void HandleModelingElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e);

        protected abstract IList ManagersToSynchronize(IGraphicalProject aproject);

        protected abstract ArrayList NewDrawingTools();

        protected abstract void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e);

        protected abstract IList GetLinkToolNodes(DomainElementType atypeLink);

        protected abstract HmIDCollection GetLinkTypesThatSupportFlowArrows();

        #endregion // Initialization


        /// <summary>
        /// Builds a synchronizer for the subclass-chosen managers and runs one transaction of the
        /// given type. The project is marked dirty only when Execute returns true.
        /// </summary>
        protected void ExecuteSynchronizer(IGraphicalProject aproject, BatchFeatureTransactionType atransactiontype, IProgressIndicator aprogressindicator, uint drawingTotalNumberOfOpens)
        {
            DrawingSynchronizerBase synchronizer = NewDrawingSynchronizer(ManagersToSynchronize(aproject), aprogressindicator);
            if (synchronizer.Execute(atransactiontype, aproject, drawingTotalNumberOfOpens))
            {
                ((ProjectBase)aproject).MakeDirty();
            }
        }
        
        protected Syrofen.Drawing.Resources.CursorFactory CursorFactory
        {
            get
            {
                return m_factorCursor;
            }
        }

        protected IDictionary ZoomTools
        {
            get
            {
                // Built on first access. Each zoom tool's PanSelected and the pan tool's
                // ZoomSelected feed the right-click handlers. The capacity of 4 is only an initial
                // size; five tools are added.
                if (m_dicZoomTools == null)
                {
                    m_dicZoomTools = new Hashtable(4);
                    ZoomInTool toolZoomIn = new ZoomInTool("ViewZoomIn");
                    toolZoomIn.PanSelected += new EventHandler(HandleTool_PanSelected);
                    m_dicZoomTools.Add("ViewZoomIn", toolZoomIn);

                    ZoomOutTool toolZoomOut = new ZoomOutTool("ViewZoomOut");
                    toolZoomOut.PanSelected += new EventHandler(HandleTool_PanSelected);
                    m_dicZoomTools.Add("ViewZoomOut", toolZoomOut);

                    ZoomWindowTool toolZoomWindow = new ZoomWindowTool("ViewZoomWindow");
                    toolZoomWindow.PanSelected += new EventHandler(HandleTool_PanSelected);
                    m_dicZoomTools.Add("ViewZoomWindow", toolZoomWindow);

                    ZoomRealtimeTool toolZoomRealtime = new ZoomRealtimeTool("ViewZoomRealtime");
                    toolZoomRealtime.PanSelected += new EventHandler(HandleTool_PanSelected);
                    m_dicZoomTools.Add("ViewZoomRealtime", toolZoomRealtime);

                    PanTool toolPan = new PanTool("ViewPan");
                    toolPan.ZoomSelected += new EventHandler(HandleTool_ZoomSelected);
                    m_dicZoomTools.Add("ViewPan", toolPan);
                }

                return m_dicZoomTools;
            }
        }

        protected DomainSelectionTool SelectionTool
        {
            get
            {
                if (this.m_selectTool == null)
                {
                    // The tool is created once and wired to three handlers: selection changes are
                    // forwarded to the model, and right-click pan or zoom switches the current
                    // tool.
                    this.m_selectTool = NewDomainSelectionTool();
                    this.m_selectTool.MapSelectionChanged += new MapSelectionChangedEventHandler(HandleSelectionTool_MapSelectionChanged);
                    this.m_selectTool.PanSelected += new System.EventHandler(HandleTool_PanSelected);
                    this.m_selectTool.ZoomSelected += new System.EventHandler(HandleTool_ZoomSelected);
                }

                return m_selectTool;
            }
        }

        protected abstract DomainSelectionTool NewDomainSelectionTool();

        /// <summary>
        /// Gets the polygon selection tool, which will need to be stored in the 
        /// base LayoutController class, so that it can be added/removed from the 
        /// ToolStripComboBox when the OptionsPalette is toggled.
        /// </summary>
        protected PolygonSelectionTool SelectByPolygonTool
        {
            get
            {
                if (m_selectByPolygonTool == null)
                {
                    // The polygon tool reports selection changes through the same handler as
                    // SelectionTool but has no pan or zoom wiring.
                    m_selectByPolygonTool = new PolygonSelectionToolWithMenuOptions("SelectByPolygon");
                    m_selectByPolygonTool.MapSelectionChanged += new MapSelectionChangedEventHandler(this.HandleSelectionTool_MapSelectionChanged);
                }
                return m_selectByPolygonTool;
            }
        }

        protected IDictionary PrimitiveTools
        {
            get
            {
                if (m_dicPrimitiveTools == null)
                {
                    // Keys equal the names passed to the tools. The text tool comes from the
                    // subclass factory.
                    m_dicPrimitiveTools = new Hashtable(3);

                    BorderTool borderTool = new BorderTool("PaletteNonDomainElementsBorder");
                    m_dicPrimitiveTools.Add("PaletteNonDomainElementsBorder", borderTool);

                    m_dicPrimitiveTools.Add("PaletteNonDomainElementsText", NewTextTool());

                    LinePrimitiveTool lineTool = new LinePrimitiveTool("PaletteNonDomainElementsLine");
                    m_dicPrimitiveTools.Add("PaletteNonDomainElementsLine", lineTool);
                }

                return m_dicPrimitiveTools;
            }
        }

        protected abstract TextToolBase NewTextTool();

        // Do the database -> drawing sync
        protected void ImportFromDatabase(IGraphicalProject aproject, IProgressIndicator aprogressindicator)
        {
            // A total number of opens of 0 is passed for imports. NeedDrawingImport is cleared
            // only after the synchronizer returns, so an exception leaves it set.
            ExecuteSynchronizer(aproject, BatchFeatureTransactionType.ImportFromDatabase, aprogressindicator, 0);

            // On our first trip into the updated drawing, reset the flag
            // so that we don't repeatedly try and import from the database
            aproject.NeedDrawingImport = false;
            UpdateLabelGeneratorManagerAfterImport(aproject, aprogressindicator);
        }

        protected abstract DrawingSynchronizerBase NewDrawingSynchronizer(IList ailistDomainElementManager, IProgressIndicator aprogressindicator);

        protected void HandleTool_PanSelected(object sender, EventArgs e)
        {
            // Looks up the tool named "ViewPan" in the drawing tool manager, records the
            // right-click pan usage, then tells listeners about the new current tool.
            DrawingToolManager.CurrentTool = DrawingToolManager.ToolNamed("ViewPan");
            (DomainApplicationModel).LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RightClickPan);

            OnToolSelected(DrawingToolManager.CurrentTool);
        }

        /// <summary>
        /// Implemented when PanSelected and ZoomSelected (right-click) to stay
        /// in sync with the LayoutPallate
        /// </summary>
        /// <param name="atool">The actual tool</param>
        protected void OnToolSelected(IDrawingTool atool)
        {
            // Raising happens only when at least one listener is subscribed, so a null event is
            // never invoked.
            if (this.ToolSelected != null)
            {
                this.ToolSelected(this, new ToolSelectedEventArgs(atool));
            }
        }

        protected void HandleSelectionTool_MapSelectionChanged(object sender, MapSelectionChangedEventArgs e)
        {
            // Converts the drawing objects in the map selection into one selection item per
            // element type, in the order the types first appear, skipping colour-coding legend
            // objects. Example: objects (type 3, id 7), (type 5, id 2), (type 3, id 9) give items
            // [3: {7, 9}, 5: {2}].
            SelectionSetItemCollection c = new SelectionSetItemCollection();

            // Looks up the item already made for an element type, so each type gets exactly one
            // item in the collection.
            Hashtable elementTypeIdToSelectionItem = new Hashtable();
            for (int i = 0; i < e.Selection.Count; i++)
            {
                IDrawingObject drawingObject = (IDrawingObject)e.Selection[i];
                if (!(drawingObject is IColorCodingLegendDrawingObject))
                {
                    if (!elementTypeIdToSelectionItem.ContainsKey(drawingObject.ElementTypeID))
                    {
                        SelectionSetItem ssi = new SelectionSetItem(drawingObject.ElementTypeID, new HmIDCollection());
                        elementTypeIdToSelectionItem[drawingObject.ElementTypeID] = ssi;
                        c.Add(ssi);
                    }
                    SelectionSetItem setItem = (SelectionSetItem)elementTypeIdToSelectionItem[drawingObject.ElementTypeID];
                    setItem.Ids.Add(drawingObject.ElementID);
                }
            }

            // The grouped selection goes out even when empty, which happens when nothing or only
            // legend objects are selected.
            DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(c);
        }

        protected void HandleTool_ZoomSelected(object sender, EventArgs e)
        {
            // Mirrors HandleTool_PanSelected, switching to the "ViewZoomRealtime" tool and
            // recording right-click realtime zoom.
            this.DrawingToolManager.CurrentTool = DrawingToolManager.ToolNamed("ViewZoomRealtime");
            DomainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RightClickZoomRealtime);
            OnToolSelected(DrawingToolManager.CurrentTool);
        }

        protected void HandleTool_CursorChanged(object sender, CursorChangedEventArgs e)
        {
            // Cursor changes from tools are passed to the tool manager, which is read from the
            // property at each call.
            DrawingToolManager.OnCursorChanged(sender, e);
        }

        protected void UpdateSymbology(DomainElementsChangedEventArgs e, IDomainElementManager manager)
        {
            // Symbology works against whatever feature manager is current when the change arrives.
            ElementSymbologyManagerCollection.UpdateSymbology(e, manager, FeatureManager);
        }

        protected void ClearFlowArrows(int scenarioId)
        {
            // A project that is not open is only traced and returned from, so no features are
            // touched.
            if (!CurrentProject.IsOpen)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ClearFlowArrows", "CurrentProject has not be opened!");
                return;
            }

            IDomainDataSet dds = CurrentProject.DomainDataSet;            
            // Considers the data set's element types; only polyline-shaped types are cleared
            // below.
            DomainElementTypeCollection targetTypes = dds.DomainDataSetType().DomainElementTypes(false);

            // Begins an update only when none is active, so a call nested inside an outer update
            // leaves the outer one to finish it.
            bool started = (!FeatureManager.IsUpdateFeaturesActive());

            if (started)
            {
                FeatureManager.BeginUpdateFeatures(CurrentProject);
            }

            try
            {
                foreach (IDomainElementType de in targetTypes)
                {
                    // Only polyline-shaped types can carry the direction values cleared here.
                    if (de.DomainElementShapeType() == DomainElementShapeType.Polyline)
                    {
                        int domainType = de.Id;
                        try
                        {
                            HmIDCollection domainIDs = dds.DomainElementManager(domainType).ElementIDs();
                            // Every element of the type is mapped to 0, and that whole map is sent
                            // to the feature manager in one call.
                            HmIDToObjectHashtable dir = new HmIDToObjectHashtable(domainIDs.Count);
                            for (int i = 0; i < domainIDs.Count; i++)
                            {
                                dir[domainIDs[i]] = 0;
                            }
                            FeatureManager.UpdateFeaturesLandaVioions(CurrentProject, scenarioId, domainType, dir);
                        }
                        catch (Exception e)
                        {
                            // The failing element type is traced before the exception propagates;
                            // the finally block still ends any update this method began.
                            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ClearFlowArrows", e, "domainType = " + domainType.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            throw e;
                        }
                    }
                }         
            }            
            finally
            {
                // The update is ended only when this method began it, and it ends even when an
                // element type fails.
                if (started)
                {
                    FeatureManager.EndUpdateFeatures(CurrentProject, true);
                }
            }
        }

        protected void InitializeLayerDrawingStyleAndAnnotation(IGraphicalProject project)
        {
            // Feature managers without support for several drawing styles leave styles and
            // annotation untouched.
            bool featureManagerHasSupportForDrawingStyleAndAnnotation = FeatureManager.HasSupportForVariousDrawingStyles;
            if (featureManagerHasSupportForDrawingStyleAndAnnotation)
            { 
                // No new layer created yet?  Then use user initial preference to configure 
                // drawing style and annotation.
                DrawingStyleEnum userDrawingStylePreference = (DrawingStyleEnum)project.ProjectManager.ApplicationModel.UserOptions.DrawingStyle;

                // An untitled project has its layers configured from the user's preference. A
                // titled project only has new layer definitions given the style of their element
                // type.
                if (project.IsUntitled)
                {
                    // The active symbology definition is the one whose layers and managers receive
                    // the chosen style.
                    int activeSymbologyId = project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
                    // A GIS preference gives the GIS symbol style and an ACAD preference the CAD
                    // style. Any other preference changes no style, though annotation visibility
                    // is still set below.
                    if (userDrawingStylePreference == DrawingStyleEnum.GIS)
                    {
                        // For brand new layers, we want the default mode to be Symbol.
                        // Fetch the global drawing style and annotation visibility from user preference.
                        ((IFeatureAnnotationManager)FeatureManager).SetDrawingStylesForAllLayers(project, activeSymbologyId, SymbolStyle.GIS);
                        // Layers in the feature manager and the symbology managers are both set,
                        // so the drawing and the symbology agree on the style.
                        project.ElementSymbologyManagerCollection.SetDrawingStyleForAllSymbologyManagers(SymbolStyle.GIS, project.ProjectManager.ApplicationModel.ApplicationEventChannel, activeSymbologyId);
                    }
                    else if (userDrawingStylePreference == DrawingStyleEnum.ACAD)
                    {
                        ((IFeatureAnnotationManager)FeatureManager).SetDrawingStylesForAllLayers(project, activeSymbologyId, SymbolStyle.CAD);
                        // The CAD style is applied to the same two targets as the GIS branch.
                        project.ElementSymbologyManagerCollection.SetDrawingStyleForAllSymbologyManagers(SymbolStyle.CAD, project.ProjectManager.ApplicationModel.ApplicationEventChannel, activeSymbologyId);
                    }

                    // Set each of the element symbology to show or hide auto-generated annotations.
                    ElementSymbologyAnnotationDefinitionManager annotationsManager = project.ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;
                    // Each annotation definition is shown only when the preference is ACAD and
                    // hidden for any other preference.
                    for (int idx = 0; idx < annotationsManager.Count; idx++)
                    {
                        ElementSymbologyAnnotationDefinition symbologyProperty = (ElementSymbologyAnnotationDefinition)annotationsManager.ElementAt(idx);
                        ((IFeatureAnnotationManager)FeatureManager).ShowAnnotation(project, project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID, symbologyProperty.AnnotationID, symbologyProperty.ElementTypeID, userDrawingStylePreference == DrawingStyleEnum.ACAD);
                    }
                }
                else
                {
                    // Without a drawing there are no new layer definitions to style.
                    if (project.Drawing != null)
                    {
                        this.InitializeSymbolStyleForNewLayerDefinition(project);
                    }
                }
            }
        }

        #region Domain Synchronization

        protected virtual void ScenarioEventChannel_BeforeScenarioChanged(object sender, BeforeScenarioChangedEventArgs e)
        {
            // Only the outermost change starts the batch transaction; nested changes just raise
            // the count.
            int scenarioChangedRefCount = IncrementScenarioChangedRefCount();

            if (scenarioChangedRefCount == 1)
            {
                if (BatchFeatureManager != null)
                {
                    BatchFeatureManager.BeginTransaction(BatchFeatureTransactionType.ActiveTopology);
                }
            }
        }

        protected virtual void ScenarioEventChannel_AfterScenarioChanged(object sender, AfterScenarioChangedEventArgs e)
        {
            // The transaction ends only when the outermost change finishes, against whichever
            // project is current then.
            int scenarioChangedRefCount = DecrementScenarioChangedRefCount();

            if (scenarioChangedRefCount == 0)
            {
                if (BatchFeatureManager != null)
                {
                    BatchFeatureManager.EndTransaction(CurrentProject);
                }
            }
        }

        protected void UpdateNonTimeVariantResultsSymbology()
        {
            // Redraws the result symbology that does not vary with time, using the current feature
            // manager and model.
            ElementSymbologyManagerCollection.UpdateNonTimeVariantResultsSymbology(FeatureManager, DomainApplicationModel);
        }

        protected void UpdateTimeVariantSymbology()
        {
            ElementSymbologyManagerCollection.UpdateTimeVariantSymbology(FeatureManager, DomainApplicationModel);
        }

        /// <summary>
        /// Called when a scenario's calculation has ended: the result symbology is drawn again
        /// from the new results. 202's storm sewer layout controller adds the design-run fields.
        /// </summary>
        protected virtual void HandleComputed(int scenarioId, TimeStepIdentifier timeStepIdentifier)
        {
            // Results that do not vary with time are redrawn first, then those that do.
            UpdateNonTimeVariantResultsSymbology();
            UpdateTimeVariantSymbology();
        }

        protected virtual void UpdateFlowArrows(int scenarioId, int timeStep)
        {
            // The direction field is looked up for the numerical engine that the scenario has
            // active.
            IScenario scenario = (IScenario)CurrentProject.DomainDataSet.ScenarioManager.Element(scenarioId);
            
            IResultTimeVariantField trf =
                CurrentProject.DomainDataSet.FieldManager.ResultField("LandaVioion", scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord") as IResultTimeVariantField;
            // When the scenario has no results, the arrows are cleared instead of left showing old
            // directions.
            if (trf.HasResults(scenarioId))
            {
                HmIDCollection linkTypes = GetLinkTypesThatSupportFlowArrows();
                // Without link types that support flow arrows, the feature manager is not called
                // at all.
                if (linkTypes.Count > 0)
                {
                    // One lookup returns directions for all the link types at this time step, and
                    // that same dictionary is handed to the feature manager for each type.
                    IDictionary directions =
                        trf.GetValues(linkTypes, scenarioId, timeStep);

                    if (directions != null)
                    {
                        for (int linkTypeCounter = 0; linkTypeCounter < linkTypes.Count; linkTypeCounter++)
                        {
                            FeatureManager.UpdateFeaturesLandaVioions(CurrentProject, scenarioId, linkTypes[linkTypeCounter], directions);
                        }

                        // Visibility is applied once, after every link type has its directions.
                        UpdateFlowArrowVisibility(CurrentProject);
                    }
                }
            }
            else
            {
                // Each polyline element gets a direction of 0 through ClearFlowArrows.
                ClearFlowArrows(scenarioId);
            }
        }

        protected virtual bool WasGeometryChanged(DomainElementsChangedEventArgs e, IDomainElementManager manager)
        {
            bool wasGeometryChanged = false;
            // Geometry counts as changed only when the change lists the ID of the HMIGeometry
            // field among its attribute IDs.
            IField hmiGeometryField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            if (e.AttributeIds.Contains(hmiGeometryField.Id))
            {
                wasGeometryChanged = true;
            }

            return wasGeometryChanged;
        }
               
        protected virtual bool AlternativeChanged(int newScenarioID, int previousScenarioID, AlternativeType altType)
        {
            // A previous ID of 0 or below means there is no earlier scenario, so the alternative
            // counts as changed. Example: previous 0 and new 4 give true; previous 3 and new 4
            // sharing alternative 11 give false.
            bool alternativeChanged = true; 
            if (previousScenarioID > 0)
            {
                IScenario pScenario = (IScenario)CurrentProject.ScenarioManager.Element(previousScenarioID);

             
                IScenario scenario = (IScenario)CurrentProject.ScenarioManager.Element(newScenarioID);

                if (pScenario.AlternativeID((int)altType) == scenario.AlternativeID((int)altType))
                {
                    alternativeChanged = false;
                }
            }

            return alternativeChanged;
        }

        protected virtual HmIDCollection GetElementTypesThatSupportActiveTopoogy()
        {              
            HmIDCollection relevantDomainElementTypes = ((DomainApplicationModel)DomainApplicationModel).DomainElementTypeIds;
            // A copy is returned, so callers can change the collection without touching the
            // model's own.
            return (HmIDCollection)relevantDomainElementTypes.Clone();
        }        
        #endregion

        void UpdateFlowArrowVisibility(IMappingProject project)
        {
            // Follows the same begin and end rule as ClearFlowArrows, so it can run inside or
            // outside an outer update.
            bool started = (!FeatureManager.IsUpdateFeaturesActive());

            if (started)
            {
                FeatureManager.BeginUpdateFeatures(project);
            }

            try
            {
                int[] definitions;
                // Visibility is set for every symbology definition the feature manager reports in
                // use, and for each link element type, using that type's ShowFlowArrows setting.
                FeatureManager.GetSymbologyDefinitionsInUse(project, out definitions);
                foreach (ElementSymbologyLinkElementType symbologyProperty in ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Elements())
                {
                    for (int defCounter = 0; defCounter < definitions.Length; defCounter++)
                    {
                        FeatureManager.ShowFeaturesLandaVioions(project, definitions[defCounter], symbologyProperty.ElementTypeID, symbologyProperty.ShowFlowArrows);
                    }
                }
            }
            finally
            {
                if (started)
                {
                    FeatureManager.EndUpdateFeatures(project, true);
                }
            }
        }


        private void DisposeEvents()
        {
            // Removing a new delegate instance works because delegates with the same target and
            // method are equal, so each handler is matched to the one added in InitializeEvents.
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleDomainElementEventChannel_ElementsChanged);
            DomainApplicationModel.ScenarioEventChannel.BeforeScenarioChanged -= new BeforeScenarioChangedEventHandler(ScenarioEventChannel_BeforeScenarioChanged);
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged -= new AfterScenarioChangedEventHandler(ScenarioEventChannel_AfterScenarioChanged);
            DomainApplicationModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleSupportElementEventChannel_ElementsChanged);
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleModelingElementEventChannel_ElementsChanged);
        }

        private void InitializeEvents()
        {
            // Six subscriptions are made here, and DisposeEvents removes the same six.
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleDomainElementEventChannel_ElementsChanged);
            DomainApplicationModel.ScenarioEventChannel.BeforeScenarioChanged += new BeforeScenarioChangedEventHandler(ScenarioEventChannel_BeforeScenarioChanged);
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged += new AfterScenarioChangedEventHandler(ScenarioEventChannel_AfterScenarioChanged);
            DomainApplicationModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleSupportElementEventChannel_ElementsChanged);
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleModelingElementEventChannel_ElementsChanged);
        }

        private void InitializeDomainManager()
        {
            // Called from the constructor, so the subclass factory runs before the subclass
            // constructor body.
            m_domainManager = NewDomainManager();
        }
         
        private void InitializeDrawingToolManager()
        {
            this.DrawingToolManager = new DrawingToolManager(NewDrawingTools());
            // The tool set from the subclass must contain a tool named "PaletteSelect", which
            // becomes the starting tool.
            this.DrawingToolManager.CurrentTool = DrawingToolManager.ToolNamed("PaletteSelect");
        }

        private void UpdateLabelGeneratorManagerAfterImport(IGraphicalProject aproject, IProgressIndicator aprogressindicator)
        {
        }

        private int IncrementScenarioChangedRefCount()
        {
            return ++m_scenarioChangedRefCount;
        }

        private int DecrementScenarioChangedRefCount()
        {
            // The count never drops below 0, so an unmatched AfterScenarioChanged returns 0 and
            // leaves the count unchanged.
            if (m_scenarioChangedRefCount > 0)
            {
                return --m_scenarioChangedRefCount;
            }

            return 0;
        }
                
        private void InitializeExistingAnnotatedElementsCache(IGraphicalProject graphicalProject)
        {
            if(graphicalProject == null)
            {
                return;
            }

            ElementListManagerElementCollection symbolPropertyCollection = graphicalProject.ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.Elements();
            for (int i = 0; i < symbolPropertyCollection.Count; i++)
            {
                ElementSymbologyAnnotationDefinition symbolProperty = symbolPropertyCollection[i] as ElementSymbologyAnnotationDefinition;
                if (symbolProperty != null)
                {
                    // empty the existing annotated element cache
                    symbolProperty.ExistingAnnotatedElementIDs.Clear();
                   
                    // Element ID that are being annotated is determined by two bases,
                    // either from HasAllElementsSelected or from query.
                    if (symbolProperty.HasAllElementsSelected)
                    {
                        // fetch all drawable elements in addition to currently selected elements.
                        IDomainElementManager domainElementManager = graphicalProject.DomainDataSet.DomainElementManager(symbolProperty.ElementTypeID);

                        HmIDCollection domainElementIDs = domainElementManager.ElementIDs();
                        symbolProperty.ExistingAnnotatedElementIDs.AddRange(domainElementIDs);
                   }
                   else if ((symbolProperty.SelectionSet >= 0) && (symbolProperty.SelectedElementIDs != null))
                   {
                       symbolProperty.ExistingAnnotatedElementIDs.AddRange(symbolProperty.SelectedElementIDs);
                   }
                }
            }
        }

        #region Drawing Symbol Style Utilities
        private void InitializeSymbolStyleForNewLayerDefinition(IGraphicalProject project)
        {
            // Only layer definitions the drawing reports as new are given a style; existing layers
            // keep theirs.
            ILayerDefinition[] layerDefinitionArray = project.Drawing.GetNewLayerDefinitions();
            if (layerDefinitionArray == null || layerDefinitionArray.Length == 0)
            {
                return;
            }

            Dictionary<int, SymbolStyle> mapTypeToSymbolStyle = GetElementTypeToSymbolStyleMapForSymbology(project);
            for (int i = 0; i < layerDefinitionArray.Length; i++)
            {
                // Layers whose element type has no symbology entry keep their current style.
                if (mapTypeToSymbolStyle.ContainsKey(layerDefinitionArray[i].ElementTypeID))
                {
                    layerDefinitionArray[i].SymbolStyle = mapTypeToSymbolStyle[layerDefinitionArray[i].ElementTypeID];
                }
            }
        }
        #endregion

        private Dictionary<int, SymbolStyle> GetElementTypeToSymbolStyleMapForSymbology(IGraphicalProject project)
        {
            // Node, then link, then polygon entries are written. A type ID listed in more than one
            // manager ends with the style of the last one written.
            Dictionary<int, SymbolStyle> mapElementTypeToSymbolStyle = new Dictionary<int, SymbolStyle>();
            ElementSymbologyManagerCollection elementSymbologyManagerCollection = project.ElementSymbologyManagerCollection;
            foreach (ElementSymbologyElementType elementType in elementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager.Elements())
            {
                mapElementTypeToSymbolStyle[elementType.ElementTypeID] = elementType.DisplayStyle;
            }

            foreach (ElementSymbologyElementType elementType in elementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager.Elements())
            {
                mapElementTypeToSymbolStyle[elementType.ElementTypeID] = elementType.DisplayStyle;
            }

            foreach (ElementSymbologyElementType elementType in elementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager.Elements())
            {
                mapElementTypeToSymbolStyle[elementType.ElementTypeID] = elementType.DisplayStyle;
            }

            return mapElementTypeToSymbolStyle;
        }

        #endregion //Private Methods
    }
}
