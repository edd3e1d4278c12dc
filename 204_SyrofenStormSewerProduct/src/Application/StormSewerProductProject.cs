/*
 * Defines the project object for the storm-sewer product. It builds the project's files: the base
 * creates the settings, database and drawing files through the factory overrides, and the
 * constructor adds one more file that stores profile canvases. It tracks the dirty state and
 * lazily creates the managers that the settings file and the UI share. It supplies the default
 * label generators and numeric formatters. Its open, save and close hooks run around the base
 * class's steps: they record the opened extension, rename files, warn about product mismatches,
 * swap an unsupported sub-engine, stamp the saving product and save the load-builder form model.
 * It also turns dynamic-engine lost-flow results into overflow points and volumes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Application;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.StormSewer.Support.Tools;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Framework.Adapting;
using Syrofen.Ixsalio.ModelingObjects;
using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.EditorModel.Components.Network;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.StormSewerProduct.Support.Application.Scenarios;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormDerivedEngine.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataObjects;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Calculations.StormSewer;
using Syrofen.Water.Forms.Application;

namespace Syrofen.StormSewerProduct.Application
{
    public class StormSewerProductProject : WaterProjectBase, IStormSewerProject
    {
        #region Private Fields

        /// <summary>
        /// Holds the opened project's extension with its dots removed. PreOpen sets it and
        /// IsSettingsFileExtensionChanging reads it. It stays empty until a project is opened.
        /// </summary>
        private string m_originalLeadFileExtension = String.Empty;
        private InterpolationToolElement                m_interpolationTool;
        /// <summary>
        /// Raw dirty flag. IsDirty reports it only while the project is open, so a stale true on a
        /// closed project is never seen.
        /// </summary>
        private Boolean                                 m_boolDirty;
        private DomainEditorModelFieldsSupported        m_DomainEditorModelFieldsSupported;
        private ProfileSettingsElementManager           m_profileSettingsElementManager;
        /// <summary>
        /// Cache for DefaultElementSymbologyRootElements, built on first read and never cleared
        /// here.
        /// </summary>
        private IList                                   m_listElementSymbologyRootNodes;
        /// <summary>
        /// Cache for DefaultElementLabelGenerators, built on first read and never cleared here.
        /// </summary>
        private IList                                   m_listDefaultElementLabelGenerators;
        private StatisticsElementManager                m_statisticsElementManager;
        private DTMSettingElementManager                m_dtmSettingElementManager;
        private SubnetworkElementManager                m_subnetworkElementManager;
        private BreaklinesManager                       m_BreaklinesManager;
        private MeshRoughnessSubAreaManager             m_MeshRoughnessSubAreaManager;
        /// <summary>
        /// PreSave creates this and saves it. PostSave saves it again, disposes it and nulls it.
        /// Dispose releases it if a save left it alive.
        /// </summary>
        LoadBuilderSewerParentFormModel                 m_parentFormModelLoadBuilder;
        /// <summary>
        /// Each of the four flex table managers is built on first read of its property, over the
        /// matching storage element's cache in the lead settings file.
        /// </summary>
        private FlexTableManager                        m_ftmDOT;
        private FlexTableManager                        m_ftmHec22;
        private FlexTableManager                        m_ftmHec22ThirdEdition;
        private FlexTableManager                        m_ftmAASHTO;
        private BranchLabelingSetting                  m_branchLabelingSetting  ;
        private MeshGenerationOptions m_meshGenerationOptions;
        private TwoDResultAnimation m_twoDResultAnimation;
        /// <summary>
        /// Threshold in cubic metres for the overflow scan. Lost flow is read in m³/s and
        /// integrated over seconds, so a node whose total lost volume is 0.0001 m³ or less is left
        /// out.
        /// </summary>
        private double SMALLVOLUME = 0.0001;

        #endregion

        /// <summary>
        /// The base project runs in database mode. The extra profile-canvas file is a file-mode
        /// file with its own properties and the same notification manager. Its index in
        /// ProjectFiles is kept so that CanvasStorageFile can find it later.
        /// </summary>
        public StormSewerProductProject( UnitSystem aunitsystemDefault, ProjectManagerBase aprojectmanager ) :
            base( ProjectMode.Database, aunitsystemDefault, aprojectmanager)
        {
            var projectFileProperties = new ProjectFileProperties( ProjectMode.File, aunitsystemDefault, NewPrototypeTempFileMover() );
            projectFileProperties.UserNotificationManager = UserNotificationManager;
            // The concatenation gives ".profiles.dwh", which keeps the canvas file apart from the
            // drawing file's plain ".dwh".
            projectFileProperties.Extension = ("." + "profiles" + ".dwh");
            // The three lambdas let the canvas file read the presentation manager and the data set
            // when it uses them, not when it is built, because the data set is only ready once the
            // project is open.
            var projectFile = new CanvasProfileStorageFile( projectFileProperties, () => { return this.NumericPresentationManager; }
                                            , () => { return this.DomainDataSet; }
                                            , () => { return new ProfileCanvasContainer(); } );
            // Add returns the position of the new file, and CanvasStorageFileIndex stores it for
            // later lookups.
            CanvasStorageFileIndex = ProjectFiles.Add( projectFile );

        }

        /// <summary>
        /// Compares the current LeadFileExtension with the value stored at PreOpen, ignoring case.
        /// The stored value has its dots removed, so opening "model.ABC" stores "ABC", and that
        /// matches "abc" but not ".abc".
        /// </summary>
        public bool IsSettingsFileExtensionChanging()
        {
            return !LeadFileExtension.Equals(OriginalLeadFileExtension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Created once, from the DomainManager of the controller passed on the first call. Later
        /// calls return the cached tool and ignore their argument. The cast throws if the
        /// controller is not a LayoutControllerBase.
        /// </summary>
        public InterpolationToolElement ElementProperyInferenceSettings(ILayoutController layoutController)
        {
            if(m_interpolationTool == null) 
                m_interpolationTool = new InterpolationToolElement(this,((LayoutControllerBase)layoutController).DomainManager);
            return m_interpolationTool;
        }

        /// <summary>
        /// Maps the scenario's EngineSummaryStatus result to a compute status:
        /// SummaryErrorsGenerated gives Error, SummaryWarningsGenerated gives Warning, and any
        /// other value gives Success.
        /// </summary>
        public ScenarioComputeStatus GetGVFSummaryStatus(Int32 scenarioId)
        {
            Object engineSummaryStatus;
            ScenarioComputeStatus selectedScenarioStatus;
            try
            {
                IResultField resultField = (IResultField)this.DomainDataSet.ScenarioManager.ResultField("EngineSummaryStatus");
                if (resultField.HasResults(scenarioId))
                {
                    engineSummaryStatus = resultField.GetValue(scenarioId);
                    // The stored result object is unboxed straight to the enum, so it must hold an
                    // EngineSummaryStatus value.
                    switch ((EngineSummaryStatus)engineSummaryStatus)
                    {
                        case EngineSummaryStatus.SummaryErrorsGenerated:
                            selectedScenarioStatus = ScenarioComputeStatus.Error;
                            break;
                        case EngineSummaryStatus.SummaryWarningsGenerated:
                            selectedScenarioStatus = ScenarioComputeStatus.Warning;
                            break;
                        default:
                            selectedScenarioStatus = ScenarioComputeStatus.Success;
                            break;
                    }
                    return selectedScenarioStatus;
                }
            }
            catch
            {
            }
            // Reached when the scenario has no results or when any step above throws, because the
            // empty catch swallows the exception. Both cases report Error.
            return ScenarioComputeStatus.Error;
        }

        /// <summary>
        /// The plain override is the loud form, so it also refreshes the scenario status.
        /// </summary>
        public override void MakeDirty()
        {
            this.MakeDirty(false);
        }

        /// <summary>
        /// Sets the flag and always raises the dirty-changed notice, even if the project was
        /// already dirty. Unless quiet is true, it also calls UpdateScenarioStatus(true), so
        /// callers pass quiet when a change must not touch scenario status.
        /// </summary>
        public void MakeDirty(bool quiet)
        {
            m_boolDirty = true;
            ProjectManagerBase.NotifyProjectDirtyChanged(this);
            if (!quiet)
            {
                this.UpdateScenarioStatus(true);
            }

        }

        /// <summary>
        /// The base project is disposed first. A load-builder form model left over from an
        /// unfinished save is then disposed and dropped.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (m_parentFormModelLoadBuilder != null)
                m_parentFormModelLoadBuilder.Dispose();
            m_parentFormModelLoadBuilder = null;
            
        }

        /// <summary>
        /// Remembers IsDirty before clearing the flag and notifies only if IsDirty changed. On a
        /// closed project IsDirty was already false, so clearing raises no notice.
        /// </summary>
        public override void MakeClean()
        {
            Boolean wasDirty = IsDirty;

            m_boolDirty = false;
            if (wasDirty != IsDirty)
                ProjectManagerBase.NotifyProjectDirtyChanged(this);
        }

        /// <summary>
        /// Passes the call straight to the base implementation.
        /// </summary>
        public override void SetScenarioStatus(int scenarioId, ScenarioComputeStatus status, bool wasModified)
        {
            base.SetScenarioStatus(scenarioId, status, wasModified);
        }

        #region Overrides

        /// <summary>
        /// Each call wraps the current DomainDataSet in a new input object. Nothing is cached.
        /// </summary>
        public DomainNetworkElementInput NetworkInput()
        {
            return new IxsalioDomainNetworkElementInput(this.DomainDataSet);
        }

        /// <summary>
        /// Like NetworkInput, each call returns a new wrapper over the current data set.
        /// </summary>
        public SupportElementElementInput SupportInput()
        {
            return new IxsalioSupportNetworkElementInput(this.DomainDataSet);
        }

        /// <summary>
        /// Sets the data set type's active product filter to the one that ProductFilterLibrary
        /// picks for the running product and the given scenario. PostOpen calls it for titled
        /// projects, and subclasses may override it.
        /// </summary>
        public virtual void RefilterProduct(int scenarioID)
        {
            IDomainDataSet ds = DomainDataSet;
            ds.DomainDataSetType().ActiveProductFilter =
                ProductFilterLibrary.GetValidProductFilter(
                (HmiProductBeta)ProjectManager.ApplicationModel.Description.HmiProduct,
                ProductFilterFormat.CurrentProduct, ds, scenarioID);
        }

        #endregion
        /// <summary>
        /// Returns the nominal path of every entry in ProjectFiles in list order, including the
        /// profile-canvas file the constructor added. Each entry must implement IProjectFile or the
        /// cast throws.
        /// </summary>
        public List<String> GetProjectFilePaths()
        {
            List<string> projectStorageFilenames = new List<string>();
            for (int i = 0; i < ProjectFiles.Count; i++ )
            {
                projectStorageFilenames.Add(((IProjectFile)ProjectFiles[i]).NominalPath);
            }
            return projectStorageFilenames;
        }
        
        #region Properties
        /// <summary>
        /// Returns null while the project is closed. When open, it reads the tree state kept by the
        /// lead settings file.
        /// </summary>
        public TreeExpandedStateManager ScenarioChooserExpandStateManager
        {
            get
            {
                if(IsOpen)
                    return ((StormSewerProductSettingsFile)LeadProjectFile).ScenarioChooserExpandStateManager;
                return null;
            }
        }

        /// <summary>
        /// Same as the expand-state getter: null while closed, otherwise the lead settings file's
        /// check-state manager.
        /// </summary>
        public TreeExpandedStateManager ScenarioChooserCheckStateManager
        {
            get
            {
                if (IsOpen)
                    return ((StormSewerProductSettingsFile)LeadProjectFile).ScenarioChooserCheckStateManager;
                return null;
            }
        }

        /// <summary>
        /// Returns the profile-canvas file the constructor added, looked up by its stored index.
        /// </summary>
        public ICanvasManager CanvasStorageFile
        {
            //The cast to ICanvasManager (the interface IStormSewerProject names and
            //CanvasProfileStorageFile implements) is intential to alert the user
            //if a change required a different interface to be returned
            get { return (ICanvasManager)(this.ProjectFiles[CanvasStorageFileIndex]); }
        }

        /// <summary>
        /// Cached after the first read and never cleared in this class. A later change of settings
        /// file still returns the first manager found.
        /// </summary>
        public ProfileSettingsElementManager ProfileSettingsElementManager
        {
            get
            {
                if (m_profileSettingsElementManager == null)
                {
                    m_profileSettingsElementManager = ((StormSewerProductSettingsFile)SettingsProjectFile).ProfileSettingsStorageElement;                    
                }
                return m_profileSettingsElementManager;
            }
        }
        /// <summary>
        /// Not cached. Each read casts the settings file and returns its manager.
        /// </summary>
        public ICanvasProfileSettingsManager CanvasProfileSettingsManager
        {
            get
            {
                return ((StormSewerSettingsFile)SettingsProjectFile).CanvasProfileSettingsManager;
            }
        }

        
        
        #region IDomainProject

        

        /// <summary>
        /// Every read re-attaches the underdrain coefficient formatter to Ixsalio data sets, so
        /// the field manager always formats with the current presentation manager.
        /// </summary>
        public override IDomainDataSet DomainDataSet
        {
            get
            {
                IDomainDataSet storageDataSet = DatabaseProjectFile.DomainDataSet;
                // Only Ixsalio data sets get the formatter from the presentation manager's
                // "underdraincoefficientformatter" entry. Any other data set is returned
                // unchanged.
                if (storageDataSet is IxsalioDomainDataSet)
                {
                    ((IxsalioFieldManager)storageDataSet.FieldManager).SetDrainCoefficientFormatter(this.NumericPresentationManager["underdraincoefficientformatter"]);
                }
                return storageDataSet;
            }
        }

        #endregion

        /// <summary>
        /// Created once from the project manager on first read.
        /// </summary>
        public DomainEditorModelFieldsSupported DomainEditorModelFieldsSupported
        {
            get
            {
                if( m_DomainEditorModelFieldsSupported == null )
                    m_DomainEditorModelFieldsSupported = new DomainEditorModelFieldsSupported( ProjectManager );

                return m_DomainEditorModelFieldsSupported;
            }
        }

        #region Studies IProject

        /// <summary>
        /// The open check makes a closed project always report clean, whatever m_boolDirty holds.
        /// </summary>
        public override Boolean IsDirty
        {
            get { return IsOpen && m_boolDirty; }
        }
       
        #endregion

        /// <summary>
        /// Statistics, terrain-model, branch-labeling, mesh-option, breakline and roughness
        /// managers are created on first read. NewSettingsProjectFile reads them, so building the
        /// settings file creates them and hands these same instances to it.
        /// </summary>
        public StatisticsElementManager StatisticsElementManager
        {
            get
            {
                if (null == m_statisticsElementManager)
                {
                    m_statisticsElementManager = new StatisticsElementManager();
                }
                return m_statisticsElementManager;
            }
        }

        public DTMSettingElementManager DTMSettingElementManager
        {
            get
            {
                if (null == m_dtmSettingElementManager)
                {
                    m_dtmSettingElementManager = new DTMSettingElementManager(ProjectManager.ApplicationModel);
                }
                return m_dtmSettingElementManager;
            }
        }

        /// <summary>
        /// Unlike the other managers, this one has a setter. Assigning null makes the next read
        /// build a new manager.
        /// </summary>
        public SubnetworkElementManager SubnetworkElementManager
        {
            get
            {
                if (null == m_subnetworkElementManager)
                {
                    m_subnetworkElementManager = new SubnetworkElementManager(ProjectManager.ApplicationModel);
                }
                return m_subnetworkElementManager;
            }
            set { m_subnetworkElementManager = value; }

        }

        /// <summary>
        /// Created on first read and passed to the settings file by NewSettingsProjectFile.
        /// </summary>
        public BranchLabelingSetting BranchLabelingSetting
        {
            get
            {
                if (null == m_branchLabelingSetting)
                {
                    m_branchLabelingSetting = new BranchLabelingSetting();
                }
                return m_branchLabelingSetting;
            }
        }

        /// <summary>
        /// Created on first read from the application model and shared with the settings file.
        /// </summary>
        public MeshGenerationOptions MeshGenerationOptions
        {
            get
            {
                if (null == m_meshGenerationOptions)
                {
                    m_meshGenerationOptions = new MeshGenerationOptions(ProjectManager.ApplicationModel);
                }
                return m_meshGenerationOptions;
            }
        }

        /// <summary>
        /// Created on first read from the application model and shared with the settings file.
        /// </summary>
        public BreaklinesManager BreaklinesManager
        {
            get
            {
                if (null == m_BreaklinesManager)
                {
                    m_BreaklinesManager = new BreaklinesManager(ProjectManager.ApplicationModel);
                }
                return m_BreaklinesManager;
            }
        }

        /// <summary>
        /// Created on first read from the application model and shared with the settings file.
        /// </summary>
        public MeshRoughnessSubAreaManager MeshRoughnessSubAreaManager
        {
            get
            {
                if (null == m_MeshRoughnessSubAreaManager)
                {
                    m_MeshRoughnessSubAreaManager = new MeshRoughnessSubAreaManager(ProjectManager.ApplicationModel);
                }
                return m_MeshRoughnessSubAreaManager;
            }
        }

        #region FlexTable

        /// <summary>
        /// On first read it builds the DOT manager over the lead settings file's cached DOT storage
        /// and calls Add once. The lead file must be a StormSewerProductSettingsFile or the cast
        /// throws.
        /// </summary>
        public FlexTableManager DOTFlexTableManager
        {
            get
            {
                if (null == m_ftmDOT)
                {
                    m_ftmDOT = new ConduitDOTFlexTableManager(DomainDataSet, ((StormSewerProductSettingsFile)LeadProjectFile).DOTFlexTableStorageElement.FlexTableManagerCache);
                    int iColumnIndex = m_ftmDOT.Add();
                }
                return m_ftmDOT;
            }
        }

        /// <summary>
        /// On first read it builds the HEC-22 manager over its storage cache and calls Add twice,
        /// so a new manager starts with two added entries. The DOT manager gets one.
        /// </summary>
        public FlexTableManager Hec22FlexTableManager
        {
            get
            {
                if (null == m_ftmHec22)
                {
                    m_ftmHec22 = new HeadlossHec22FlexTableManager(DomainDataSet, ((StormSewerProductSettingsFile)LeadProjectFile).Hec22FlexTableStorageElement.FlexTableManagerCache);
                    int index = m_ftmHec22.Add();
                    index = m_ftmHec22.Add();
                }
                return m_ftmHec22;
            }
        }

        /// <summary>
        /// Same pattern as the HEC-22 manager: built over its own storage cache, with Add called
        /// twice on creation.
        /// </summary>
        public FlexTableManager Hec22ThirdEditionFlexTableManager
        {
            get
            {
                if (null == m_ftmHec22ThirdEdition)
                {
                    m_ftmHec22ThirdEdition = new HeadlossHec22ThirdEditionFlexTableManager(DomainDataSet, ((StormSewerProductSettingsFile)LeadProjectFile).Hec22ThirdEditionFlexTableStorageElement.FlexTableManagerCache);
                    int index = m_ftmHec22ThirdEdition.Add();
                    index = m_ftmHec22ThirdEdition.Add();
                }
                return m_ftmHec22ThirdEdition;
            }
        }

        /// <summary>
        /// Same pattern as the HEC-22 managers: built over the AASHTO storage cache, with Add
        /// called twice on creation.
        /// </summary>
        public FlexTableManager AASHTOFlexTableManager
        {
            get
            {
                if (null == m_ftmAASHTO)
                {
                    m_ftmAASHTO = new HeadlossAASHTOFlexTableManager(DomainDataSet, ((StormSewerProductSettingsFile)LeadProjectFile).AASHTOFlexTableStorageElement.FlexTableManagerCache);
                    int index = m_ftmAASHTO.Add();
                    index = m_ftmAASHTO.Add();
                }
                return m_ftmAASHTO;
            }
        }
        #endregion

        /// <summary>
        /// Created on first read. The application model must implement IDomainApplicationModel or
        /// the cast throws.
        /// </summary>
        public TwoDResultAnimation TwoDResultAnimation
        {
            get
            {
                if (null == m_twoDResultAnimation)
                {
                    m_twoDResultAnimation = new TwoDResultAnimation((IDomainApplicationModel)ProjectManager.ApplicationModel);                    
                }
                return m_twoDResultAnimation;
            }
        }

        /// <summary>
        /// Fills two parallel lists for the active scenario, locations in metres and volumes in
        /// cubic metres, with one entry per node that overflowed. Both lists come back empty unless
        /// the active sub-engine is one of the two named dynamic engines and has results. A node is
        /// included only if it is active in the scenario's topology, is flagged as ever
        /// overflowing, has one lost-flow value per time step, and its integrated lost volume
        /// exceeds SMALLVOLUME.
        /// </summary>
        public void GetOverflowLocationsAndOverflowVolumesInMetersAndCubicMeters(out IList<GeometryPoint> overflowLocations, out IList<double> overflowVolumes)
        {
            overflowLocations = new List<GeometryPoint>();
            overflowVolumes = new List<double>();

            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            ICompositeNumericalEngine compEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
            INumericalEngine stEngine = compEngine.GetActiveNumericalEngine(scenarioID);
            // Any other active sub-engine leaves both lists empty, because the scan below needs
            // the time-variant lost-flow results.
            if (stEngine.NumericalEngineTypeName == "CivilStormDynamicEngine"
                                || stEngine.NumericalEngineTypeName == "SwmmEngine")
            {
                IResultTimeVariantField resultTimeVariantLostFlow = DomainDataSet.FieldManager.ResultField("LostFlowResults_ResultLostFlow", "IxsalioProductEngine", "LostFlowResults") as IResultTimeVariantField;
                ((IUnitizedField)resultTimeVariantLostFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

                IResultField resultFieldEverOverflowing = DomainDataSet.FieldManager.ResultField("BasicOverflowingResults_EverOverflowing", "IxsalioProductEngine", "BasicOverflowingResults") as IResultField;

                // Without stored results for the scenario nothing is scanned, and the empty lists
                // are returned.
                if (stEngine.ResultDataConnection.HasResults(scenarioID))
                {
                    double[] timeStepsSec = stEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID);

                    HmIDCollection manholeIDs = DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs();
                    HmIDCollection catchBasinIDs = DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ElementIDs();
                    HmIDCollection wetWellIDs = DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).ElementIDs();
                    
                    // ids starts from the manhole IDs and gains the catch-basin and wet-well IDs,
                    // so the loop covers all three node types in that order.
                    HmIDCollection ids = manholeIDs;
                    ids.AddRange(catchBasinIDs);
                    ids.AddRange(wetWellIDs);

                    IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
                    // The scenario's geometry and active-topology alternatives decide which node
                    // positions and which on/off flags are read.
                    int hydraulicAlternativeID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
                    int arrangementAlternativeID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
                    IField fieldInvertAdjustedAlternative = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseNodeElementManager, hydraulicAlternativeID);
                    ((IUnitizedField)fieldInvertAdjustedAlternative).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

                    IField fieldOn = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.BaseNodeElementManager, arrangementAlternativeID);
                    // pull out of loop for quick on/off values
                    IDictionary scenarioFieldOn = fieldOn.GetValues();

                    for (int i = 0; i < ids.Count; i++)
                    {
                        int elementID = ids[i];

                        // The dictionary value is unboxed to bool, so every scanned ID needs an
                        // entry in the active-topology values.
                        bool active = (bool)scenarioFieldOn[elementID];
                        if (active && (bool)resultFieldEverOverflowing.GetValue(elementID))
                        {
                            double[] lostflowIn3PerSec = (double[])resultTimeVariantLostFlow.GetValuesOverTime(elementID, scenarioID);
                            // A lost-flow series whose length differs from the time-step count is
                            // skipped, because the integration pairs each value with one time.
                            if (timeStepsSec.Length == lostflowIn3PerSec.Length)
                            {
                                // Example: if the area works out to 0.00005 m³ the node is
                                // dropped. At 0.3 m³ its point and volume are appended at the same
                                // index of both lists.
                                double lostVolume = Syrofen.Support.Library.MathLibrary.ComputeAreaUnderCurve(timeStepsSec, lostflowIn3PerSec);

                                if (lostVolume > SMALLVOLUME)
                                {
                                    GeometryPoint locationAt = (GeometryPoint)fieldInvertAdjustedAlternative.GetValue(elementID);                                    
                                    overflowLocations.Add(locationAt);
                                    overflowVolumes.Add(lostVolume);
                                }
                            }
                        }
                    }
                }
            }

        }
        #endregion

        #region Overrides

        /// <summary>
        /// Records the opened path's extension before the settings file and the base run their own
        /// PreOpen. GetExtension returns only the last extension and Replace strips its dot, so
        /// "C:\p\model.ABC" stores "ABC".
        /// </summary>
        protected override void PreOpen(ProjectProperties app)
        {
            OriginalLeadFileExtension = Path.GetExtension(app.NominalProjectPath).Replace(".", "");

            ((StormSewerProductSettingsFile)LeadProjectFile).PreOpen(app);

            // The base PreOpen runs after the lead settings file has seen the open properties.
            base.PreOpen(app);
        }

        /// <summary>
        /// Runs after the files are loaded. Each step below needs the data set that base.PostOpen
        /// has finished preparing: it updates profile annotations after a schema change, renames
        /// every project file when the opened extension differs from this product's, refilters the
        /// product and warns when the project was last saved by another edition. Finally it
        /// replaces a solver that only the FenleLix edition supports.
        /// </summary>
        protected override void PostOpen(ProjectProperties app)
        {
            // The extension keeps its letter case here and is lowercased only when compared
            // against the lowercased settings extension further down. Because of this, a
            // difference in letter case alone never triggers a rename.
            string extension = Path.GetExtension(app.NominalProjectPath);
            ((StormSewerProductSettingsFile)LeadProjectFile).PostOpen(app);
            // The StormDerivedEngine is given a calculation-options retriever over the data set
            // before base.PostOpen runs. The cast throws if the engine registered under that name
            // is of another type.
            INumericalEngine stormDerivedEngine = DomainDataSet.NumericalEngine("StormDerivedEngine");
            ((StormDerivedNumericalEngine)stormDerivedEngine).SetCalculationOptionsRetriever(new SewerGEMSCalculationOptionsRetriever(DomainDataSet));
            base.PostOpen(app);

            // Stays null when there is no data set or manager, or when the data source does not
            // report schema updates. In those cases the profile annotations are left alone.
            IDataSourceSchemaUpdateResults schemaUpdateResults = null;

            if (DomainDataSet != null && DomainDataSet.DomainDataSetManager != null)
            {
                schemaUpdateResults = DomainDataSet.DomainDataSetManager.DataSource as IDataSourceSchemaUpdateResults;
            }

            if (schemaUpdateResults != null && schemaUpdateResults.HasFieldChanges)
            {
                ISelectionSetManager profileManager = DomainDataSet.ProfileManager;
                HmIDCollection profilesIDs = profileManager.ElementIDs();

                for (int p = 0; p < profilesIDs.Count; p++)
                {
                    int profileElementId = profilesIDs[p];
                    // Profiles without stored canvas settings return null and are skipped.
                    ICanvasProfileSettings profileSettings = ((StormSewerSettingsFile)SettingsProjectFile).CanvasProfileSettingsManager.CanvasProfileSettingsFor(profileElementId);

                    if (profileSettings != null)
                    {
                        profileSettings.CanvasAnnotationSettings.UpdatedPersistedFieldInformation(schemaUpdateResults);
                    }
                }
            }

            
            // Example: opening "m.ABC" when SettingsFileExtension is ".xyz" compares ".abc" with
            // ".xyz", so every project file is renamed.
            if (extension.ToLowerInvariant() != SettingsFileExtension.ToLowerInvariant())
            {
                for (int i = 0; i < ProjectFiles.Count; i++)
                {
                    // Replace swaps the opened extension text for the settings extension in each
                    // path. For example "C:\a\m.abc" becomes "C:\a\m.xyz". Replace is
                    // case-sensitive, so the text must appear exactly as opened.
                    string nominalPath = ((ProjectFileBase)ProjectFiles[i]).NominalPath.Replace(extension, SettingsFileExtension);
                    // Only file-mode files also get their transaction path moved. Other files keep
                    // theirs and change only the nominal path.
                    if (((ProjectFileBase)ProjectFiles[i]).Mode == ProjectMode.File)
                        ((ProjectFileBase)ProjectFiles[i]).TransactionPath = nominalPath;
                    ((ProjectFileBase)ProjectFiles[i]).NominalPath = nominalPath;
                }
                // Listeners are told once, after every path has been updated.
                ProjectManagerBase.NotifyProjectRenamed(this);
            }

            // refilter on open 
            if (!IsUntitled)
            {
                // Untitled projects keep their filter. Titled ones are refiltered for the active
                // scenario.
                RefilterProduct(DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            // The running product's enum name. It is compared with the names stored in the schema
            // and in LastProductSaved.
            string openMode = ((HmiProductBeta)ProjectManager.ApplicationModel.Description.HmiProduct).ToString();

            IField field = DomainDataSet.FieldManager.DomainDataSetField("LastProductSaved");
            // PreSave writes this field, so it names the product that last saved the project. It
            // may be empty.
            string projectProductName = (string)field.GetValue(DomainDataSet.Id);

            SchemaVersion version = ((DomainDataSetTypeBase)DomainDataSet.DomainDataSetType()).GetSchema();
            // When the schema carries SourceProductView, a differing source is excused if
            // LastProductSaved matches the running product. A matching source is overruled when
            // LastProductSaved names another product, and that product is then reported. Example:
            // source "A", running "B", last saved "B" gives no notice. Source "B", running "B",
            // last saved "A" reports "A".
            if (version.ExtendedProperties.Contains("SourceProductView"))
            {
                string sourceProduct = (string)version.ExtendedProperties["SourceProductView"];

                bool validationNecessary = (sourceProduct != openMode);
                if (validationNecessary)
                {
                    if (!String.IsNullOrEmpty(projectProductName) && (projectProductName == openMode))
                    {
                        validationNecessary = false;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(projectProductName) && (projectProductName != openMode))
                    {
                        validationNecessary = true;
                        sourceProduct = projectProductName;
                    }
                }

                // Untitled projects and an empty source never raise the notice.
                if (validationNecessary && !String.IsNullOrEmpty(sourceProduct) && !IsUntitled)
                {
                    CreateAndAddProductUserNotification(sourceProduct );
                }
            }
            else if (projectProductName != openMode)
            {
                // Without the schema property, a notice is raised only when both names are
                // non-empty and differ. This branch does not check IsUntitled.
                if (!String.IsNullOrEmpty(openMode) && !String.IsNullOrEmpty(projectProductName))
                {
                    CreateAndAddProductUserNotification(projectProductName);
               }
            }

            // Projects last saved by the FenleLix edition and opened in any other edition may
            // use its urban solver sub-engine. Every calculation option set to it is changed to
            // the HAM method, and the user is told once if any were changed.
            if (openMode != HmiProductBeta.FenleLix.ToString())
            {
                if (projectProductName == HmiProductBeta.FenleLix.ToString())
                {
                    // Test whether we have any calculation options that are the micro urban solver engine and switch them.
                    ICalculationOptionsManager com = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                    // Every calculation-options element of the product engine is checked, not only
                    // those used by scenarios.
                    HmIDCollection calcOptionsIDs = com.ElementIDs();

                    IEditField activeSubEngineField =  com.CalculationOptionsField("HmiActiveSubNumericalEngine") as IEditField;
                    bool switchedSubEngine = false;

                    foreach (int calcOptionsID in calcOptionsIDs)
                    {
                        // Reads the stored sub-engine as an int and compares it with the enum's
                        // integer value.
                        int activeSubEngine = (int)activeSubEngineField.GetValue(calcOptionsID);
                        if (activeSubEngine == (int)SewerCADCompatibilityServices.EngineSubEngineType.FenleLixUrbanSolver)
                        {
                            switchedSubEngine = true;
                            // Each match is rewritten in place. The flag makes the notice appear
                            // once, however many elements changed.
                            activeSubEngineField.SetValue(calcOptionsID, (int)SewerCADCompatibilityServices.EngineSubEngineType.HAMMethod);
                        }
                    }

                    if (switchedSubEngine)
                    {
                        CreateAndAddUrbanFloodSolverUserNotification();
                    }
                }
            }
        }

        /// <summary>
        /// Builds an information notice keyed "SourceProductDoesNotMatchCurrentProduct". Its two
        /// arguments are the localized text for the source name plus "Product" and the running
        /// application's short label. For source "FenleLix" the text key is "FenleLixProduct". The
        /// notice is queued and posted, and then an application-changed event tells the UI that a
        /// project notice was posted.
        /// </summary>
        private void CreateAndAddProductUserNotification(string sourceProduct)
        {
            IUserNotification message = new StandardUserNotification(-1,
                                            NotificationLevel.Information, "SourceProductDoesNotMatchCurrentProduct", "ProjectFileSource",
                                            -1, String.Empty, -1,
                                            new object[] { TextManager.Current[sourceProduct+ "Product"], ProjectManager.ApplicationModel.Description.LabelShort });
            UserNotificationManager.AddIntermediateMessage(message);
            UserNotificationManager.PostMessages();

            ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);

        }

        /// <summary>
        /// Builds an information notice keyed "UrbanFloodSolverNotSupported" with the application's
        /// short label as its only argument, unitless. The notice is posted, and the
        /// user-notifications docking window is asked to show.
        /// </summary>
        private void CreateAndAddUrbanFloodSolverUserNotification()
        {
            IUserNotification message = new StandardUserNotification(-1,
                                            NotificationLevel.Information, "UrbanFloodSolverNotSupported", "ProjectFileSource",
                                            -1, String.Empty, -1,
                                            new object[] { ProjectManager.ApplicationModel.Description.LabelShort }, new Unit[] { Unit.None }, new string[] { null });
            UserNotificationManager.AddIntermediateMessage(message);
            UserNotificationManager.PostMessages();

            ((IDomainApplicationModel)ProjectManager.ApplicationModel).ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(this, DockingManagerType.UserNotifications, -1);
        }

        /// <summary>
        /// A save-as writes a standalone project, so the embedded-model state and DGN names are
        /// cleared before the base save-as runs.
        /// </summary>
        protected override void PreSaveAs(ProjectProperties app)
        {
            if (IsEmbeddedModel)
            {
                IsEmbeddedModel = false;
                DGNFilename = null;
                DGNStreamName = null;
            }
            base.PreSaveAs(app);
        }

        /// <summary>
        /// Before the base save it creates the load-builder form model and saves it. It then stamps
        /// LastProductSaved with the running product's name, which PostOpen later compares against.
        /// PostSave saves the same model again and disposes it.
        /// </summary>
        protected override void PreSave(ProjectProperties app)
        {
            m_parentFormModelLoadBuilder = new LoadBuilderSewerParentFormModel(ProjectManager.ApplicationModel);
            m_parentFormModelLoadBuilder.Save();
            IEditField fieldLastProduct = this.DomainDataSet.FieldManager.DomainDataSetField("LastProductSaved") as IEditField;
            fieldLastProduct.SetValue(this.DomainDataSet.Id, ((HmiProductBeta)this.ProjectManager.ApplicationModel.Description.HmiProduct).ToString());
            
            base.PreSave(app);
        }

        /// <summary>
        /// For an embedded model, the DGN file is made writable again if it still exists. The
        /// embedded state is then cleared before the base close runs.
        /// </summary>
        protected override void PostClose()
        {
            if (IsEmbeddedModel)
            {
                if (System.IO.File.Exists(DGNFilename))
                {
                    FileLibrary.SetReadWriteSafely(DGNFilename);
                }
                IsEmbeddedModel = false;
                DGNFilename = null;
                DGNStreamName = null;
            }
            base.PostClose();
        }

        protected override void CheckLegalExtension(String astringPath)
        {
            String extension = Path.GetExtension(astringPath);
            // GetExtension keeps the dot, so keys of SupportedExtensions are looked up in dotted
            // form. A path with no extension looks up an empty string. On a miss it throws a
            // ProjectException whose message names the canonical settings extension.
            if (!(StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(extension)))
                throw new ProjectException(TextManager.Current["hfa.MultiFileDomainProjectCheckLegalExtensionProjectFilesMustEndIn",
                    StringLibrary.CanonicalExtension(this.SettingsFileExtension)]);
        }

        #region Project Files

        /// <summary>
        /// The lead file is the product's settings file (the project's own reads cast it so): it keeps
        /// the product's managers (statistics, terrain models, branch labeling, mesh and breaklines)
        /// beside the storm-sewer settings.
        /// </summary>
        protected override IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp)
        {
            // The settings file takes the dotted lead extension from the application description
            // and the application's storage write context.
            apfp.Extension = SettingsFileExtension;
            apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
            return new StormSewerProductSettingsFile(apfp, DefaultFormatters, DefaultElementLabelGenerators, FlexTableStorageElement,
                ElementSymbologyManagerCollection, DefaultElementSymbologyRootElements, GraphElementManager,
                StatisticsElementManager, DTMSettingElementManager, ProjectReportOptions, GetDomainDataSet,
                new Syrofen.Mapping.Support.ContourDefinitionManager(GetCurrentDomainDataSet),
                (DrawingStyleEnum)ProjectManager.ApplicationModel.UserOptions.DrawingStyle,
                UserNotificationManager, ProjectManager.ApplicationModel as Syrofen.Mapping.Support.IMappingApplicationModel, this,
                TotalizingFlowMeterElementManager, SystemHeadCurveElementManager, this, ReportDefinitionManager,
                BranchLabelingSetting, MeshGenerationOptions, BreaklinesManager, MeshRoughnessSubAreaManager);
        }

        /// <summary>
        /// The database file's extension is the application's current database extension with a dot
        /// added. The file also gets the running product's name and a delegate that reads the
        /// presentation manager when it is needed.
        /// </summary>
        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {

            string productString = ((HmiProductBeta)ProjectManager.ApplicationModel.Description.HmiProduct).ToString();
            string extensionString = DomainApplicationModel.GetCurrentDatabaseFileExtension();
            apfp.Extension = "." + extensionString;

            return new StormSewerProductDatabaseFile(apfp, ProjectProperties.DefaultAppFilesDir,
                productString,
                new NumericPresentationManagerDelegate(GetNPM));
        }

        /// <summary>
        /// Returns the presentation manager at the time of the call, which is why the database file
        /// receives it as a delegate.
        /// </summary>
        private NumericPresentationManager GetNPM()
        {
            return NumericPresentationManager;
        }

        /// <summary>
        /// Each call returns a new product-specific animation settings element for the given
        /// scenario.
        /// </summary>
        protected override ScenarioAnimationSettingsElement NewScenarioAnimationSettingsElement(int scenarioID)
        {
            return new StormSewerProductScenarioAnimationSettingsElement(scenarioID);
        }


        protected override IProjectFile NewDrawingProjectFile(ProjectFileProperties apfp)
        {
            // The drawing file uses plain ".dwh". The profile-canvas file added in the constructor
            // uses ".profiles.dwh".
            apfp.Extension = ".dwh";
            return new StormSewerProductDrawingFile( apfp, ProjectManager.ApplicationModel.UserOptions,
                ProjectManager.ApplicationModel.LicensedFeatureSet);


        }

        #endregion

        /// <summary>
        /// After the base save, the load-builder form model from PreSave is saved again, disposed
        /// and dropped. For an embedded model with both DGN names set, the action that writes the
        /// model back into the DGN is then executed.
        /// </summary>
        protected override void PostSave( ProjectProperties app )
        {
            base.PostSave( app );
            if( m_parentFormModelLoadBuilder != null )
            {
                m_parentFormModelLoadBuilder.Save();
                m_parentFormModelLoadBuilder.Dispose();
            }
            m_parentFormModelLoadBuilder = null;
            if (IsEmbeddedModel)
            {
                if (!String.IsNullOrEmpty(DGNFilename) && !String.IsNullOrEmpty(DGNStreamName))
                {
                    ProjectManager.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetSaveDGNEmbeddedModelAction(this).Execute();
                }
                
            }
        }

        #endregion

        #region DefaultElementLabelGenerators

        /// <summary>
        /// Built once on first read and cached. Each generator pairs an element type with its
        /// palette key and a prefix taken from TextManager at that moment. Later reads reuse those
        /// prefixes.
        /// </summary>
        protected override IList DefaultElementLabelGenerators
        {
            get
            {
                if (m_listDefaultElementLabelGenerators == null)
                {
                    m_listDefaultElementLabelGenerators = new ArrayList();

                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.ConduitElementManager, "PaletteConduit", TextManager.Current["PaletteConduitPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.ChannelElementManager, "PaletteChannel", TextManager.Current["PaletteChannelPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.GutterLinkElementManager, "PaletteGutter", TextManager.Current["PaletteGutterPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PressurePipeElementManager, "PalettePressurePipe", TextManager.Current["PalettePressurePipePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.LateralLinkElementManager, "PaletteLateralLink", TextManager.Current["PaletteLateralLinkPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.CatchBasinElementManager, "PaletteCatchBasin", TextManager.Current["PaletteCatchBasinPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.ManholeElementManager, "PaletteManhole", TextManager.Current["PaletteManholePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.JunctionChamberElementManager, "PaletteJunctionChamber", TextManager.Current["PaletteJunctionChamberPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.CrossSectionNodeElementManager, "PaletteCrossSectionNode", TextManager.Current["PaletteCrossSectionNodePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.OutfallElementManager, "PaletteOutfall", TextManager.Current["PaletteOutfallPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.CatchmentElementManager, "PaletteCatchment", TextManager.Current["PaletteCatchmentPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.LIDElementManager, "PaletteLID", TextManager.Current["PaletteLIDPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PondOutletStructureElementManager, "PalettePondOutletStructure", TextManager.Current["PalettePondOutletStructurePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PondElementManager, "PalettePond", TextManager.Current["PalettePondPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.Headwall, "PaletteHeadwall", TextManager.Current["PaletteHeadwallPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PumpElementManager, "PalettePump", TextManager.Current["PalettePumpPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.WetWellElementManager, "PaletteWetWell", TextManager.Current["PaletteWetWellPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PressureJunctionElementManager, "PalettePressureJunction", TextManager.Current["PalettePressureJunctionPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PumpStationElementManager, "PalettePumpStation", TextManager.Current["PalettePumpStationPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.VariableSpeedPumpBatteryElementManager, "PaletteVariableSpeedPumpBattery", TextManager.Current["PaletteVariableSpeedPumpBatteryPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.AirValveElementManager, "PaletteAirValve", TextManager.Current["PaletteAirValvePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.ScadaElementManager, "PaletteScadaElement", TextManager.Current["PaletteScadaElementPrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.TapNodeElementManager, "PaletteTapNode", TextManager.Current["PaletteTapNodePrefix"]));
                    m_listDefaultElementLabelGenerators.Add(new ElementLabelGenerator((int)DomainElementType.PropertyConnectionElementManager, "PalettePropertyConnection", TextManager.Current["PalettePropertyConnectionPrefix"]));

                }
                return m_listDefaultElementLabelGenerators;
            }
        }

        #endregion

        #region DefaultElementSymbologyRootElements

        /// <summary>
        /// Built once from the application's editor model factory, using the base class's symbology
        /// manager collection. Both casts must succeed.
        /// </summary>
        protected override IList DefaultElementSymbologyRootElements
        {
            get
            {
                if (m_listElementSymbologyRootNodes == null)
                {
                    m_listElementSymbologyRootNodes = new ArrayList();

                    m_listElementSymbologyRootNodes = ((SyrofenEditorModelFactory)((DomainApplicationModel)ProjectManager.ApplicationModel).EditorModelFactory).NewDefaultElementSymbologyRootElements(base.ElementSymbologyManagerCollection);
                }
                return m_listElementSymbologyRootNodes;
            }
        }

        #endregion

        #region Formatters

        /// <summary>
        /// Not cached: each read builds, adjusts and sorts a new list. Length and volume are set to
        /// one decimal place right after they are added, because formatters[Count - 1] refers to
        /// the entry just added.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get
            {
                ArrayList formatters = new ArrayList();
                formatters.Add(StandardFormatters.Angle());
                formatters.Add(StandardFormatters.Area());
                formatters.Add(StandardFormatters.Area_Large());
                formatters.Add(StandardFormatters.Area_Medium());
                formatters.Add(StandardFormatters.BackgroundLayer_Unit());
                formatters.Add(StandardFormatters.Coefficient());
				formatters.Add(StandardFormatters.Concentration());
                formatters.Add(StandardFormatters.Coordinate());
                formatters.Add(StandardFormatters.MapCoordinate());
                formatters.Add(StandardFormatters.CulvertCoefficient());
                formatters.Add(StandardFormatters.Depth());
                formatters.Add(StandardFormatters.Diameter());
                formatters.Add(StandardFormatters.Diameter_Large());
                formatters.Add(StandardFormatters.EfficiencyCoefficient());
                formatters.Add(StandardFormatters.Elevation());
                formatters.Add(StandardFormatters.EnergyFormatter());
                formatters.Add(StandardFormatters.Flow(Unit.CFS, Unit.LitersPerSecond));
                formatters.Add(StandardFormatters.Flow_Small(Unit.GPD, Unit.LitersPerDay));
                formatters.Add(StandardFormatters.Fraction());
                formatters.Add(StandardFormatters.HeadlossFormatter());
                formatters.Add(StandardFormatters.InfiltrationRate());
                formatters.Add(StandardFormatters.Intensity());
                formatters.Add(StandardFormatters.Length());
                ((NumericFormatter)(formatters[formatters.Count - 1])).DecimalDigits = 1;
                formatters.Add(StandardFormatters.Length_Short());
                formatters.Add(StandardFormatters.Number(Unit.UnitlessUnit, Unit.UnitlessUnit));
                formatters.Add(StandardFormatters.Percent());
                formatters.Add(StandardFormatters.PipeSlope());
                formatters.Add(StandardFormatters.Population());
                formatters.Add(StandardFormatters.Pressure());
                formatters.Add(StandardFormatters.RainfallIntensity());
                formatters.Add(StandardFormatters.ReactionRate());
                formatters.Add(StandardFormatters.Roughness_Absolute());
                formatters.Add(StandardFormatters.Roughness_HazenWilliams());
                formatters.Add(StandardFormatters.Roughness_Kutters());
                formatters.Add(StandardFormatters.Roughness_Mannings());
                formatters.Add(StandardFormatters.SideSlope());
                formatters.Add(StandardFormatters.SmallCoefficient());
                formatters.Add(StandardFormatters.Specific_Gravity());
                formatters.Add(StandardFormatters.Slope());
                formatters.Add(StandardFormatters.TankVolume());
                formatters.Add(StandardFormatters.Temperature());
                formatters.Add(StandardFormatters.Time_Extended());
                formatters.Add(StandardFormatters.Time_Flow());
                formatters.Add(StandardFormatters.Time_Long());
                formatters.Add(StandardFormatters.Time_Short());
                formatters.Add(StandardFormatters.Time_Very_Short());
                formatters.Add(StandardFormatters.Time_Synthetic());
                formatters.Add(StandardFormatters.Velocity());
                formatters.Add(StandardFormatters.Volume());
                ((NumericFormatter)(formatters[formatters.Count - 1])).DecimalDigits = 1;
                formatters.Add(StandardFormatters.WeirCoefficient());
                formatters.Add(StandardFormatters.WeirCoefficientSide());
                formatters.Add(StandardFormatters.Width());
                formatters.Add(StandardFormatters.MassRate());
                formatters.Add(StandardFormatters.Roughness_DarcyWeisbach());
                formatters.Add(StandardFormatters.Ratio());
                formatters.Add(StandardFormatters.MassPerArea());
                formatters.Add(StandardFormatters.Mass());
                formatters.Add(StandardFormatters.Depth_Large());
                formatters.Add(StandardFormatters.KinematicViscosity());
                formatters.Add(StandardFormatters.StationFormatter());
                formatters.Add(StandardFormatters.UnitLoad(Unit.GallonsPerDay, Unit.LitersPerDay));
                formatters.Add(StandardFormatters.PowerFormatter());
                formatters.Add(StandardFormatters.Inertia(Unit.PoundSquareFeet, Unit.KilogramSquareMeters));
                formatters.Add(StandardFormatters.RotationalFrequency());
                formatters.Add(StandardFormatters.LargeVolumeFormatter());
                formatters.Add(StandardFormatters.PressureHeadFormatter());
                formatters.Add(StandardFormatters.Stress());
                formatters.Add(StandardFormatters.RelativeFlowChangeFormatter());
                formatters.Add(StandardFormatters.Flow_Tolernce());
                formatters.Add(StandardFormatters.Flow_Depth());
                // Custom nominal formatters: each uses its enum value as id and the lowercased
                // enum name as its name, with a format letter, two digits and a pair of units.
                formatters.Add(new NumericFormatter((int)StandardNumericFormatters.VolumeNominal, StandardNumericFormatters.VolumeNominal.ToString().ToLowerInvariant(), Unit.GPDPerAcres, "f", 2, Unit.LitersPerHectaresPerDay, Unit.GPDPerAcres));
                formatters.Add(new NumericFormatter((int)StandardNumericFormatters.PopulationDensityNominal, StandardNumericFormatters.PopulationDensityNominal.ToString().ToLowerInvariant(), Unit.GPDPerCapita, "f", 2, Unit.LitersPerCapitaPerDay, Unit.GPDPerCapita));
                formatters.Add(new NumericFormatter((int)StandardNumericFormatters.FlowNominal, StandardNumericFormatters.FlowNominal.ToString().ToLowerInvariant(), Unit.GPDPerAcres, "n", 2, Unit.LitersPerHectaresPerDay, Unit.GPDPerAcres));
                formatters.Add(new NumericFormatter((int)StandardNumericFormatters.UnitLoadPerCapitaNominal, StandardNumericFormatters.UnitLoadPerCapitaNominal.ToString().ToLowerInvariant(), Unit.GPDPerCapita, "n", 2, Unit.LitersPerCapitaPerDay, Unit.GPDPerCapita));
                // Extended-period times are formatted in hours from the simulation base date, read
                // through GetSimulationBaseDateTime when formatting.
                formatters.Add(new DateTimeFormatter((int)StandardNumericFormatters.ExtendedPeriod, StandardNumericFormatters.ExtendedPeriod.ToString().ToLowerInvariant(), "f", 2, Unit.Hours, Unit.Hours, GetSimulationBaseDateTime));
                // The time of a time step, which the GVF-pressure summary's time column (146's TimeStepElementListManager) names.
                formatters.Add(new DateTimeFormatter((int)StandardNumericFormatters.DateTime, StandardNumericFormatters.DateTime.ToString().ToLowerInvariant(), "f", 2, Unit.Hours, Unit.Hours, GetSimulationBaseDateTime));
                formatters.Add(StandardFormatters.SnowMeltCoefficientFormatter());
                formatters.Add(StandardFormatters.None());
                formatters.Add(StandardFormatters.Time_Medium());
                formatters.Add(StandardFormatters.VolumePerLengthFormatter());
                formatters.Add(StandardFormatters.SCADAValueFormatter());
                formatters.Add(StandardFormatters.UnderdrainCoefficientFormatter());
                formatters.Add(StandardFormatters.CurrencyPerEnergyFormatter());
                formatters.Add(StandardFormatters.CurrencyPerPowerFormatter());
                formatters.Add(StandardFormatters.CurrencyFormatter());
                formatters.Add(StandardFormatters.EnergyPerUnitVolumeFormatter());
                formatters.Add(StandardFormatters.CostPerUnitVolumeFormatter());
                formatters.Add(StandardFormatters.MassRate_Large());
                // The storm-sewer formatters that the application layer (202) names (the pond maker's pass/fail and
                // tolerance columns, storm events and rainfall), those of a name the list above does not hold.
                HashSet<string> names = new HashSet<string>(formatters.Cast<NumericFormatter>().Select(f => f.Name));
                foreach (NumericFormatter formatter in StandardFormatters.StormSewerFormatters())
                {
                    // HashSet.Add returns false for a name already in the set. An entry from the
                    // list above therefore wins, and repeats within StormSewerFormatters are
                    // skipped too.
                    if (names.Add(formatter.Name))
                    {
                        formatters.Add(formatter);
                    }
                }
                // The comparer sets the final order, so the order of the Add calls above matters
                // only for the two DecimalDigits lines.
                formatters.Sort(new NumericFormatterComparer());
                return formatters;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// A dot plus the application description's lead extension. Settings file creation, the
        /// rename check in PostOpen and the CheckLegalExtension message all use it.
        /// </summary>
        protected override String SettingsFileExtension 
        {
            get { return ("." + ProjectManager.ApplicationModel.Description.LeadFileExtension); }
        }

        /// <summary>
        /// The composite engine name. The overflow scan uses the same name to look up its result
        /// fields and engine.
        /// </summary>
        protected override string NumericalEngineTypeName
        {
            get { return "IxsalioProductEngine";         }
        }

        /// <summary>
        /// These name the data set fields from which the base reads the simulation start time and
        /// date.
        /// </summary>
        protected override string SimulationStartTimeFieldName
        {
            get
            {
                return "AnalysisStartTime";
            }
        }

        protected override string SimulationStartDateFieldName
        {
            get
            {
                return "BaseDate";
            }
        }
      
        /// <summary>
        /// The result field that the base reads to tell whether a scenario's run completed.
        /// </summary>
        protected override string ComputeStatusResultFieldName
        {
            get
            {
                return "HmiScenarioResultRecord_RunCompleted";
            }
        }

        #endregion

        /// <summary>
        /// Backing accessor for the dotless extension that PreOpen records.
        /// </summary>
        private string OriginalLeadFileExtension
        {
            get { return m_originalLeadFileExtension; }
            set { m_originalLeadFileExtension = value; }
        }

        /// <summary>
        /// Position in ProjectFiles of the profile-canvas file, set once in the constructor.
        /// </summary>
        private int CanvasStorageFileIndex { get; set; }
    }
}
