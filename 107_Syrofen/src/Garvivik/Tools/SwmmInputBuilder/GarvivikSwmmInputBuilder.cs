/*
 * Translates the active storm sewer model into an in-memory SwmmInputFile and writes it to disk in
 * the Windows-1252 code page. BuildFile sets up shared singleton helpers and may run or validate
 * the catchment calculation. It then builds sections in a fixed order: options, catchments,
 * climate, outfalls, gutters, nodes, pumps, links, support elements, controls and composite
 * structure curves. Per-element work goes to adapters that receive this builder and call back into
 * it for labels, codes, created elements and notifications. Nodes must be exported before links,
 * because IsActiveLink relies on the inactive-node cache. The position lists become NodeTable and
 * LinkTable at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using static Syrofen.Calculations.HHSolver.Engine;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.SWMM;
using Syrofen.Calculations.SWMM.InputBuilder;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.Library;
using Syrofen.Calculations.SWMM5.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Hydraulics;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;




  namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Builds a SWMM 5 input file from the storm sewer model.
    /// </summary>
    public class GarvivikSwmmInputBuilder : ILIDOutputManager
    {
        #region Member Variables
        //BUILDER
        private bool m_IsCancelled;
        /// <summary>
        /// Every adapter is handed this same instance and appends its sections to it. BuildFile
        /// writes it to the target file only after all sections and position tables are built. Both
        /// constructors set its unit system and reporting flow unit before anything else uses it.
        /// </summary>
        private SwmmInputFile m_swmmInputFile = new SwmmInputFile();
        private string m_stringOutputFile = string.Empty;
        /// <summary>
        /// Holds the ids passed to ElementCreated. ExportLinks checks it through
        /// ElementHasBeenCreated and skips any conduit already in it, so a conduit written by
        /// another adapter is not written a second time. A HashSet ignores repeated adds, so
        /// calling ElementCreated twice for one id does no harm.
        /// </summary>
        private HashSet<int> _CreatedElements = new HashSet<int>();
        DynamicDomainDataSet m_DomainDataSet = null;

        //BUILDER
        IHydrologyHydraulicsRunner m_calculatorDrainageMaster;
        /// <summary>
        /// Keys are pond outlet structure ids. ExportNodes registers one when the structure adapter
        /// reports an outlet structure, and the value is that adapter's
        /// IOutletStructureTopologyData. ExportLinks later writes into that value the id and type
        /// of the conduit or channel whose GetPondOutletID matches the key. The same object is also
        /// held in UpstreamPondDownstreamLinkDataManager, so it carries the downstream link when
        /// the composite structure calculator runs. Hashtable.Add throws if one structure id is
        /// registered twice.
        /// </summary>
        Hashtable m_UpstreamDownstreamMap = new Hashtable();
        /// <summary>
        /// Holds the pond outlet structures that have an outlet structure, in export order.
        /// BuildFile passes them to the composite structure calculator. When that succeeds, it
        /// builds an EQT curve for each one and closes each element's EQT reader.
        /// </summary>
        ModelingElementCollection m_PondOutletStructures = new ModelingElementCollection();
        /// <summary>
        /// Holds the same topology data objects as the values of m_UpstreamDownstreamMap, in
        /// registration order. This list is the form the composite structure calculator takes.
        /// </summary>
        IList<IOutletStructureTopologyData> m_DataManager = new List<IOutletStructureTopologyData>();

        /// <summary>
        /// Holds storm event identifier strings that some part of the model uses. The value is
        /// always 0; only the presence of a key matters. It stays null until the first
        /// CheckIfStormEventUsed call, which fills it once for the lifetime of this builder.
        /// </summary>
        IDictionary m_stormEventUsedMap = null;

        //INCLUDED IN CONSTRUCTOR
        readonly SWMMStatusHelper _StatusHelper;
        IUserNotificationManager m_managerUserNotifications;
        IDictionary m_dictionaryNumericFormatterMap;

        //BUILDER
        Hashtable m_NodeTable = new Hashtable();
        Hashtable m_LinkTable = new Hashtable();
        /// <summary>
        /// Maps catchment id to subcatchment report position. BuildFile fills it only for active
        /// rational catchments that are reported.
        /// </summary>
        Hashtable m_CatchmentTable = new Hashtable();
        /// <summary>
        /// Maps conduit id to pump element id, for conduits that a pump adapter marked as a dummy.
        /// ExportLinks does not export these conduits. InitializeLinkPositions gives each one the
        /// report position of its pump.
        /// </summary>
        Hashtable m_DummyPumpConduits = new Hashtable();
        Hashtable m_IdToLabelMap = new Hashtable();
        Hashtable m_NodeIDCatchmentIDs = new Hashtable();
        /// <summary>
        /// In each of these position lists, an entry's index is its position within that kind of
        /// SWMM object and its value is the element id. An entry of -1 holds a position that maps
        /// to no element; in full-report mode InitializeLinkPositions and InitializeNodePositions
        /// still count it. This class only reads the lists after all sections are built. They are
        /// reachable through the public Conduits, Pumps, Manholes and similar properties.
        /// </summary>
        ArrayList m_Weirs = new ArrayList();
        ArrayList m_Orifices = new ArrayList();
        ArrayList m_Outlets = new ArrayList();
        ArrayList m_Conduits = new ArrayList();
        ArrayList m_Pumps = new ArrayList();
        ArrayList m_Manholes = new ArrayList();
        ArrayList m_Outfalls = new ArrayList();
        ArrayList m_StorageNodes = new ArrayList();
        ArrayList m_Dividers = new ArrayList();

        /// <summary>
        /// Maps link id to element code. BuildStandardNodes stores a pump's downstream link with
        /// the negated pump id and its incoming link with the plain pump id. GetNewAdapater stores
        /// a headwall pond outlet under its negated headwall id. Dictionary.Add throws on a
        /// repeated key, so each key can hold only one code. BuildFile passes this dictionary to
        /// SwmmMetaDataEncoder.Initialize at the start.
        /// </summary>
        Dictionary<int, int> _ElementCode = new Dictionary<int, int>();

        //BUILDER
        ArrayList m_PumpsAdded = new ArrayList();
        ArrayList m_TempIDToElementList = new ArrayList();

        /// <summary>
        /// Holds the notifications BuildFile returns. Several producers stop adding to it once it
        /// holds 1000 entries, and cancellation clears it.
        /// </summary>
        ArrayList m_userNotifications = new ArrayList();
        /// <summary>
        /// Holds controls collected from pump adapters in BuildStandardNodes. BuildFile gives them
        /// to the control set adapter, which then builds its sections even when the model has no
        /// control sets.
        /// </summary>
        ArrayList m_AdditionalControls = new ArrayList();

        //INCLUDED IN CONSTRUCTOR
        object m_objectOwnerWindow;

        bool m_boolHasCorrectOutfall = false;

        // BUILDER
        private Hashtable m_TempLinksTable = new Hashtable();
        /// <summary>
        /// Maps element id to report node position. InitializeNodePositions fills it and NodeTable
        /// exposes it.
        /// </summary>
        private Hashtable m_TempNodesTable = new Hashtable();
        private Hashtable m_ConduitsWhichAreControlElements = new Hashtable();

        //INCLUDED IN CONSTRUCTOR
        string m_stringAppFilesDir;

        //BUILDER
        Hashtable m_PumpLinkTable = new Hashtable();

        private string m_stringHygPath = string.Empty;
        private string m_stringCompositeEqtPath = string.Empty;
        private string m_stringCulvertEqtPath = string.Empty;
        
        //BUILDER
        private Hashtable m_LabelsMap = new Hashtable();

        /// <summary>
        /// Hold the start and stop node fields of links in the topology alternative.
        /// InitializeFields looks them up once in both constructors, and IsActiveLink reads them
        /// for every link.
        /// </summary>
        IField m_StartIDField, m_StopIDField;
        /// <summary>
        /// Caches ids that IsActive found inactive. Active results are not stored. IsActiveLink
        /// reads this set to drop any link whose end node was already seen as inactive.
        /// </summary>
        Support.Support.Hashset m_InactiveElements = new Support.Support.Hashset();

        // BUILDER
        IEpaCatchmentExportAdapter _EpaCatchmentInputAdapter = null;

        /// <summary>
        /// Is true only when the calculator-service constructor is used. BuildFile then does not
        /// run the catchment calculator before exporting, although validation-only builds still
        /// validate catchments.
        /// </summary>
        private bool m_boolCalculatingSwmmEngine;

        IDictionary m_unitHydrographRainGageMap;
        IDictionary m_patternIdTypeAddedToSWMMMap;
        IDictionary m_patternIdTypeAllOneMap;
        IDictionary m_patternIdHourlyDataInterpolatedMap;

        /// <summary>
        /// Built from the dataset in each constructor. The rain gage adapter receives it, and
        /// GlobalStormEventLabel and GetStormEventLabel read through it.
        /// </summary>
        SWMMRainfallDataMap _RainfallDataMap;

        bool m_fixedPatternCreated;

        BoundaryElementsWithInflowsMap _BoundaryElementsWithInflowsMap;

        TapNodeElevationHandler _TapElevationHandler;

        #region add adapters
        
        /// <summary>
        /// Supplies the conduit, outfall, catchment, manhole, lateral and headwall-outfall
        /// adapters. ExporterFactory creates a default one on first read if none was set.
        /// </summary>
        private SwmmOutputAdapterFactory _ExporterFactory;

        /// <summary>
        /// Most adapter fields below hold one instance that is reused for many elements. Before
        /// each build call the builder either sets IDomainElement or passes the element, so a
        /// reused adapter describes only the last element given to it.
        /// </summary>
        private GutterSwmmInputAdapter _GutterSwmmInputAdapter;
        
        private CatchbasinSwmmInputAdapter _CatchBasinSwmmInputAdapter;

        /// <summary>
        /// BuildDiversionLinksCache builds this during ExportNodes. DiversionLinks reads through
        /// it, so that property fails with a null reference until then.
        /// </summary>
        private DiversionLinkPropertiesBuilder _DiversionLinkPropertiesBuilder;

        private IOutfallBuilder _OutfallSwmmInputAdapter;

        private GarvivikElementSwmmInputAdapter _ManholeInputAdapter;

        private DividerSwmmInputAdapter _DividerInputAdapter;

        private PondOutletStructureSwmmInputAdapter _PondOutletStructureSwmmInputAdapter;

        private HeadwallAsCrossSectionSwmmInputAdapter _HeadwallAsCrossSectionInputAdapter;

        private IOutfallBuilder _HeadwallAsOutfallInputAdapter;

        private HeadwallAsPondOutletSwmmInputAdapter _HeadwallAsPondOutletInputAdapter;

        private TapNodeSwmmInputAdapter _TapNodeInputAdapter;

        private ConduitSegmentedInputAdapter _SegmentedConduitAdapter;

        private ChannelSegmentedSwmmInputAdapter _SegmentedChannelAdapter;

        private GravityLinkSegmenter _GravityLinkSegmenter;

        private IElementExporterAdapter _LateralSwmmInputAdapter;

        private List<LIDResult> _LIDsWithOutputFile = null;
        #endregion

        #endregion

        #region Construction/Initial Setup Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="GarvivikSwmmInputBuilder"/> class.
        /// </summary>
        /// <param name="astringAppFilesDir">The astring app files dir.</param>
        /// <param name="project">The project.</param>
        /// <param name="hygPath">The hyg path.</param>
        /// <param name="compositeEqtPath">The composite EQT path.</param>
        /// <param name="culvertEqtPath">The culvert EQT path.</param>
        /// <param name="useLabelsAsIds">if set to <c>true</c> [use labels as ids].</param>
        /// <param name="amanagerUserNotifications">The amanager user notifications.</param>
        /// <param name="anumericFormatterMap">The anumeric formatter map.</param>
        /// <param name="aobjectOwnerWindow">The aobject owner window.</param>
        /// <param name="hhRunner"> The HHSolver HydrologyHydraulics runner</param>
        /// <param name="unitSystem">The unit system of the file.</param>
        /// <param name="flowUnit">The reporting flow unit.</param>
        public GarvivikSwmmInputBuilder(
                    string astringAppFilesDir,
                    DynamicDomainDataSet project,
                    string hygPath,
                    string compositeEqtPath,
                    string culvertEqtPath,
                    bool useLabelsAsIds,
                    IUserNotificationManager amanagerUserNotifications,
                    IDictionary anumericFormatterMap,
                    object aobjectOwnerWindow,
                    IHydrologyHydraulicsRunner hhRunner,
                    UnitSystemIndex unitSystem,
                    UnitIndex flowUnit)
        {
            // The unit system and reporting flow unit go on the shared input file first, so the
            // file carries them before any section is built.
            m_swmmInputFile.UnitSystem = unitSystem;
            m_swmmInputFile.ReportingFlowUnit = flowUnit;

            m_calculatorDrainageMaster = hhRunner;
            m_stringAppFilesDir = astringAppFilesDir;
            m_managerUserNotifications = amanagerUserNotifications;
            m_dictionaryNumericFormatterMap = anumericFormatterMap;
            // This must be assigned before the rainfall map and InitializeFields below, because
            // both reach the dataset through DynamicDomainDataSet, which simply returns this
            // field.
            m_DomainDataSet = project;

            // InitializeInstance parameters
            _StatusHelper = new SWMMStatusHelper(aobjectOwnerWindow);
            _RainfallDataMap = new SWMMRainfallDataMap(DynamicDomainDataSet);

            m_boolCalculatingSwmmEngine = false;

            HygPath = hygPath;
            CompositeEqtPath = compositeEqtPath;
            CulvertEqtPath = culvertEqtPath;

            // Only stores the owner window. BuildFile uses it as the parent of its failure message
            // box.
            InitializeCalculator(aobjectOwnerWindow, project);

            // Needs the dataset assigned above, because it looks up the link start and stop node
            // fields that IsActiveLink reads.
            InitializeFields();
        }


        /// <summary>
        /// Constructor used when the SWMM5 Calculator gets used by the shell 
        /// </summary>
        /// <param name="astringAppFilesDir"></param>
        /// <param name="project"></param>
        /// <param name="hhRunner"></param>
        /// <param name="useLabelsAsIds"></param>
        /// <param name="amanagerUserNotifications"></param>
        /// <param name="anumericFormatterMap"></param>
        /// <param name="aobjectOwnerWindow"></param>
        /// <param name="unitSystem"></param>
        /// <param name="flowUnit"></param>
        public GarvivikSwmmInputBuilder(
                    string astringAppFilesDir,
                    DynamicDomainDataSet project,
                    IHydrologyHydraulicsRunner hhRunner,
                    bool useLabelsAsIds,
                    IUserNotificationManager amanagerUserNotifications,
                    IDictionary anumericFormatterMap,
                    object aobjectOwnerWindow,
                    UnitSystemIndex unitSystem,
                    UnitIndex flowUnit)
        {
            m_swmmInputFile.UnitSystem = unitSystem;
            m_swmmInputFile.ReportingFlowUnit = flowUnit;

            m_stringAppFilesDir = astringAppFilesDir;
            m_managerUserNotifications = amanagerUserNotifications;
            m_dictionaryNumericFormatterMap = anumericFormatterMap;

            // InitializeInstance parameters
            _StatusHelper = new SWMMStatusHelper(aobjectOwnerWindow);
            // Set before the rainfall map on the next line reads it through DynamicDomainDataSet.
            // This constructor never calls InitializeCalculator, so m_objectOwnerWindow stays
            // null.
            m_DomainDataSet = project;

            _RainfallDataMap = new SWMMRainfallDataMap(DynamicDomainDataSet);

            // The hydrograph path is the folder of the dataset's hydrograph file for index 1. Both
            // EQT paths fall back to the current user's temp folder.
            HygPath = Path.GetDirectoryName(OutputFileLibrary.HydrographFileName(m_DomainDataSet, 1));
            CompositeEqtPath = Path.GetTempPath();
            CulvertEqtPath = Path.GetTempPath();

            //these below will invoke the code when this is built from the calculator service
            m_boolCalculatingSwmmEngine = true;

            m_calculatorDrainageMaster = hhRunner;

            InitializeFields();
        }

        void InitializeCalculator(object aobjectOwnerWindow, IDomainDataSet adataset)
        {
            m_objectOwnerWindow = aobjectOwnerWindow;
        }

        /// <summary>
        /// Maps the element id to the node position in SWMM.  The table is filled
        /// at the end of the build process.
        /// </summary>
        public Hashtable NodeTable
        {
            get { return m_TempNodesTable; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>maps the element id to the [LINK] position in SWMM</returns>
        public Hashtable LinkTable
        {
            get { return m_TempLinksTable; }
        }

        /// <summary>
        /// Map of element id to subcatchment position in SWMM5
        /// </summary>
        public Hashtable CatchmentTable
        {
            get { return m_CatchmentTable; }
        }

        /// <summary>
        /// Looks up the start and stop node fields of the links.
        /// </summary>
        void InitializeFields()
        {
            // Both lookups use the base link element manager in the HMI topology alternative, so
            // the fields serve every kind of link. IsActiveLink casts each non-null value to an
            // int node id.
            m_StartIDField = DynamicDomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStartNodeID",
                (int)AlternativeType.HMIDataSetTopologyAlternative,
                (int)DomainElementType.BaseLinkElementManager);

            m_StopIDField = DynamicDomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStopNodeID",
                (int)AlternativeType.HMIDataSetTopologyAlternative,
                (int)DomainElementType.BaseLinkElementManager);
        }


        //USED FOR COMPOSITE STRUCTURES
        private bool TestConduitForDummyOutlets(ConduitElement el)
        {
           
           
            return false;
        }
        #endregion

        #region Building various elements in new file section

        /// <summary>
        /// Many elements also have labels.  So we test all the elements with 
        /// labels to see if they are duplicates and write notifcations
        /// </summary>
        /// <param name="el">Any Element</param>
        protected void TestLabel(ISupportElement el)
        {
            // An empty label is replaced by the id text while fewer than 1000 notifications exist;
            // for example, id 42 with no label is checked as "42". At 1000 or more, no notice is
            // raised and the empty string itself becomes the key. A second empty label is then
            // reported as a duplicate.
            string label = el.Label;
            if (label == string.Empty && this.m_userNotifications.Count < 1000)
            {
                label = el.Id.ToString(CultureInfo.InvariantCulture);
                CalculationUserNotification newNotif = new CalculationUserNotification(
                    el.SupportElementTypeID,
                    NotificationLevel.Error,
                    MessageKeys.SWMMIssueEmptyLabel.ToString(),
                    "SwmmValidationSource",
                    el.Id,
                    "0",
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                m_userNotifications.Add(newNotif);
            }
            // A duplicate is reported at Error level with no 1000-notice cap. The duplicate is not
            // recorded, so the first element keeps the label in m_LabelsMap.
            if (m_LabelsMap.Contains(label))
            {
                CalculationUserNotification newNotif = new CalculationUserNotification(
                    el.SupportElementTypeID,
                    NotificationLevel.Error,
                    MessageKeys.SWMMIssueDuplicateLabel.ToString(),
                    "SwmmValidationSource",
                    el.Id,
                    "0",
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                m_userNotifications.Add(newNotif);
                return;
            }
            m_LabelsMap.Add(label, el.Id);
        }

        /// <summary>
        /// For Domain Elements only - same as above, to avoid DomainElement not implementing ISupportElement problem
        /// </summary>
        /// <param name="el"></param>
        protected void TestLabel(IDomainElement el)
        {
            // Unlike the support-element overload, an empty label is only a Warning here, and
            // duplicate reports stop once 1000 notifications exist. IsDuplicateLabel still runs
            // and records the label even after the cap.
            string label = el.Label;
            if (label == string.Empty && this.m_userNotifications.Count < 1000)
            {
                label = el.Id.ToString(CultureInfo.InvariantCulture);
                CalculationUserNotification newNotif = new CalculationUserNotification(
                    el.DomainElementTypeID,
                    NotificationLevel.Warning,
                    MessageKeys.SWMMIssueEmptyLabel.ToString(),
                    "SwmmValidationSource",
                    el.Id,
                    "0",
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                m_userNotifications.Add(newNotif);
            }

            if (IsDuplicateLabel(label, el.Id) && this.m_userNotifications.Count < 1000)
            {
                CalculationUserNotification newNotif = new CalculationUserNotification(
                    el.DomainElementTypeID,
                    NotificationLevel.Error,
                    MessageKeys.SWMMIssueDuplicateLabel.ToString(),
                    "SwmmValidationSource",
                    el.Id,
                    "0",
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                m_userNotifications.Add(newNotif);
            }
        }

        /// <summary>
        /// Returns true if the label was already used; otherwise records it.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsDuplicateLabel(string label, int id)
        {
            // Recording the label is a side effect: a false result also adds it, so two calls with
            // the same label return false and then true. The Hashtable uses ordinal,
            // case-sensitive string equality by default, so "MH-1" and "mh-1" count as different
            // labels.
            if (m_LabelsMap.Contains(label))
            {
                return true;
            }
            m_LabelsMap.Add(label, id);
            return false;
        }

        /// <summary>
        /// Garvivik or not
        /// </summary>
        public virtual bool IsGarvivik { get { return true; } }

        /// <summary>
        /// Build Link Stuff
        /// </summary>
        protected virtual void ExportLinks()
        {
            //Laterals should go first.  They require position numbers!
            ExportLaterals();

            // THEN DO THESE
            m_LabelsMap.Clear();
            HmIDCollection arrayElementIDs = new HmIDCollection();
            int count = DynamicDomainDataSet.ConduitElementManager.Count;
            ModelingElementCollection conduits = DynamicDomainDataSet.ConduitElementManager.Elements();
            AddTask("hmts.info.ProgressDescriptionConduits", count);

            // One conduit adapter from the factory serves every conduit, retargeted by setting
            // IDomainElement. Its Notifications are added after each conduit, whether or not the
            // element passed IsValidElement.
            IConduitExportAdapter gravityAdapter = ExporterFactory.GetConduitInputAdapter(DynamicDomainDataSet,
                                                                                         m_swmmInputFile,
                                                                                         this.DrainageMasterCalculator,
                                                                                         this);

            for (int i = 0; i < count; i++)
            {
                ConduitElement conduit = (ConduitElement)conduits[i];
                bool dummyConduitOutlet = TestConduitForDummyOutlets(conduit);
                // A conduit is skipped when an end node is inactive, an adapter already created
                // it, or a pump adapter claimed it as a dummy conduit. Skipped conduits neither
                // check for cancellation nor advance progress.
                if (IsActiveLink(conduit) &&
                    !this.ElementHasBeenCreated(conduit.Id) &&
                    !DummyPumpConduits.Contains(conduit.Id) &&
                    !dummyConduitOutlet)
                {
                    // Segmented conduits go to the segmented adapter, which receives the element
                    // directly. No label test or pond-outlet linking happens for them here.
                    if (GravityLinkSegmenter.IsLinkSegmented(conduit.Id))
                    {
                        SegmentedConduitAdapter.BuildSwmmInputSection(conduit);
                    }
                    else
                    {
                        gravityAdapter.IDomainElement = conduit;

                        if (gravityAdapter.IsValidElement())
                        {
                            gravityAdapter.BuildSwmmInputSections();
                            // A value of -1 means the conduit is not tied to a pond outlet
                            // structure, and its label is tested. When it is tied to one that
                            // ExportNodes registered, the conduit's id and type are written into
                            // that topology data instead of testing the label. A registered key
                            // with a null value falls back to the label test. A structure id that
                            // was never registered gets neither.
                            int jmID = gravityAdapter.GetPondOutletID();
                            if (jmID != -1)
                            {
                                if (UpstreamDownstreamMap.Contains(jmID))
                                {
                                    if (UpstreamDownstreamMap[jmID] == null)
                                    {
                                        TestLabel(conduit);
                                    }
                                    else
                                    {
                                        IOutletStructureTopologyData outletStructureTopoData =
                                                (IOutletStructureTopologyData)UpstreamDownstreamMap[jmID];
                                        outletStructureTopoData.LinkId = conduit.Id;
                                        outletStructureTopoData.LinkType = DomainElementType.ConduitElementManager;
                                    }
                                }
                            }
                            else
                            {
                                TestLabel(conduit);
                            }
                        }

                        m_userNotifications.AddRange(gravityAdapter.Notifications);
                    }

                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();

            bool channelExported = false;
            AddTask("hmts.info.ProgressDescriptionChannels", DynamicDomainDataSet.ChannelElementManager.Count);

            // Channels use a new ChannelLinkInputAdapter rather than the factory. Only unsegmented
            // channels set channelExported, and the warning after the loop is added once, however
            // many channels were exported.
            ChannelLinkInputAdapter channelAdapter = new ChannelLinkInputAdapter(DynamicDomainDataSet,
                                                                                 m_swmmInputFile,
                                                                                 this.DrainageMasterCalculator,
                                                                                 this);

            for (int i = 0; i < DynamicDomainDataSet.ChannelElementManager.Count; i++)
            {
                IDomainElement channel = (IDomainElement)DynamicDomainDataSet.ChannelElementManager.Elements()[i];
                if (IsActiveLink(channel))
                {
                    if (GravityLinkSegmenter.IsLinkSegmented(channel.Id))
                    {
                        SegmentedChannelAdapter.BuildSwmmInputSection(channel);
                    }
                    else
                    {
                        channelAdapter.IDomainElement = channel;
                        channelExported = true;
                        channelAdapter.BuildSwmmInputSections();
                        TestLabel(channel);

                        if (channelAdapter.Notifications.Count > 0)
                        {
                            UserNotificationList.AddRange(channelAdapter.Notifications);
                        }

                        // Unlike conduits, a channel tied to a registered pond outlet structure
                        // still has its label tested. Only a non-null topology entry is updated
                        // with the channel's id and type.
                        int pondOutletElementId = channelAdapter.GetPondOutletID();
                        if (pondOutletElementId != -1 &&
                           UpstreamDownstreamMap.Contains(pondOutletElementId) &&
                           UpstreamDownstreamMap[pondOutletElementId] != null)
                        {
                            IOutletStructureTopologyData outletStructureTopoData =
                                    (IOutletStructureTopologyData)UpstreamDownstreamMap[pondOutletElementId];
                            outletStructureTopoData.LinkId = channel.Id;
                            outletStructureTopoData.LinkType = DomainElementType.ChannelElementManager;
                        }
                    }
                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();

            if (channelExported)
            {
                CalculationUserNotification channelNotif = new CalculationUserNotification(
                    -1,
                    NotificationLevel.Warning,
                    MessageKeys.SWMMIssueChannelExported.ToString(),
                    "SwmmValidationSource");
                m_userNotifications.Add(channelNotif);
            }
        }

        private void ExportLaterals()
        {
            // Laterals are exported before ExportLinks clears the label map, so their labels are
            // checked against the pumps and variable speed pump batteries exported just before.
            // The lateral adapter comes from the factory on first use and is reused.
            IDomainElementManager mgr = this.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);
            int count = mgr.Count;
            AddTask("LateralLink_Plural", count);
            ModelingElementCollection conduits = mgr.Elements();
            for (int i = 0; i < count; i++)
            {
                IDomainElement conduit = (IDomainElement)conduits[i];
                if (IsActiveLink(conduit))
                {
                    LateralAdapter.BuildSwmmInputSection(conduit);
                    TestLabel(conduit);
                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();
        }

        private void ExportOutfalls()
        {
            int count = DynamicDomainDataSet.OutfallElementManager.Count;
            ModelingElementCollection collection = DynamicDomainDataSet.OutfallElementManager.Elements();
            AddTask("hmts.info.ProgressDescriptionOutfalls", count);
            // Stored in a field so that OutfallAdapter can expose it; before the first
            // ExportOutfalls, that property returns null. Each outfall's notifications are added
            // and its label is tested while the catchments' label span is still open.
            _OutfallSwmmInputAdapter
                = ExporterFactory.GetOutfallInputBuilder(DynamicDomainDataSet, m_swmmInputFile, this.DrainageMasterCalculator, this);
            for (int i = 0; i < count; i++)
            {
                IDomainElement element = (IDomainElement)collection[i];
                if (IsActive(element))
                {
                    _OutfallSwmmInputAdapter.IDomainElement = element;
                    _OutfallSwmmInputAdapter.BuildSwmmInputSections();
                    m_userNotifications.AddRange(_OutfallSwmmInputAdapter.Notifications);
                    this.TestLabel(element);
                    CheckCancelled();
                    IncrementTask();
                }
            }

            EndTask();
        }

        /// <summary>
        /// Child classes can override - for instance,
        /// the SWMM5 HH3 export ignores all storage nodes
        /// because it has its own method for adding them
        /// </summary>
        protected virtual void ExportNodes()
        {
            // Headwalls and ponds come first, then pond outlet structures, whose registration
            // ExportLinks later completes. The diversion cache must exist before manholes, because
            // GetNewAdapater reads DiversionLinks for every manhole.
            m_LabelsMap.Clear();
            BuildStandardNodes("hmts.info.BuildStandardNodesHeadwalls", DynamicDomainDataSet.DomainElementManager((int)DomainElementType.Headwall));
            BuildStandardNodes("hmts.info.BuildStandardNodesPonds", DynamicDomainDataSet.PondElementManager);

            _PondOutletStructureSwmmInputAdapter = new PondOutletStructureSwmmInputAdapter(
                                               DynamicDomainDataSet,
                                               m_swmmInputFile,
                                               this.DrainageMasterCalculator,
                                               this);

            // Control structures go at the end in SWMM
            int count = m_DomainDataSet.PondOutletStructureElementManager.Count;
            AddTask("hmts.info.ProgressDescriptionControlStructures", count);
            for (int i = 0; i < count; i++)
            {
                IDomainElement element = (IDomainElement)DynamicDomainDataSet.PondOutletStructureElementManager.Elements()[i];
                if (IsActive(element))
                {
                    _PondOutletStructureSwmmInputAdapter.IDomainElement = element;
                    _PondOutletStructureSwmmInputAdapter.BuildSwmmInputSections();
                    IOutletStructureTopologyData data
                        = _PondOutletStructureSwmmInputAdapter.CurrentOutletStructureTopoData;
                    // Only structures that the adapter reports as having an outlet structure are
                    // registered, and they go into all three collections at once.
                    // UpstreamDownstreamMap.Add throws if the same structure id is seen twice.
                    if (_PondOutletStructureSwmmInputAdapter.CurrentElementHasOutletStructure)
                    {
                        PondOutletStructures.Add(element);
                        UpstreamDownstreamMap.Add(element.Id, data);
                        UpstreamPondDownstreamLinkDataManager.Add(data);
                    }
                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();

            // Rebuilt on every ExportNodes call. Manholes whose id is a key of DiversionLinks are
            // then exported through DividerAdapter instead of ManholeAdapter.
            BuildDiversionLinksCache();

            BuildStandardNodes("hmts.info.BuildStandardNodesManholes", DynamicDomainDataSet.ManholeElementManager);
            BuildStandardNodes("hmts.info.BuildStandardNodesCrossSections", m_DomainDataSet.CrossSectionNodeElementManager);
            BuildStandardNodes("hmts.info.BuildStandardNodesCatchbasins", m_DomainDataSet.CatchBasinElementManager);
            BuildStandardNodes("hmts.info.BuildStandardNodesWetWells", DynamicDomainDataSet.WetWellElementManager);
            PropertyConnectionSwmmInputAdapter tapNodeAdapter = new PropertyConnectionSwmmInputAdapter(
                                                DynamicDomainDataSet,
                                                SwmmInputFile,
                                                DrainageMasterCalculator,
                                                this);

            // Property connections are built by their own adapter, which walks its elements and
            // reports progress through the status helper itself. No task is added and no label is
            // tested for them here.
            tapNodeAdapter.BuildAllElements(_StatusHelper);
        }

        /// <summary>
        /// Builds the SWMM input file and returns the user notifications.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public IList BuildFile(string fileName)
        {
            // A single-argument build is a full export: not validation-only, and SwmmDataHelper is
            // flagged as exporting during the catchment run.
            return BuildFile(fileName, false, true);
        }

        public IList BuildFile(string fileName, bool validateOnly)
        {
            // This two-argument form passes isExporting as false, so SwmmDataHelper is not flagged
            // as exporting during the catchment run.
            return BuildFile(fileName, validateOnly, false);
        }

        public IList BuildFile(string fileName, bool validateOnly, bool isExporting)
        {
            //puts map of scenario ids to swmm5 id.  Needs to be done before the dependent adapaters get created,
            //which is in overriden methods
            SwmmDataHelper.InitializeInstance(DynamicDomainDataSet, null);
            // Each of these singletons is purged in the finally block below, so their state lasts
            // exactly one BuildFile call.
            SwmmTransectBuilder.InitializeInstance(SwmmInputFile);
            SwmmValidatorLibrary.InitializeLibrary(DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, DynamicDomainDataSet, SwmmInputFile);
            PatternDataManager.InitializeInstance(SwmmInputFile);
            SwmmGvfGutterBuilder.InitializeInstance();
            SwmmMetaDataEncoder.Initialize(ElementCodes);

            // clear out the messages FIRST
            UserNotifications.RemoveRange("SwmmValidationSource", DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);

            // Any failure in the catchment run or validation is swallowed by the outer catch, and
            // the export continues. EngineWarningsException from Calculate is also ignored.
            // IsExportingToSWMM is reset in finally even when Calculate throws.
            try
            {
                // The calculation runs only for a full build, outside the calculator service, and
                // only when at least one active catchment uses a non-rational runoff method.
                if (!validateOnly && !m_boolCalculatingSwmmEngine && NeedToComputeCatchments())
                {
                    SwmmDataHelper.Instance.IsExportingToSWMM = isExporting;
                    try
                    {
                        try
                        {
                            this.CatchmentCalculator.Calculate(null, m_managerUserNotifications);
                        }
                        catch (EngineWarningsException)
                        {
                        }
                    }
                    finally
                    {
                        SwmmDataHelper.Instance.IsExportingToSWMM = false;
                    }
                }
                else if (NeedToComputeCatchments() && validateOnly)
                {
                    this.CatchmentCalculator.Validate(null, m_managerUserNotifications);
                }
            }
            catch (Exception)
            {
            }

            // write SWMM validator method to assist
            Calculations.StormSewer.Library.ValidationLibrary.ValidateDiversionLinkUpstreamManholeNode(DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, DynamicDomainDataSet, UserNotificationList);

            try
            {
                int totalCount = GetTotalCount();

                // The status window opens here and is completed and closed in finally, so it also
                // closes after cancellation or an error.
                _StatusHelper.ShowStatus();

                #region file options

                ///////////////////
                // Calc Options
                ///////////////////
                CalcOptionsSwmmInputAdapter calculationOptionsAdapter =
                    new CalcOptionsSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);

                calculationOptionsAdapter.SetSwmmInputBuilder(this);

                // The options adapter sets the loss method, the catchment, node and link report
                // modes, and the selected ids. Later steps read all of these, so it must build
                // first.
                calculationOptionsAdapter.BuildSwmmInputSections();

                if (calculationOptionsAdapter.Notifications.Count > 0)
                {
                    m_userNotifications.AddRange(calculationOptionsAdapter.Notifications);
                }

                //here we will add the infiltration object to the infiltration input section 
                //only if they are going with a CN, Horton, or GreenAmpt method
                LossMethodTypeEnum lossMethod = calculationOptionsAdapter.LossMethod;

                // Only the three listed loss methods get an infiltration section. Any other method
                // leaves the file without one.
                switch (lossMethod)
                {
                    case LossMethodTypeEnum.ScsCnType:
                        m_swmmInputFile.AddInfiltrationSection(new SwmmCnInfiltrationInputSection());
                        break;
                    case LossMethodTypeEnum.GenericHortonType:
                        m_swmmInputFile.AddInfiltrationSection(new SwmmHortonInfiltrationInputSection());
                        break;
                    case LossMethodTypeEnum.GreenAndAmptType:
                        m_swmmInputFile.AddInfiltrationSection(new SwmmGreenAmptInfiltrationInputSection());
                        break;
                }

                // The catchment adapter is made with the loss method chosen above, so the matching
                // infiltration section already exists when catchments are written.
                _EpaCatchmentInputAdapter = ExporterFactory.GetCatchmentInputAdapter(DynamicDomainDataSet,
                                                                                     m_swmmInputFile,
                                                                                     null,
                                                                                     this,
                                                                                     RainfallDataMap,
                                                                                     lossMethod);

                _EpaCatchmentInputAdapter.SetSwmmInputFile(m_swmmInputFile);

                ///////////////////
                // Catchments
                ///////////////////
                ModelingElementCollection collection = DynamicDomainDataSet.CatchmentElementManager.Elements();
                int count = DynamicDomainDataSet.CatchmentElementManager.Count;
                AddTask("hmts.info.ProgressDescriptionCatchments", count);
                // Subcatchment report positions count only rational catchments that are reported.
                // For example, with active catchments A (rational), B (non-rational) and C
                // (rational), all reported, A gets 0, C gets 1, and B gets no CatchmentTable
                // entry. Every active catchment is still built and label-tested.
                int currentSubCatchmentPosition = 0;
                m_LabelsMap.Clear();
                for (int i = 0; i < count; i++)
                {
                    CatchmentElement el = (CatchmentElement)collection[i];
                    if (this.IsActive(el))
                    {
                        //if report of all catchments, or catchment selection is used
                        if (calculationOptionsAdapter.CatchmentReportType == ReportTypeMode.All ||
                            calculationOptionsAdapter.ReportSubCatchmentIDs.Contains(el.Id))
                        {
                            //if use rational, then it's a subcatchment
                            if (el.RunoffMethodType == RunoffMethodTypeEnum.RationalMethodType)
                            {
                                CatchmentTable.Add(el.Id, currentSubCatchmentPosition);
                                ++currentSubCatchmentPosition;
                            }
                        }

                        _EpaCatchmentInputAdapter.IDomainElement = el;

                        _EpaCatchmentInputAdapter.BuildSwmmInputSection(el);

                        this.TestLabel(el);
                        CheckCancelled();
                        IncrementTask();
                    }
                }
                EndTask();
                if (_EpaCatchmentInputAdapter != null)
                {
                    _EpaCatchmentInputAdapter.ValidateUnusedLIDData();

                    m_userNotifications.AddRange(_EpaCatchmentInputAdapter.Notifications);
                }

                ///////////////////
                // Evaporation
                ///////////////////
                EvaporationSwmmInputAdapter evapAdapter = new EvaporationSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile);
                // Evaporation, adjustments and temperature each use the rainfall runoff
                // alternative of the active scenario. The id is looked up again for adjustments
                // and reused for temperature.
                int scenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
                IScenario scenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(scenarioID);
                int altID = scenario.AlternativeID((int)(AlternativeType.RainfallRunoffAlternative));
                evapAdapter.Alternative = (IAlternative)DynamicDomainDataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative).Element(altID);
                evapAdapter.BuildSwmmInputSections();

                ///////////////////
                // Adjustments
                ///////////////////
                AdjustmentSwmmInputAdapter adjustmentAdapter = new AdjustmentSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                scenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
                scenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(scenarioID);
                altID = scenario.AlternativeID((int)(AlternativeType.RainfallRunoffAlternative));
                adjustmentAdapter.Alternative = (IAlternative)DynamicDomainDataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative).Element(altID);
                adjustmentAdapter.BuildSwmmInputSections();
                TemperatureSwmmInputAdapter temperatureAdapter = new TemperatureSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile);
                temperatureAdapter.Alternative = (IAlternative)DynamicDomainDataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative).Element(altID);
                temperatureAdapter.BuildSwmmInputSections();
                UserNotificationList.AddRange(temperatureAdapter.Notifications);

                // SnowPack - links the sub catchment for the SnowMelt function
                SnowPackSwmmInputAdapter snowpackAdapter = new SnowPackSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile);
                snowpackAdapter.BuildSwmmInputSections();

                // outfalls go first for control structures and regular inlets
                ExportOutfalls();

                // Gutters need to go before BuildStandardNodes - some may have gutter inlets
                ExportGutters();

                ///////////////////
                //_ExportNodes
                ///////////////////
                ExportNodes();

                ///////////////////
                // Pumps&VSPBs - [Pumps], [PUMPS], [Pump Index Tables]
                ///////////////////
                m_LabelsMap.Clear();
                // The pumps are the storm pumps (11), the type GetNewAdapater gives the pump adapter.
                BuildStandardNodes("hmts.info.BuildStandardNodesPumps", DynamicDomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager));

                // The returned count includes active VSPBs that got no adapter. Any active VSPB
                // therefore raises one conversion or export warning, chosen by file type; other
                // file types get none.
                int vspbCount = BuildStandardNodes("hmts.info.BuildStandardNodesVSBPs",
                                                   DynamicDomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager));
                if (vspbCount > 0)
                {
                    switch (SwmmInputFile.SwmmFileType)
                    {
                        case SwmmInputFile.SwmmFileTypeEnum.ComputeFile_Bentley:
                        case SwmmInputFile.SwmmFileTypeEnum.ValidateFile_Bentley:
                        case SwmmInputFile.SwmmFileTypeEnum.ComputeFile_EPA:
                        case SwmmInputFile.SwmmFileTypeEnum.ValidateFile_EPA:
                            SwmmValidatorLibrary.Instance[MessageKeys.SWMMIssueVSPBConversion].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", -1, -1, null));
                            break;
                        case SwmmInputFile.SwmmFileTypeEnum.ExportFile:
                            SwmmValidatorLibrary.Instance[MessageKeys.SWMMExportWarningVSPB].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", -1, -1, null));
                            break;
                    }
                }

                // child classes can override
                ExportLinks();

                #region support elements
                // The booleans are checkIfLoaded and checkForDupeLabels; storm events skip both
                // and use their own used-check. The storm events are the storm event groups that the
                // rain gage adapter (RainfallSwmmInputAdapter) and the rainfall map read.
                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsPollutants", SupportElementType.PollutantElementManager, false, true);

                // Aquifers, pump curves and LID controls pass checkIfLoaded as true, so outside
                // export files they are built only when UsedSupportElementManager marks them as
                // used. Pollutants, land uses and pollutographs are built regardless.
                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsAquifers", SupportElementType.AquifersElementManager, true, true);

                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsLandUses", SupportElementType.LandUseElementManager, false, true);

                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsStormEvents", SupportElementType.StormEventGroup, false, false);

                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsPumpCurves", SupportElementType.IdahoPumpDefinitionElementManager, true, true);

                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsPollutographs", SupportElementType.PollutographElementManager, false, true);

                BuildStandardSupportElements("hmts.info.BuildStandardSupportElementsLIDControls", SupportElementType.LIDControl, true, true);

                // Control sets are built here directly rather than through
                // BuildStandardSupportElements, so the pump controls collected in
                // BuildStandardNodes can be attached. Validate runs even when nothing was built.
                ISupportElementManager mgrET = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager);
                ModelingElementCollection colET = mgrET.Elements();
                int cET = colET.Count;
                ControlSetInputAdapter cet =
                    (ControlSetInputAdapter)this.GetNewSupportAdapter(SupportElementType.ControlSetElementManager);
                if (cET > 0 || m_AdditionalControls.Count > 0)
                {
                    if (m_AdditionalControls.Count > 0)
                    {
                        cet.AdditionalControls = m_AdditionalControls;
                    }
                    cet.BuildSwmmInputSections();
                }

                cet.Validate();

                #endregion

                // Test for EQT/HYG files that contain Intermediate Structures.
                // There can only be 1.

                bool eqtSuccessfullyFilled = false;
                // The composite structure calculator fills EQT data for the registered pond outlet
                // structures. A warnings-only exception counts as success. A false result skips
                // the curve building below.
                try
                {
                    eqtSuccessfullyFilled =
                        this.DrainageMasterCalculator.CompositeStructureCalculator.Calculate(
                                                              PondOutletStructures,
                                                              UserNotifications,
                                                              UpstreamPondDownstreamLinkDataManager);
                }
                catch (EngineWarningsException)
                {
                    eqtSuccessfullyFilled = true;
                }

                // The calculator's notifications are copied whether or not it succeeded.
                foreach (IUserNotification notification in DrainageMasterCalculator.CompositeStructureCalculator.UserNotifications)
                {
                    this.UserNotificationList.Add(notification);
                }

                // else there will be notifications already saved....
                if (eqtSuccessfullyFilled)
                {
                    for (int i = 0; i < PondOutletStructures.Count; i++)
                    {
                        IDomainElement element = (IDomainElement)PondOutletStructures[i];
                        // The element's EQT reader is closed in finally, so a failure while
                        // building one curve still releases that reader before the exception
                        // propagates.
                        try
                        {
                            this._PondOutletStructureSwmmInputAdapter.BuildEqtCurveDataForPondOutletStructure(element);
                        }
                        finally
                        {
                            this.DrainageMasterCalculator.CompositeStructureCalculator.EQTOutputReader.Close(element.Id);
                        }
                        CheckCancelled();
                    }
                }

                // Create the results file for reporting certain things, but also so we can test for valid elements.
                calculationOptionsAdapter.BuildSWMMReportSection();

                #region New Writing
                // Positions are assigned only after every section exists, so the position lists
                // are complete. Link and node positions are computed from separate lists. Either
                // step throws if an element id appears twice in its lists.
                InitializeLinkPositions(calculationOptionsAdapter);
                InitializeNodePositions(calculationOptionsAdapter);
                #endregion
                // New validation with topology data
                SwmmDataHelper.Instance.NetworkMap.ValidateTopology();

                // Notifications from the validator library and from the sanitary node and gutter
                // factories are collected now, before finally purges those singletons.
                m_userNotifications.AddRange(SwmmValidatorLibrary.Instance.GetAllUserNotificationsGenerated());
                m_userNotifications.AddRange(SwmmDataHelper.Instance.SanitaryNodeFactory.ValidationManager.Notifications);
                m_userNotifications.AddRange(SwmmDataHelper.Instance.GutterDataFactory.ValidationManager.Notifications);

                // A validation-only build also returns every notification held by the user
                // notification manager, including those that catchment validation saved there.
                // Null entries are skipped.
                if (validateOnly)
                {
                    IList c2 = this.UserNotifications.Elements();
                    for (int i = 0; i < c2.Count; i++)
                    {
                        object o = c2[i];
                        if (o != null)
                        {
                            m_userNotifications.Add((IUserNotification)o);
                        }
                    }
                }

#endregion //file optioons
            }
            catch (EngineFatalErrorException ooe)
            {
                // Fatal engine errors add their own notifications to the list and are rethrown.
                // The file is not written, because writing comes after the try.
                if (ooe.UserNotifications != null)
                {
                    m_userNotifications.AddRange(ooe.UserNotifications);
                }
                throw;
            }
            catch (EngineCancelException oce)
            {
                // Cancellation discards every notification before rethrowing, so a cancelled build
                // reports nothing.
                m_userNotifications.Clear();
                throw oce;
            }
            catch (Exception e)
            {
                // Other exceptions show a warning box owned by the owner window, except while unit
                // tests run, and are then rethrown.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    MessageBoxLibrary.ShowWarning((IWin32Window)this.m_objectOwnerWindow, e.Message,
                        TextManager.Current["hmts.SWMMExportFailed"]);
                }
                throw;
            }
            finally
            {
                // Runs after success, cancellation and failure alike. The status window closes and
                // every per-build singleton is purged, so a later build starts from fresh shared
                // state.
                _StatusHelper.CompleteStatus();
                _StatusHelper.CloseStatus();

                // very important method here to reset items
                SwmmDataHelper.ClearOutInstance();
                SwmmTransectBuilder.PurgeInstance();

                //these need to be reset every time
                SwmmValidatorLibrary.PurgeLibrary();
                PatternDataManager.PurgeInstance();
                UsedSupportElementManager.DisposeInstance();
                SwmmGvfGutterBuilder.PurgeInstance();
                SwmmMetaDataEncoder.PurgeInstance();

                // trap for those nasty left over windows
                FormManager.Current.CloseAll();
            }

            // then we're going to delete any previous file
            FileInfo infoObj = new FileInfo(fileName);
            // Writing happens only when the build did not throw, and this includes validation-only
            // builds. Any existing file is deleted first, because the stream below uses
            // FileMode.CreateNew, which fails when the file already exists.
            if (infoObj.Exists)
            {
                infoObj.Delete();
            }

            // then create the new one
            FileStream streamObj = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read);

            // The text is encoded in the Windows-1252 code page, one byte per character.
            StreamWriter writerObj = new StreamWriter(streamObj, Encoding.GetEncoding(1252));
            // then start writing it out
            m_swmmInputFile.WriteToStream(ref writerObj);

            // Closing the writer flushes the buffered text and also closes the underlying
            // FileStream.
            writerObj.Close();

            // The returned list is the builder's own list, the same object that
            // UserNotificationList exposes.
            return m_userNotifications;
        }

        private void ExportGutters()
        {
            int count = DynamicDomainDataSet.GutterLinkElementManager.Count;
            // Gutters are exported before nodes. A new gutter adapter is made on each call and
            // kept so that GutterAdapter can expose it. Gutter labels are not tested.
            AddTask("hmts.info.ProgressDescriptionGutters", count);
            _GutterSwmmInputAdapter = new GutterSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this.DrainageMasterCalculator, this);
            for (int i = 0; i < count; i++)
            {
                IDomainElement element = (IDomainElement)DynamicDomainDataSet.GutterLinkElementManager.Elements()[i];
                if (this.IsActive(element))
                {
                    _GutterSwmmInputAdapter.BuildSwmmInputSection(element);
                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();
        }

        protected void BuildStandardSupportElements(string label, SupportElementType supportType,
                                                    bool checkIfLoaded, bool checkForDupeLabels)
        {
            ISupportElementManager mgr = DynamicDomainDataSet.SupportElementManager((int)supportType);
            ModelingElementCollection col = mgr.Elements();
            int count = col.Count;
            // One adapter per call is created before the loop and retargeted through
            // SupportElement for each element.
            GarvivikSupportElementInputAdapter adapter = GetNewSupportAdapter(supportType);
            AddTask(label, count);
            m_LabelsMap.Clear();
            for (int i = 0; i < count; i++)
            {
                ISupportElement supportElement = (ISupportElement)col[i];
                // Labels are tested for every element when requested, even for elements later
                // skipped as unused. Every element also advances progress, whether or not it was
                // built.
                if (checkForDupeLabels)
                {
                    TestLabel(supportElement);
                }
                adapter.SupportElement = supportElement;
                if (supportType == SupportElementType.StormEventGroup)
                {
                    // A storm event group is built only when CheckIfStormEventUsed finds one of
                    // its storms in use. Its adapter's notifications are not collected here.
                    if (CheckIfStormEventUsed(supportElement.Id))
                    {
                        adapter.BuildSwmmInputSections();
                    }
                }
                else if (!checkIfLoaded || m_swmmInputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.ExportFile ||
                         UsedSupportElementManager.Instance.IsUsed(supportElement.Id))
                {
                    adapter.BuildSwmmInputSections();
                    m_userNotifications.AddRange(adapter.Notifications);
                }
                CheckCancelled();
                IncrementTask();
            }
            EndTask();
        }

        protected int BuildStandardNodes(string label, IDomainElementManager manager)
        {
            // Returns how many active elements were seen, including those GetNewAdapater had no
            // adapter for. Inactive elements neither count nor advance progress.
            int count = manager.Count;
            AddTask(label, count);
            ModelingElementCollection elements = manager.Elements();
            int adapterCount = 0;
            for (int i = 0; i < count; i++)
            {
                IDomainElement element = (IDomainElement)elements[i];
                if (IsActive(element))
                {
                    adapterCount++;
                    GarvivikElementSwmmInputAdapter adapter = GetNewAdapater(element);
                    if (adapter == null)
                    {
                        CheckCancelled();
                        IncrementTask();
                        continue;
                    }
                    adapter.BuildSwmmInputSections();
                    // The cap is checked before adding, so one adapter can push the list past
                    // 1000. For example, at 998 with five new notices the list ends at 1003, and
                    // later adapters add none.
                    if (m_userNotifications.Count < 1000)
                    {
                        m_userNotifications.AddRange(adapter.Notifications);
                    }

                    TestLabel(element);

                    if (NodeTable.Contains(element.Id))
                    {
                        IList elementIDs = (IList)NodeTable[element.Id];
                        for (int j = 0; j < elementIDs.Count; j++)
                        {
                            int elementID = (int)elementIDs[j];
                        }
                    }
                    else if (element.DomainElementTypeID == (int)DomainElementType.PumpElementManager ||
                             element.DomainElementTypeID == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
                    {
                        // The cast requires the pump and VSPB adapters from GetNewAdapater to
                        // derive from BasePumpSwmmInputAdapter. A link id of 0 or less means the
                        // pump has no such link.
                        BasePumpSwmmInputAdapter pumpAdapter = (BasePumpSwmmInputAdapter)adapter;
                        if (pumpAdapter.DownstreamLinkID > 0)
                        {
                            if (pumpAdapter.IsDownstreamDummyConduit)
                            {
                                // Hashtable.Add throws if two pumps claim the same dummy conduit.
                                // A pump whose downstream link is a dummy gets no m_PumpLinkTable
                                // entry, so any report position it has comes from the Pumps list.
                                m_DummyPumpConduits.Add(pumpAdapter.DownstreamLinkID, element.Id);
                            }
                            else
                            {
                                m_PumpLinkTable.Add(element.Id, pumpAdapter.DownstreamLinkID);
                            }
                            // SWMM interprets negative element codes as pumps.
                            ElementCodes.Add(pumpAdapter.DownstreamLinkID, -element.Id);
                        }
                        if (pumpAdapter.IncomingLinkID > 0)
                        {
                            if (pumpAdapter.IsIncomingDummyConduit)
                            {
                                m_DummyPumpConduits.Add(pumpAdapter.IncomingLinkID, element.Id);
                            }
                            // The incoming link is coded with the positive pump id, so the sign of
                            // a code tells which side of the pump a link is on. For example, pump
                            // 12 with incoming link 5 and downstream link 6 gives 5 → 12 and 6 →
                            // -12.
                            ElementCodes.Add(pumpAdapter.IncomingLinkID, element.Id);
                        }
                        // Controls from each pump adapter are kept for the control set that
                        // BuildFile builds after the links.
                        m_AdditionalControls.AddRange(pumpAdapter.Controls);
                    }
                    CheckCancelled();
                    IncrementTask();
                }
            }
            EndTask();
            return adapterCount;
        }

        /// <summary>
        /// The domain element types that are counted for the progress status.
        /// </summary>
        /// <returns></returns>
        protected DomainElementType[] SupportedDomainElementTypes
        {
            get
            {
                // A new array is returned on each read. GetTotalCount adds up the manager counts
                // of these types for the progress total.
                return new DomainElementType[]
                { 
                    DomainElementType.ManholeElementManager, 
                    DomainElementType.CatchBasinElementManager,
                    DomainElementType.ConduitElementManager,
                    DomainElementType.WetWellElementManager,
                    DomainElementType.Headwall,
                    DomainElementType.PumpElementManager,
                    DomainElementType.VariableSpeedPumpBatteryElementManager,
                    DomainElementType.CrossSectionNodeElementManager,
                    DomainElementType.GutterLinkElementManager,
                    DomainElementType.CatchmentElementManager,
                    DomainElementType.LateralLinkElementManager,
                    DomainElementType.ChannelElementManager,
                    DomainElementType.PondElementManager,
                    DomainElementType.PondOutletStructureElementManager,
                    DomainElementType.OutfallElementManager,
                    DomainElementType.Headwall,
                    DomainElementType.LIDElementManager  // building downdrain
                };
            }
        }

        protected SupportElementType[] SupportedSupportElementTypes
        {
            get
            {
                return new SupportElementType[]
                { 
                    SupportElementType.PollutantElementManager, 
                    SupportElementType.AquifersElementManager, 
                    SupportElementType.LandUseElementManager,
                    SupportElementType.IdahoPumpDefinitionElementManager,
                    SupportElementType.StormEventGroup,
                    SupportElementType.PollutographElementManager,
                    SupportElementType.LIDControl
                };
            }

        }

        /// <summary>
        /// The SWMM5 HH3 DC needs to override this method to do more stuff
        /// </summary>
        protected virtual int GetTotalCount()
        {
            // Counts every element of each listed type, active or not, together with every element
            // of the listed support types.
            int count = 0;
            DomainElementType[] supportedTypes = SupportedDomainElementTypes;
            for (int i = 0; i < supportedTypes.Length; i++)
            {
                DomainElementType type = supportedTypes[i];
                count += DynamicDomainDataSet.DomainElementManager((int)type).Count;
            }
            SupportElementType[] supportedSupportElementTypes = SupportedSupportElementTypes;
            for (int i = 0; i < supportedSupportElementTypes.Length; i++)
            {
                SupportElementType type = supportedSupportElementTypes[i];
                count += DynamicDomainDataSet.SupportElementManager((int)type).Count;
            }
            return count;
        }

        protected virtual GarvivikSupportElementInputAdapter GetNewSupportAdapter(SupportElementType supportType)
        {
            // Each call creates a new adapter. Any other type returns null, which
            // BuildStandardSupportElements does not check, so only the listed types may be passed
            // to it. BuildFile uses the control set case directly.
            switch (supportType)
            {
                case SupportElementType.PollutantElementManager:
                    return new PollutantSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.AquifersElementManager:
                    return new AquiferSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.LandUseElementManager:
                    return new LandUseSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.StormEventGroup:
                    return new RainfallSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this,
                                                        RainfallDataMap,
                                                        m_stormEventUsedMap, false);   // dont print uip file
                case SupportElementType.ControlSetElementManager:
                    return new ControlSetInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.IdahoPumpDefinitionElementManager:
                    return new PumpCurveInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.PollutographElementManager:
                    return new PollutographSwmmInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this);
                case SupportElementType.LIDControl:
                    return new LIDControlInputAdapter(DynamicDomainDataSet, m_swmmInputFile, this, null);
            }
            return null;
        }

        protected virtual GarvivikElementSwmmInputAdapter GetNewAdapater(IDomainElement el)
        {
            // Manholes, catch basins and headwalls get a shared adapter retargeted through
            // IDomainElement, so each returned adapter must be fully used before the next call.
            // Cross sections, ponds, pumps, VSPBs and wet wells get a new adapter per element. Any
            // other type returns null, and BuildStandardNodes skips it.
            GarvivikElementSwmmInputAdapter concreteAdapter = null;
            int type = el.DomainElementTypeID;
            switch (type)
            {
                case (int)DomainElementType.ManholeElementManager:
                    // A manhole whose id is a key of DiversionLinks is exported as a divider
                    // instead of a plain manhole.
                    if (DiversionLinks.ContainsKey(el.Id))
                    {
                        DividerAdapter.IDomainElement = el;
                        return DividerAdapter;
                    }
                    else
                    {
                        ManholeAdapter.IDomainElement = el;
                        return ManholeAdapter;
                    }

                case (int)DomainElementType.CatchBasinElementManager:
                    CatchBasinAdapter.IDomainElement = el;
                    return CatchBasinAdapter;

                case (int)DomainElementType.Headwall:
                    // The boundary type is read from the HeadwallNodeDerivedResults result field
                    // and cast straight to the enum, so a null value makes the cast fail.
                    IField field
                        = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField(
                            "HeadwallBoundaryType",
                            "HeadwallNodeDerivedResults");

                    HeadwallNetworkBoundaryType headwallBoundaryType
                        = (HeadwallNetworkBoundaryType)field.GetValue(el.Id);

                    switch (headwallBoundaryType)
                    {
                        case HeadwallNetworkBoundaryType.Intermediate:
                        case HeadwallNetworkBoundaryType.CrossSection:
                            HeadwallIntermediateAndCrossSectionInputAdapter.IDomainElement = el;
                            return HeadwallIntermediateAndCrossSectionInputAdapter;

                        case HeadwallNetworkBoundaryType.ExitPoint:
                        case HeadwallNetworkBoundaryType.DownstreamTailWater:
                            HeadwallOutfallInputAdapter.IDomainElement = el;
                            return HeadwallOutfallInputAdapter as GarvivikElementSwmmInputAdapter;

                        case HeadwallNetworkBoundaryType.PondOutlet:
                            HeadwallAsPondOutletSwmmInputAdapter hwPondOutlet = HeadwallPondOutletInputAdapter;
                            hwPondOutlet.IDomainElement = el;
                            IOutletStructureTopologyData pa_pd_link = hwPondOutlet.GetUpstreamPondDownstreamLinkData();
                            // The code is keyed by the negated headwall id and holds the
                            // downstream link id. GetUpstreamPondDownstreamLinkData must return
                            // data here. A headwall handled twice makes Dictionary.Add throw.
                            ElementCodes.Add(-el.Id, pa_pd_link.LinkId);
                            return hwPondOutlet;

                        // Headwall boundary types not listed here get no adapter; BuildStandardNodes
                        // skips the element when the adapter is null.
                        default:
                            // This is where elements with invalid positions go.
                            return null;
                    }

                case (int)DomainElementType.CrossSectionNodeElementManager:
                    // Each cross-section node gets a new adapter and the builder's infiltration
                    // consolidater, which is null in this class.
                    concreteAdapter = new CrossSectionNodeInputAdapter(el, DynamicDomainDataSet, m_swmmInputFile,
                                                                       DrainageMasterCalculator, this);
                    ((NodeSwmmInputAdapter2)concreteAdapter).InfiltrationConsolidater =
                        InfiltrationConsolidater;
                    return concreteAdapter;

                case (int)DomainElementType.PondElementManager:
                    PondSwmmInputAdapter adapter;
                    adapter = new PondSwmmInputAdapter(el, DynamicDomainDataSet, m_swmmInputFile,
                                                       DrainageMasterCalculator,
                                                       this, DrainageMasterCalculator.PipeVolumeCalculator);
                    return adapter;

                case (int)DomainElementType.PumpElementManager:
                    return new PumpSwmmInputAdapter(el, DynamicDomainDataSet, m_swmmInputFile,
                                                    DrainageMasterCalculator,
                                                    this);

                case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
                    return new VariableSpeedPumpBatterySwmmInputAdapter(el, DynamicDomainDataSet, m_swmmInputFile,
                                                                        DrainageMasterCalculator,
                                                                        this);
                case (int)DomainElementType.WetWellElementManager:
                    return new WetWellSwmmInputAdapter(el, DynamicDomainDataSet, m_swmmInputFile,
                                                       DrainageMasterCalculator,
                                                       this);
            }
            return null;
        }



        /// <summary>
        /// Consolidates infiltration data for the node adapters; the base builder has none.
        /// </summary>
        protected virtual ConduitInfiltrationConsolidater InfiltrationConsolidater { get { return null; } }

        #endregion

        #region Status Message Adapter
        /// <summary>
        /// Adds a task to the status helper
        /// </summary>
        /// <param name="taskKey"></param>
        /// <param name="count"></param>
        protected void AddTask(string taskKey, int count)
        {
            // Each AddTask is paired with an EndTask; the export loops call IncrementTask once per
            // element they process in between.
            _StatusHelper.AddTask(taskKey, count);
        }

        /// <summary>
        /// Advances the current task of the status helper
        /// </summary>
        protected void IncrementTask()
        {
            _StatusHelper.IncrementTaskStep();
        }

        /// <summary>
        /// Ends the current task of the status helper
        /// </summary>
        protected void EndTask()
        {
            _StatusHelper.EndTask();
        }

        private void InitializeNodePositions(CalcOptionsSwmmInputAdapter calcOps)
        {
            // One running counter covers the four lists in this order, so a node's position is its
            // place across manholes, then outfalls, dividers and storage nodes. For example, in
            // full-report mode, manholes [10, -1, 12] and outfalls [20] give 10 → 0, 12 → 2 and 20
            // → 3.
            int nodePosition = 0;
            SetNodePositionsForElementList(ref nodePosition, Manholes, calcOps);
            SetNodePositionsForElementList(ref nodePosition, Outfalls, calcOps);
            SetNodePositionsForElementList(ref nodePosition, Dividers, calcOps);
            SetNodePositionsForElementList(ref nodePosition, StorageNodes, calcOps);
        }

        private void SetNodePositionsForElementList(ref int nodePosition, IList elementIDs, CalcOptionsSwmmInputAdapter calcOps)
        {
            for (int i = 0; i < elementIDs.Count; i++)
            {
                int elementID = (int)elementIDs[i];
                // In full-report mode every slot is kept, including -1 placeholders, which get no
                // table entry.
                if (calcOps.NodeReportType == ReportTypeMode.All)
                {
                    if (elementID != -1)
                    {
                        m_TempNodesTable.Add(elementID, nodePosition);
                    }
                    ++nodePosition;
                 }
                else if (calcOps.NodeReportType == ReportTypeMode.SelectionSet)
                {
                    // In selection mode only selected ids take positions, packed from the counter.
                    // With the lists above and the selection {12, 20}, 12 → 0 and 20 → 1. Any
                    // other report mode assigns nothing.
                    if (elementID != -1 && calcOps.ReportNodeIDs.Contains(elementID))
                    {
                        m_TempNodesTable.Add(elementID, nodePosition);
                        ++nodePosition;

                    }
                }
            }
        }

        private void InitializeLinkPositions(CalcOptionsSwmmInputAdapter calcOps)
        {
            // Link positions run through conduits, pumps, orifices, weirs and outlets in that
            // order. Conduits follow the report mode. Pumps always take a slot and, unless -1, a
            // mapping. For example, in full-report mode, conduits [5, -1, 7], pumps [30] and
            // orifices [40] give 5 → 0, 7 → 2, 30 → 3 and 40 → 4.
            int linkPosition = 0;
            for (int i = 0; i < Conduits.Count; i++)
            {
                int elementID = (int)Conduits[i];

                if (elementID != -1)
                {
                    if (calcOps.LinkReportType == ReportTypeMode.All ||
                        (calcOps.LinkReportType == ReportTypeMode.SelectionSet
                        && calcOps.ReportLinkIDs.Contains(elementID)))
                    {
                        m_TempLinksTable.Add(elementID, linkPosition);
                        ++linkPosition;
                    }
                }
                else if (elementID == -1 && calcOps.LinkReportType == ReportTypeMode.All)
                {
                    ++linkPosition;
                }

            }
            for (int i = 0; i < Pumps.Count; i++)
            {
                int elementID = (int)Pumps[i];
                if (elementID != -1)
                {
                    m_TempLinksTable.Add(elementID, linkPosition);
                }
                ++linkPosition;
            }
            // Orifices, weirs and outlets take neither slots nor mappings in selection mode, so
            // they get no report position there.
            for (int i = 0; i < Orifices.Count; i++)
            {
                int elementID = (int)Orifices[i];
                if (calcOps.LinkReportType == ReportTypeMode.All)
                {
                    if (elementID != -1)
                    {
                        m_TempLinksTable.Add(elementID, linkPosition);
                    }
                    ++linkPosition;
                }
            }
            for (int i = 0; i < Weirs.Count; i++)
            {
                int elementID = (int)Weirs[i];
                if (calcOps.LinkReportType == ReportTypeMode.All)
                {
                    if (elementID != -1)
                    {
                        m_TempLinksTable.Add(elementID, linkPosition);
                    }
                    ++linkPosition;
                }
            }
            for (int i = 0; i < Outlets.Count; i++)
            {
                int elementID = (int)Outlets[i];
                if (calcOps.LinkReportType == ReportTypeMode.All)
                {
                    if (elementID != -1)
                    {
                        m_TempLinksTable.Add(elementID, linkPosition);
                    }
                    ++linkPosition;
                }
            }
            //used later to record what link positions a pump has
            HmIDCollection elementIDs = DynamicDomainDataSet.StandardPumpElementManager.ElementIDs();
            // Each pump that is not cached inactive, has a recorded downstream link and has no
            // position yet takes that link's position. In full-report mode the link must already
            // be in the table, because a missing entry unboxes null and throws. In selection mode
            // the pump is mapped only if its link was selected.
            for (int i = 0; i < elementIDs.Count; i++)
            {
                int pumpID = elementIDs[i];
                if (!m_InactiveElements.Contains(pumpID) && m_PumpLinkTable.Contains(pumpID))
                {
                    int elementID = (int)m_PumpLinkTable[pumpID];
                    if (elementID != -1)
                    {
                        if (!m_TempLinksTable.Contains(pumpID))
                        {
                            if (calcOps.LinkReportType == ReportTypeMode.All)
                            {
                                int position = (int)m_TempLinksTable[elementID];
                                m_TempLinksTable.Add(pumpID, position);
                            }
                            else if (calcOps.LinkReportType == ReportTypeMode.SelectionSet)
                            {
                                if (m_TempLinksTable.Contains(elementID))
                                {
                                    int position = (int)m_TempLinksTable[elementID];
                                    m_TempLinksTable.Add(pumpID, position);
                                }
                            }
                        }
                    }
                }
            }
            // Dummy conduits take the position of their pump element
            ArrayList elementTable = new ArrayList(DummyPumpConduits.Keys);
            // A dummy conduit that already has a position keeps it. In full-report mode it takes
            // its pump's table value. In selection mode it is mapped only if its pump is.
            for (int i = 0; i < elementTable.Count; i++)
            {
                int dCond = (int)elementTable[i];
                int elementID = (int)DummyPumpConduits[dCond];

                if (calcOps.LinkReportType == ReportTypeMode.All)
                {
                    if (!m_TempLinksTable.ContainsKey(dCond))
                    {
                        m_TempLinksTable.Add(dCond, m_TempLinksTable[elementID]);
                    }
                }
                else if (calcOps.LinkReportType == ReportTypeMode.SelectionSet)
                {
                    if (m_TempLinksTable.Contains(elementID) &&
                        !m_TempLinksTable.ContainsKey(dCond))
                    {
                        m_TempLinksTable.Add(dCond, m_TempLinksTable[elementID]);
                    }
                }
            }
        }

        private bool NeedToComputeCatchments()
        {
            // Selects catchments that are active in the topology and whose runoff method is not
            // rational, and returns true if there is at least one. For example, three active
            // catchments that are all rational give false. The selected id collection is disposed
            // in finally.
            IDomainElementManager mgr = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField runoffField = mgr.DomainElementField("RunoffMethodType",
                                                      "Hydrologic");
            IField activeTopologyField = mgr.DomainElementField("HMIActiveTopologyIsActive",
                                                              "HMIActiveTopology");

            FilterContextCollection fcc = new FilterContextCollection();
            fcc.Add(activeTopologyField, ComparisonOperator.EqualTo, true);
            fcc.Add(runoffField, ComparisonOperator.NotEqualTo, (int)RunoffMethodTypeEnum.RationalMethodType);

            HmIDCollection col = null;
            int cnt = 0;
            try
            {
                col = (HmIDCollection)mgr.SelectElementIDs(new SortContextCollection(), fcc);
                cnt = col.Count;
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref col);
            }
            return cnt > 0;
        }

        private void BuildDiversionLinksCache()
        {
            _DiversionLinkPropertiesBuilder = new DiversionLinkPropertiesBuilder();
            _DiversionLinkPropertiesBuilder.BuildDiversionPropertiesForAllConduitsWithDiversions(DynamicDomainDataSet);
        }

        /// <summary>
        /// Checks the used storm events and returns true or false if the storm event of
        /// the id is used in the swmm 5 file
        /// </summary>
        /// <param name="stormEventId"></param>
        /// <returns></returns>
        private bool CheckIfStormEventUsed(int stormEventId)
        {
            ISupportElementManager mgr = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            // The used-storm set is built on the first call and kept for the builder's lifetime.
            // It holds the storm event of the active scenario's rainfall runoff alternative and
            // the local storm of every catchment that uses local rainfall. It also holds the local
            // storms of manholes, outfalls and wet wells that apply an RTK unit hydrograph with
            // local rainfall.
            if (m_stormEventUsedMap == null)
            {
                m_stormEventUsedMap = new Hashtable();
                int scenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
                IScenario scenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(scenarioID);
                int altID = scenario.AlternativeID((int)(AlternativeType.RainfallRunoffAlternative));

                IField activeStormField = DynamicDomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative);
                object stormEvent = activeStormField.GetValue(altID);
                if (stormEvent != null)
                {
                    m_stormEventUsedMap.Add((string)stormEvent, 0);
                }

                IField field2 = DynamicDomainDataSet.FieldManager.DomainElementField(
                "RainfallRunoff_UseLocalRainfall",
                (int)AlternativeType.RainfallRunoffAlternative, (int)DomainElementType.CatchmentElementManager);
                IDictionary useLocalDictionary = field2.GetValues();

                IField field3 = DynamicDomainDataSet.FieldManager.DomainElementField(
                "RainfallRunoff_StormEventID",
                (int)AlternativeType.RainfallRunoffAlternative, (int)DomainElementType.CatchmentElementManager);
                IDictionary stormIDDictionary = field3.GetValues();
                Support.Support.HmIDCollection boundaryIDCollection = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();
                foreach (int boundaryID in boundaryIDCollection)
                {
                    // Each catchment id must have a use-local value, because a missing one unboxes
                    // null and throws. Null storm ids are ignored, and repeated ones are added
                    // only once.
                    if ((bool)useLocalDictionary[boundaryID])
                    {
                        string stormEventID = (string)stormIDDictionary[boundaryID];
                        if (stormEventID != null)
                        {
                            if (!m_stormEventUsedMap.Contains(stormEventID))
                            {
                                m_stormEventUsedMap.Add(stormEventID, 0);
                            }
                        }
                    }
                }

                CheckRTKStormEventForElementType((int)DomainElementType.ManholeElementManager);
                CheckRTKStormEventForElementType((int)DomainElementType.OutfallElementManager);
                CheckRTKStormEventForElementType((int)DomainElementType.WetWellElementManager);
            }

            // then get the field value
            IField resultField = mgr.SupportElementField(
                "StormEventsCollection");
            // A group counts as used as soon as any row's storm identifier is in the set. A group
            // with no rows returns false.
            ICollectionFieldListManager stormListMgr =
                (ICollectionFieldListManager)resultField.GetValue(stormEventId);

            IField resultField2 = stormListMgr.Field("StormEventsCollection_StormIdentifier");
            for (int i = 0; i < stormListMgr.Count; ++i)
            {
                string stormEventGuid = (string)resultField2.GetValue(i);
                if (m_stormEventUsedMap.Contains(stormEventGuid))
                {
                    return true;
                }
            }

            return false;
        }

        private void CheckRTKStormEventForElementType(int domainElementType)
        {
            IField field = DynamicDomainDataSet.FieldManager.DomainElementField(
                "InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet",
                (int)AlternativeType.InfiltrationAndInflowAlternative, domainElementType);

            IField field1 = DynamicDomainDataSet.FieldManager.DomainElementField(
            "RainfallRunoff_UseLocalRainfall",
            (int)AlternativeType.RainfallRunoffAlternative, domainElementType);

            IField field2 = DynamicDomainDataSet.FieldManager.DomainElementField(
                "RainfallRunoff_StormEventID",
                (int)AlternativeType.RainfallRunoffAlternative, domainElementType);

            // Reads the full value maps of all three fields for one element type.
            // CreateNodeRTKUnitHydrographUsedStormEventMap looks up the same element id key in
            // each map.
            IDictionary applyRTKUnitHydrographDictionary = field.GetValues();
            IDictionary useLocalDictionary = field1.GetValues();
            IDictionary localStormIDDictionary = field2.GetValues();
            CreateNodeRTKUnitHydrographUsedStormEventMap(applyRTKUnitHydrographDictionary, useLocalDictionary, localStormIDDictionary);
        }

        /// <summary>
        /// Adds the local storm events of the elements that apply an RTK unit hydrograph.
        /// </summary>
        /// <param name="applyRTKMap"></param>
        /// <param name="useLocalMap"></param>
        /// <param name="localStormIDMap"></param>
        private void CreateNodeRTKUnitHydrographUsedStormEventMap(IDictionary applyRTKMap, IDictionary useLocalMap, IDictionary localStormIDMap)
        {
            IDictionaryEnumerator applyIdEnum = applyRTKMap.GetEnumerator();
            while (applyIdEnum.MoveNext())
            {
                // Only elements flagged to apply the RTK unit hydrograph are examined. Each of
                // them needs an entry in useLocalMap, because a missing one unboxes null and
                // throws.
                if ((bool)applyIdEnum.Value)
                {
                    bool utilize = (bool)useLocalMap[applyIdEnum.Key];
                    if (utilize)
                    {
                        object stormID = localStormIDMap[applyIdEnum.Key];
                        if (stormID != null)
                        {
                            string guid = (string)stormID;
                            if (!m_stormEventUsedMap.Contains(guid))
                            {
                                m_stormEventUsedMap.Add(guid, 0);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Public Accessor Methods
        protected Hashtable DummyPumpConduits
        {
            get { return m_DummyPumpConduits; }
        }

        /// <summary>
        /// Sets the unit for the file as a whole
        /// </summary>
        /// <param name="unitSystem"></param>
        public void SetCalculationUnitSystem(UnitSystemIndex unitSystem)
        {
            // Replaces, on the shared input file, the unit system given to the constructor.
            m_swmmInputFile.UnitSystem = unitSystem;
        }

        public string CompositeEqtPath
        {
            set { m_stringCompositeEqtPath = value; }
            get { return m_stringCompositeEqtPath; }
        }

        public string HygPath
        {
            set { m_stringHygPath = value; }
            get { return m_stringHygPath; }
        }

        public string CulvertEqtPath
        {
            set { m_stringCulvertEqtPath = value; }
            get { return m_stringCulvertEqtPath; }
        }

        public bool HasMessages
        {
            get
            {
                // Returns true as soon as the notification list has any entry, warnings included.
                if (m_userNotifications.Count > 0)
                    return true;
                return false;
            }
        }

        public Hashtable IdToLabelMap
        {
            get { return m_IdToLabelMap; }
        }

        public ArrayList TempIDToElement
        {
            get { return m_TempIDToElementList; }
        }

        public Hashtable NodeIDCatchmentMap
        {
            get { return m_NodeIDCatchmentIDs; }
        }

        public bool HasCorrectOutfall
        {
            get { return m_boolHasCorrectOutfall; }
            set { m_boolHasCorrectOutfall = value; }
        }

        public string Name
        {
            get { return "GarvivikSwmmInputBuilder"; }
        }

        public virtual string Label
        {
            get { return TextManager.Current["hmts.ExportingToSWMMv5"]; }
        }

        protected bool IsActive(IDomainElement el)
        {
            // An id already cached as inactive returns false without reading the field. An
            // inactive result is cached, but an active one is read again on the next call. The
            // field value must be a non-null bool.
            if (m_InactiveElements.Contains(el.Id))
                return false;
            IField field = el.DomainElementField("HMIActiveTopologyIsActive",
                                                 "HMIActiveTopology");
            bool isActive = (bool)field.GetValue(el.Id);
            if (!isActive)
                m_InactiveElements.Add(el.Id);


            return isActive;
        }

        protected bool IsActiveLink(IDomainElement el)
        {
            // A link is inactive if either end node was already found inactive; this only works
            // for nodes checked earlier, so nodes must be built before links. A link with a blank
            // end node is told with the blank reference check (as the catchments' land uses) and
            // is not exported.
            object startNode = m_StartIDField.GetValue(el.Id);
            if (startNode == null)
                return SwmmValidatorLibrary.Instance[MessageKeys.FieldNotBlank].Validate(el.Id, el.DomainElementTypeID, startNode, "HMITopologyStartNodeID");
            if (m_InactiveElements.Contains((int)startNode))
                return false;
            object stopNode = m_StopIDField.GetValue(el.Id);
            if (stopNode == null)
                return SwmmValidatorLibrary.Instance[MessageKeys.FieldNotBlank].Validate(el.Id, el.DomainElementTypeID, stopNode, "HMITopologyStopNodeID");
            if (m_InactiveElements.Contains((int)stopNode))
                return false;
            return IsActive(el);
        }

        protected void CheckCancelled()
        {
            // Notifications are cleared and m_IsCancelled is set before throwing, so Cancelled
            // reads true afterwards. BuildFile's finally still purges the shared state, and no
            // file is written.
            if (this._StatusHelper.IsCancelled)
            {
                m_userNotifications.Clear();
                m_IsCancelled = true;
                throw new EngineCancelException(TextManager.Current["SwmmExportCancel"]);
            }
        }

        protected virtual string CalcOptionEngineName
        {
            get
            {
                return "CivilStormDynamicEngine";
            }
        }

        protected DynamicDomainDataSet DynamicDomainDataSet
        {
            get { return m_DomainDataSet; }
        }

        protected IHydrologyHydraulicsRunner DrainageMasterCalculator
        {
            get { return m_calculatorDrainageMaster; }
        }
        
        protected ICatchmentCalculator CatchmentCalculator
        {
            // Reads through the runner on every access, so the runner passed to the constructor
            // must not be null.
            get { return DrainageMasterCalculator.CatchmentCalculator; }
        }

        protected string OutputFile
        {
            get { return m_stringOutputFile; }
            set { m_stringOutputFile = value; }
        }

        protected ModelingElementCollection PondOutletStructures
        {
            get { return m_PondOutletStructures; }
        }

        protected IList<IOutletStructureTopologyData> UpstreamPondDownstreamLinkDataManager
        {
            get { return m_DataManager; }
        }

        protected Hashtable UpstreamDownstreamMap
        {
            get { return m_UpstreamDownstreamMap; }
        }

        public SwmmInputFile SwmmInputFile
        {
            get { return m_swmmInputFile; }
        }

        public ArrayList UserNotificationList
        {
            get { return m_userNotifications; }
        }

        public Dictionary<int, int> ElementCodes
        {
            get { return _ElementCode; }
        }

        protected IUserNotificationManager UserNotifications
        {
            get { return m_managerUserNotifications; }
        }

        IDictionary NumericFormatterMap
        {
            get { return m_dictionaryNumericFormatterMap; }
        }

        object OwnerWindow
        {
            get { return m_objectOwnerWindow; }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Holds the list of adapters that will be used to translate elements
        /// </summary>
        public SwmmOutputAdapterFactory ExporterFactory
        {
            get
            {
                // Created on first read when none was set. The properties below cache the adapters
                // built from it, so replacing the factory later does not replace adapters that
                // already exist.
                if (_ExporterFactory == null)
                {
                    _ExporterFactory = new SwmmOutputAdapterFactory2();
                }
                return _ExporterFactory;
            }
            set 
            {
                _ExporterFactory = value;
            }
        }

        /// <summary>
        /// Map of the boundary elements that have inflows
        /// </summary>
        public BoundaryElementsWithInflowsMap BoundaryElementsInflowsMap
        {
            get
            {
                if (this._BoundaryElementsWithInflowsMap == null)
                {
                    this._BoundaryElementsWithInflowsMap = new BoundaryElementsWithInflowsMap();
                }
                return _BoundaryElementsWithInflowsMap;
            }
        }

        public IList<LIDResult> LIDsWithOutputFiles
        {
            get
            {
                if (this._LIDsWithOutputFile == null)
                {
                    this._LIDsWithOutputFile = new List<LIDResult>();
                }
                return this._LIDsWithOutputFile;
            }
        }

        public IOutfallBuilder OutfallAdapter { get { return this._OutfallSwmmInputAdapter; } }

        public GutterSwmmInputAdapter GutterAdapter { get { return this._GutterSwmmInputAdapter; } }

        public DividerSwmmInputAdapter DividerAdapter 
        {
            get 
            {
                // The divider, manhole, catch basin and headwall adapters are each created once
                // and reused for every element of their kind.
                if (_DividerInputAdapter == null)
                {
                    _DividerInputAdapter 
                        = new DividerSwmmInputAdapter(DynamicDomainDataSet, SwmmInputFile, this.DrainageMasterCalculator, this);
                }
                return _DividerInputAdapter;
            }
        }

        public GarvivikElementSwmmInputAdapter ManholeAdapter
        {
            get
            {
                if (_ManholeInputAdapter == null)
                {
                    _ManholeInputAdapter = this.ExporterFactory.GetManholeInputAdapter(DynamicDomainDataSet,
                                                                   SwmmInputFile,
                                                                   this.DrainageMasterCalculator,
                                                                   this,
                                                                   this.InfiltrationConsolidater);
                }
                return _ManholeInputAdapter; 
            }
        }

        public IElementExporterAdapter LateralAdapter 
        {
          get
            {
                if (
                    this._LateralSwmmInputAdapter == null
                    )
                {
                    _LateralSwmmInputAdapter
                        = this.ExporterFactory.GetLateralInputBuilder(DynamicDomainDataSet,
                                                                      SwmmInputFile,
                                                                      this.DrainageMasterCalculator,
                                                                      this);
                }
                return _LateralSwmmInputAdapter;
            }
        }

        public CatchbasinSwmmInputAdapter CatchBasinAdapter
        {
            get
            {
                if (_CatchBasinSwmmInputAdapter == null)
                {
                    _CatchBasinSwmmInputAdapter = new CatchbasinSwmmInputAdapter(
                        null, DynamicDomainDataSet, SwmmInputFile,
                       this.DrainageMasterCalculator, this);
                    // The catch basin adapter gets the infiltration consolidater only when it is
                    // first created, so an override must return its value by that time.
                    this._CatchBasinSwmmInputAdapter.InfiltrationConsolidater =
                        InfiltrationConsolidater;
                }
                return _CatchBasinSwmmInputAdapter;
            }
        }

        public HeadwallAsCrossSectionSwmmInputAdapter HeadwallIntermediateAndCrossSectionInputAdapter
        {
            get
            {
                if (_HeadwallAsCrossSectionInputAdapter == null)
                {
                    _HeadwallAsCrossSectionInputAdapter = new HeadwallAsCrossSectionSwmmInputAdapter(DynamicDomainDataSet, SwmmInputFile,
                                                                                DrainageMasterCalculator, this);
                }
                return _HeadwallAsCrossSectionInputAdapter;
            }
        }

        public HeadwallAsPondOutletSwmmInputAdapter HeadwallPondOutletInputAdapter
        {
            get
            {
                if (_HeadwallAsPondOutletInputAdapter == null)
                {
                    _HeadwallAsPondOutletInputAdapter
                        = new HeadwallAsPondOutletSwmmInputAdapter(DynamicDomainDataSet,
                                                                      SwmmInputFile,
                                                                      this.DrainageMasterCalculator, this);
                }
                return _HeadwallAsPondOutletInputAdapter; 
            }
        }

        public IOutfallBuilder HeadwallOutfallInputAdapter
        {
            get
            {
                if (_HeadwallAsOutfallInputAdapter == null)
                {
                    _HeadwallAsOutfallInputAdapter
                        = this.ExporterFactory.GetHeadwallAsOutfallInputBuilder(DynamicDomainDataSet,
                                                                      SwmmInputFile,
                                                                      this.DrainageMasterCalculator,
                                                                      this);
                }
                return _HeadwallAsOutfallInputAdapter; 
            }
        }

        public TapNodeSwmmInputAdapter TapNodeAdapter
        {
            get
            {
                if ( _TapNodeInputAdapter == null)
                {
                    _TapNodeInputAdapter 
                        = new TapNodeSwmmInputAdapter(DynamicDomainDataSet,
                                                      SwmmInputFile,
                                                                      this.DrainageMasterCalculator, 
                                                                      this);
                }
                return _TapNodeInputAdapter;
            }
        }

        public ConduitSegmentedInputAdapter SegmentedConduitAdapter
        {
            get
            {
                if (_SegmentedConduitAdapter == null)
                {
                    _SegmentedConduitAdapter
                        = new ConduitSegmentedInputAdapter(DynamicDomainDataSet,
                                                            SwmmInputFile,
                                                            this.DrainageMasterCalculator,
                                                            this,
                                                            this.GravityLinkSegmenter);
                }
                return _SegmentedConduitAdapter;
            }
        }

        public ChannelSegmentedSwmmInputAdapter SegmentedChannelAdapter
        {
            get
            {
                if (_SegmentedChannelAdapter == null)
                {
                    _SegmentedChannelAdapter
                        = new ChannelSegmentedSwmmInputAdapter(DynamicDomainDataSet,
                                                                SwmmInputFile,
                                                                this.DrainageMasterCalculator,
                                                                this,
                                                                this.GravityLinkSegmenter);
                }
                return _SegmentedChannelAdapter;
            }
        }

        /// <summary>
        /// Returns the TapNodeElevationHandler associated with the current project
        /// </summary>
        public TapNodeElevationHandler TapElevationHandler
        {
            get
            {
                if (_TapElevationHandler == null)
                {
                    _TapElevationHandler = new TapNodeElevationHandler(DynamicDomainDataSet);
                }
                return _TapElevationHandler;
            }
        }

        public IEpaCatchmentExportAdapter EpaCatchmentAdapter
        {
            get { return this._EpaCatchmentInputAdapter; }
        }

        /// <summary>
        /// Position -> orificeId
        /// </summary>
        public IList Orifices 
        {
            get { return m_Orifices; }
        }
        
        /// <summary>
        /// Position -> WeirId
        /// </summary>
        public IList Weirs
        {
            get { return m_Weirs; }
        }

        public IList Outlets
        {
            get { return m_Outlets; }
        }

        public IList Conduits
        {
            get { return m_Conduits; }
        }

        public IList Pumps
        {
            get { return m_Pumps; }
        }

        public IList Manholes
        {
            get { return m_Manholes; }
        }

        public IList Outfalls
        {
            get { return m_Outfalls; }
        }

        public IList StorageNodes
        {
            get { return m_StorageNodes; }
        }

        public IList Dividers
        {
            get { return this.m_Dividers; }
        }

        public IDictionary<int, DiversionLinkProperties> DiversionLinks
        {
            // Throws a NullReferenceException until BuildDiversionLinksCache has run in
            // ExportNodes.
            get { return this._DiversionLinkPropertiesBuilder.StartIDToDiversionLinkProperties; }
        }

        public bool Cancelled { get { return m_IsCancelled; } }

        /// <summary>
        /// Maps the adapter IDomainElement to SWMM5 element Ids so that if
        /// more than one hydrograph of the same sub-catchment id needs
        /// to be written, it can be stored here.
        /// </summary>
        public IDictionary UnitHydrographRainGageMap
        {
            get
            {
                // Created empty on first read and then kept for the builder's lifetime, like the
                // other pattern maps below.
                if (m_unitHydrographRainGageMap == null)
                {
                    m_unitHydrographRainGageMap = new Hashtable();
                }
                return m_unitHydrographRainGageMap;
            }
        }

        /// <summary>
        /// Track list of Pattern Objects - Unit Hydrograph time offsets already written to SWMM,
        /// and those IDs have been consolodated preferred over the local Rainfall time offset text ids.
        /// </summary>
        public IDictionary PatternIdTypeAddedToSWMMMap
        {
            get
            {
                if (m_patternIdTypeAddedToSWMMMap == null)
                {
                    m_patternIdTypeAddedToSWMMMap = new Hashtable();
                }
                return m_patternIdTypeAddedToSWMMMap;
            }
        }

        /// <summary>
        /// Track list of Pattern Objects that copy "All Ones" from GlobalPattern "1.00" pattern for the Rainfall Unit Hydrographs
        /// If it has been set to 1.00, then the local pattern time is overridded with the global pattern, and the duplicate
        /// pattern can be removed.
        /// </summary>
        public IDictionary PatternIdTypeAllOneMap
        {
            get
            {
                if (m_patternIdTypeAllOneMap == null)
                {
                    m_patternIdTypeAllOneMap = new Hashtable();
                }
                return m_patternIdTypeAllOneMap;
            }
        }

        /// <summary>
        /// Track list of Pattern Objects which have Hourly Rain, Intensity, and Wind speed components which can be RECYCLED.
        /// </summary>
        public IDictionary PatternIdHourlyDataInterpolatedMap
        {
            get
            {
                if (m_patternIdHourlyDataInterpolatedMap == null)
                {
                    m_patternIdHourlyDataInterpolatedMap = new Hashtable();
                }
                return m_patternIdHourlyDataInterpolatedMap;
            }
        }

        public string GlobalStormEventLabel
        {
            get { return _RainfallDataMap.GlobalStormEventLabel; }
        }

        public SWMMRainfallDataMap RainfallDataMap { get { return _RainfallDataMap; } }

        public string GetStormEventLabel(string stormEventGuid)
        {
            return _RainfallDataMap.GetStormEventLabel(stormEventGuid);
        }

        /// <summary>
        /// Use this method to keep around a small set of elements
        /// so that the calling program can know if a given element
        /// is has had its position written in the create adapters
        /// </summary>
        /// <param name="elementID"></param>
        public void ElementCreated(int elementID)
        {
            this._CreatedElements.Add(elementID);
        }

        /// <summary>
        /// Use this method to keep around a small set of elements
        /// so that the calling program can know if a given element
        /// is already written to the outputfile or not
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public bool ElementHasBeenCreated(int elementID)
        {
            return this._CreatedElements.Contains(elementID);
        }

        public bool FixedPatternCreated
        {
            get { return m_fixedPatternCreated; }
            set { m_fixedPatternCreated = value; }
        }

        public GravityLinkSegmenter GravityLinkSegmenter
        {
            get
            {
                if (_GravityLinkSegmenter == null)
                {
                    // Created with this builder. The segmented conduit and channel adapters both
                    // receive this one instance.
                    _GravityLinkSegmenter = new GravityLinkSegmenter(this);
                }
                return _GravityLinkSegmenter;
            }
        }
        #endregion

        #region US Climate Files

        /// <summary>
        /// The file sits in the user's temp folder under a fixed name, so builds share it.
        /// </summary>
        // The message keys the wet-weather inflow adapter reports a storm event group's missing rain data
        // and an unselected group under.
        public const int RAIN_DATA_NOT_FOUND = (int)MessageKeys.RainDataNotFound;
        /// <summary>
        /// Both values are the integer codes of their MessageKeys members.
        /// </summary>
        public const int RAIN_GROUP_NONE_SELECTED = (int)MessageKeys.RainGroupNoneSelected;

        public const string USClimateFileName = "TempUSClimateFile.$$.tmp.clim";

        /// <summary>
        /// Static, so it can be called without a builder. It deletes the climate file only when
        /// that file exists.
        /// </summary>
        public static void PurgeTempClimateFile()
        {
            string path = GetUSClimateFilePath();

            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static string GetUSClimateFilePath()
        {
            // Path.GetTempPath returns the current user's temp folder, so every build by the same
            // user resolves to the same file.
            return Path.Combine(Path.GetTempPath(), USClimateFileName);
        }
        #endregion
    }
}
