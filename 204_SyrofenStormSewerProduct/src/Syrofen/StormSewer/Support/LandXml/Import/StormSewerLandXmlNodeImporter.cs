/*
 * Turns LandXML structure elements into storm sewer node elements: manholes, catch basins,
 * outfalls, junction chambers, cross-section nodes, headwalls and tap nodes. CreateElement picks
 * the element type from LandXML values. The SetLabel, SetIsActive and SetData overrides then write
 * label, activity, network name, geometry, elevations and type-specific data into fields that
 * InitializeFields resolved per alternative. Tap nodes use their own fields and only queue their
 * reference link and rim elevation with the shared StormSewerLandXmlTapImporter, which does the
 * elevation work later. Each node's converted point is kept by ID for GetPointFromID.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.Support.Units;
using System.Collections.Generic;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
    public class StormSewerLandXmlNodeImporter : StormSewerLandXmlDomainElementImporter
    {
        #region Member Variables

        /// <summary>
        /// Maps each node ID to the GeometryPoint built in SetGeometryData; Hashtable.Add throws if
        /// the same ID is processed twice.
        /// </summary>
        protected Hashtable m_IDPointMap = new Hashtable();

        /// <summary>
        /// Holds the invert elevation field for cross-section nodes. It is kept apart from
        /// AlternativeFields, where the same key is already registered for gravity nodes.
        /// </summary>
        private Dictionary<string, IEditField> _CrossSectionAlternativeFields = new Dictionary<string, IEditField>();
        /// <summary>
        /// Same arrangement for the headwall invert elevation field.
        /// </summary>
        private Dictionary<string, IEditField> _HeadwallAlternativeFields = new Dictionary<string, IEditField>();

        /// <summary>
        /// Maps a normalized culvert inlet coefficient label (trimmed, upper case) to its support
        /// element ID; CulvertCoefficientLabelToIdMap builds it lazily.
        /// </summary>
        private Dictionary<string, int> _CulvertInletCoefficientLabelToIdMap;

        private ISupportElementManager _CulvertInletCoefficientManager;
        /// <summary>
        /// Shared with the code that later calls PopulateDelayedTapData; this class only feeds it
        /// taps.
        /// </summary>
        private StormSewerLandXmlTapImporter m_TapImporter;
        /// <summary>
        /// Tap node fields are looked up directly in InitializeFields. The tap branches of
        /// SetLabel, SetIsActive, SetUDXData and SetGeometryData write through them instead of
        /// AlternativeFields.
        /// </summary>
        private IEditField _TapLabelField;
        private IEditField _TapIsActiveField;
        private IEditField _TapGeometryField;
        private IEditField _TapNetworkField;



        #endregion

        #region Constructors

        public StormSewerLandXmlNodeImporter(IDomainDataSet dataSet, List<IUserNotification> notificationList,
                                             StormSewerLandXmlTapImporter tapImporter)
            : base(dataSet, notificationList)
        {
            m_TapImporter = tapImporter;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the point SetGeometryData stored for a node ID, so it only finds nodes that have
        /// already been imported.
        /// </summary>
        public GeometryPoint GetPointFromID(int id)
        {
            return (GeometryPoint)m_IDPointMap[id];
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Network name and geometry are written for every node type. Elevation and structure data
        /// depend on the type CreateElement chose, and SetMXData adds catch basin and headwall
        /// extras last.
        /// </summary>
        protected override void SetData()
        {
            SetUDXData();
            SetGeometryData();

            switch (CurrentDomainElementType)
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.JunctionChamberElementManager:
                    // LandXML rim elevation becomes ground elevation, and sump elevation becomes
                    // invert elevation.
                    SetValue("Physical_GroundElevation", "elevRim");
                    SetValue("Physical_InvertElevation", "elevSump");
                    SetStructureSpecificData();
                    break;

                case DomainElementType.OutfallElementManager:
                    SetValue("Physical_GroundElevation", "elevRim");
                    SetValue("Physical_InvertElevation", "elevSump");
                    break;

                case DomainElementType.CrossSectionNodeElementManager:
                    SetValue("Physical_GroundElevation", "elevRim");
                    // Cross-section nodes route invert elevation through their own field
                    // dictionary rather than the gravity-node field in AlternativeFields.
                    SetValue("Physical_InvertElevation", "elevSump",_CrossSectionAlternativeFields);
                    break;
                case DomainElementType.Headwall:
                    SetValue("Physical_GroundElevation", "elevRim");
                    SetValue("Physical_InvertElevation", "elevSump", _HeadwallAlternativeFields);
                    break;
                case DomainElementType.TapNodeElementManager:
                    // Tap nodes get no elevation fields here; SetTapData only queues them for the
                    // tap importer.
                    SetTapData();
                    break;
            }

            SetMXData();
        }

        private void SetUDXData()
        {
            // Tap nodes write the network label into the tap-specific field and skip the shared
            // one.
            if (CurrentDomainElementType == DomainElementType.TapNodeElementManager)
            {
                _TapNetworkField.SetValue(CurrentID, NetworkElement.Label);
                return;
            }

            AlternativeFields["LandXML_PipeNetwork"].SetValue(CurrentID, NetworkElement.Label);
        }

        private void SetGeometryData()
        {
            double x = (double) LandXmlElement.GetValue("X");
            double y = (double) LandXmlElement.GetValue("Y");

            // X and Y are converted from the project's linear working unit into feet; with meters,
            // for example, 30.48 becomes 100.
            Unit unit = UnitConversionManager.Current.UnitAt(Units.LinearUnit);

            x = Unit.Feet.ConvertFrom(x, unit);
            y = Unit.Feet.ConvertFrom(y, unit);

            GeometryPoint geometryPoint = new GeometryPoint(x, y);
            // The point is stored before the tap branch returns, so tap nodes are also found by
            // GetPointFromID.
            m_IDPointMap.Add(CurrentID, geometryPoint);

            if (CurrentDomainElementType == DomainElementType.TapNodeElementManager)
            {   
                _TapGeometryField.SetValue(CurrentID, geometryPoint);
                return;
            }

            AlternativeFields["HMIGeometry"].SetValue(CurrentID, geometryPoint);
        }

        protected override bool CreateElement()
        {
            // A non-blank headwall description creates a headwall even when the element is also
            // flagged as an inlet or catch basin. Each check returns CreateDomainElement's result,
            // so this path returns true only when that creation reports success.
            if (CheckIfBeAHeadwall() || CheckForCatchBasinOverride())
            {
                return true;
            }

            StructLandXmlElement.StructType structType =
                (StructLandXmlElement.StructType) LandXmlElement.GetValue("StructType");

            // isInlet overrides any StructType and makes a catch basin.
            if ((bool) LandXmlElement.GetValue("isInlet"))
            {
                structType = StructLandXmlElement.StructType.Inlet;
            }

            // Manhole is the fallback for a StructType that the switch does not list.
            DomainElementType type = DomainElementType.ManholeElementManager;

            switch (structType)
            {
                case StructLandXmlElement.StructType.Circular:
                case StructLandXmlElement.StructType.Rectangular:
                    type = DomainElementType.ManholeElementManager;
                    break;
                case StructLandXmlElement.StructType.Inlet:
                    type = DomainElementType.CatchBasinElementManager;
                    break;
                case StructLandXmlElement.StructType.Outlet:
                    type = DomainElementType.OutfallElementManager;
                    break;
                case StructLandXmlElement.StructType.Connection:

                    // A connection structure with a tap reference link becomes a tap node;
                    // otherwise it becomes a junction chamber.
                    if(IsTapNode())
                    {
                        type = DomainElementType.TapNodeElementManager;
                        break;
                    }

                    type = DomainElementType.JunctionChamberElementManager;
                    break;
            }

            return CreateDomainElement(type);
        }

        protected override void SetLabel()
        {
            // Tap node labels go through the tap label field looked up in InitializeFields instead
            // of the base handling.
            if(CurrentDomainElementType == DomainElementType.TapNodeElementManager)
            {
                _TapLabelField.SetValue(CurrentID, CurrentLabel);
                return;
            }

            base.SetLabel();
        }
         
        private bool IsTapNode()
        {
            // An empty or missing string, or a non-string value, counts as no tap link.
            string referenceLinkLabel = LandXmlElement.GetValue("tapreferencelink") as string;
            return !String.IsNullOrEmpty(referenceLinkLabel);
        }

        protected bool CheckForCatchBasinOverride()
        {
            // The catchbasin value is read only when present, and a true value forces a catch
            // basin.
            if (LandXmlElement.GetValue("catchbasin") != null)
            {
                bool isCatchBasin = (bool) LandXmlElement.GetValue("catchbasin");
                if (isCatchBasin)
                {
                    return CreateDomainElement(DomainElementType.CatchBasinElementManager);
                }
            }

            // isInlet is cast to bool without a null check, so each element is expected to carry
            // it.
            if ((bool) LandXmlElement.GetValue("isInlet"))
            {
                return CreateDomainElement(DomainElementType.CatchBasinElementManager);
            }

            // False means neither override applied, or creation reported failure, and
            // CreateElement goes on to the StructType switch.
            return false;
        }

        private void SetTapData()
        {
            string referenceLinkLabel =  LandXmlElement.GetValue("tapreferencelink") as string;
            // The rim elevation is converted into feet from the elevation working unit before
            // queuing; the tap importer later compares it with computed pipe elevations.
            double elevation = (double) LandXmlElement.GetValue("elevRim");

            Unit unit = UnitConversionManager.Current.UnitAt(Units.ElevationUnit);
            // Network and reference link label are kept so the tap importer can find the link once
            // links are imported.
            m_TapImporter.AddTap(NetworkElement.Label, CurrentLabel, CurrentID, referenceLinkLabel, Unit.Feet.ConvertFrom(elevation, unit));
        }

        protected bool CheckIfBeAHeadwall()
        {
            // Whitespace-only descriptions do not make a headwall.
            if (LandXmlElement.GetValue("headwalldescription") != null)
            {
                string headwallDescription = (string)LandXmlElement.GetValue("headwalldescription");
                if (!string.IsNullOrEmpty(headwallDescription.Trim()))
                {
                    return CreateDomainElement(DomainElementType.Headwall);
                }
            }
            return false;
        }


        protected override void EstablishUnits()
        {
            // Each call goes through the SetUnit override, so matching cross-section and headwall
            // fields get the same working unit.
            SetUnit("Physical_InvertElevation", Units.ElevationUnit);
            SetUnit("Physical_GroundElevation", Units.ElevationUnit);
            SetUnit("CircularStructureType_Diameter", Units.DiameterUnit);
            SetUnit("BoxStructureType_Length", Units.LinearUnit);
            SetUnit("BoxStructureType_Width", Units.LinearUnit);
            // The maximum inflow unit follows the linear unit: liters per second for meters, cubic
            // feet per second otherwise. The step is skipped when the data set has no catch basin
            // type.
            if (DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.CatchBasinElementManager))
            {
                if (Units.LinearUnit == UnitConversionManager.UnitIndex.Meters)
                {
                    SetUnit("MaximumCapacityType_MaximumInflow", UnitConversionManager.UnitIndex.LitersPerSecond);
                }
                else
                {
                    SetUnit("MaximumCapacityType_MaximumInflow", UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                }
            }
            
            SetUnit("Physical_InvertElevation", Units.ElevationUnit);
        }

        protected override void SetUnit(String fieldLabel, UnitConversionManager.UnitIndex unit)
        {
            base.SetUnit(fieldLabel, unit);
            // Dictionaries without the label are skipped, so of the labels set here only
            // Physical_InvertElevation reaches these extra fields.
            SetUnit(_CrossSectionAlternativeFields, fieldLabel, unit);
            SetUnit(_HeadwallAlternativeFields, fieldLabel, unit);
        }

        protected void SetUnit(Dictionary<string, IEditField> dictionary, String fieldLabel, UnitConversionManager.UnitIndex unit)
        {
            if (dictionary.ContainsKey(fieldLabel))
            {
                ((IUnitizedField)dictionary[fieldLabel]).WorkingUnitIndex = unit;
            }
        }

        
        protected override void InitializeFields()
        {
            // Base fields come first. The calls below add node fields, each tied to the element
            // type that owns it and to the ID of the alternative it lives in.
            base.InitializeFields();

            // Alternative IDs are looked up once and reused by every AddField call below.
            int baseAlt = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int physID = GetAlternativeID(AlternativeType.PhysicalAlternative);
            int  compositeRoughnessID = GetAlternativeID(AlternativeType.HeadlossAlternative);
            int systemflowID = GetAlternativeID(AlternativeType.SystemFlowsAlternative);
            int udxDataID = GetAlternativeID(AlternativeType.HMIUserDefinedExtensionsAlternative);

            AddField("HMIGeometry", DomainElementType.BaseNodeElementManager, AlternativeType.HmiDataSetGeometryAlternative, baseAlt);
            AddField("Physical_InvertElevation", DomainElementType.GravityNodeElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_GroundElevation", DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_RimElevation", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_SetRimToGroundElevation", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_SetTopToGroundElevation", DomainElementType.JunctionChamberElementManager, AlternativeType.PhysicalAlternative, physID);
            
            
            AddField("CircularStructureType_Diameter", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("BoxStructureType_Length", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("BoxStructureType_Width", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("GravityStructureType", DomainElementType.GravityStructureElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_TopElevation", DomainElementType.JunctionChamberElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("HeadlossMethod", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, compositeRoughnessID);
            AddField("StandardType_StandardHeadlossCoefficient", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, compositeRoughnessID);
            AddField("LandXML_PipeNetwork", DomainElementType.BaseNodeElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, udxDataID);

        
            AddField("MaximumCapacityType_MaximumInflow", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("SystemFlows_ExternalCArea", DomainElementType.CatchBasinElementManager, AlternativeType.SystemFlowsAlternative, systemflowID);
            AddField("SystemFlows_ExternalTc", DomainElementType.CatchBasinElementManager, AlternativeType.SystemFlowsAlternative, systemflowID);
            AddField("InletType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("OnGradeType_LongitudinalSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_GutterCrossSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_GutterWidth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, physID);
            AddField("Physical_InletDescription", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, physID);

            // Tap node fields are held outside AlternativeFields. The label is a modeling element
            // field; the rest are domain element fields in their own alternatives.
            _TapLabelField = (IEditField)DomainDataSet.FieldManager.ModelingElementField("Label",
                                                                                         ModelingElementType.DomainElement,
                                                                                         (int)
                                                                                         DomainElementType.TapNodeElementManager);

            _TapIsActiveField =
                (IEditField)
                DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
                                                              (int) DomainElementType.TapNodeElementManager);

            _TapGeometryField =
                (IEditField)DomainDataSet.FieldManager.DomainElementField("HMIGeometry", (int) AlternativeType.HmiDataSetGeometryAlternative,
                                                                          (int) DomainElementType.TapNodeElementManager);

            _TapNetworkField =
                (IEditField)DomainDataSet.FieldManager.DomainElementField("LandXML_PipeNetwork", (int)AlternativeType.HMIUserDefinedExtensionsAlternative,
                                                                          (int)DomainElementType.TapNodeElementManager);

            // Invert elevation is registered again for cross-section nodes and headwalls, each
            // into its own dictionary.
            InitializeCrossSectionFields(physID);
            InitializeHeadwallFields(physID);
        }

        protected override DomainElementType BaseDomainElementType
        {
            // The node element type the base class works with.
            get { return DomainElementType.BaseNodeElementManager; }
        }

        private void InitializeCrossSectionFields(int physID)
        {
            AddField("Physical_InvertElevation", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, physID, _CrossSectionAlternativeFields);         
        }

        private void InitializeHeadwallFields(int physID)
        {
            AddField("Physical_InvertElevation", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, physID, _HeadwallAlternativeFields);

        }

        private void SetMXData()
        {
            // Only catch basins and headwalls get extras; other types get nothing here.
            switch (CurrentDomainElementType)
            {
                case DomainElementType.CatchBasinElementManager:
                    SetCatchBasinMxData();
                    break;
                case DomainElementType.Headwall:
                    SetHeadwallMxData();
                    break;
                default:
                    break;
            }
        }

        protected override void SetIsActive()
        {
            // Tap nodes are always set active, through the tap field.
            if(CurrentDomainElementType == DomainElementType.TapNodeElementManager)
            {
                _TapIsActiveField.SetValue(CurrentID, true);
                return;
            }

            base.SetIsActive();
        }

        private void SetHeadwallMxData()
        {
            string headwallDescription = (string)LandXmlElement.GetValue("headwalldescription");
            // The "(UNDEFINED)" placeholder assigns no culvert coefficient. For elements created
            // through CheckIfBeAHeadwall the description is non-blank.
            if (headwallDescription != "(UNDEFINED)")
            {
                // The key is trimmed and upper-cased to match the map. For example, " Projecting "
                // and "PROJECTING" both map to "PROJECTING" and share one support element.
                string descriptionKey = headwallDescription.Trim().ToUpper();
                int culvertCoeffId = -1;
                if (CulvertCoefficientLabelToIdMap.ContainsKey(descriptionKey))
                {
                    culvertCoeffId = CulvertCoefficientLabelToIdMap[descriptionKey];
                }
                else
                {
                    // An unseen description adds a new culvert inlet coefficient element labelled
                    // with the raw text and caches its ID. Later headwalls with the same
                    // normalized description then reuse it.
                    culvertCoeffId = CulvertInletCoeffManager.Add();
                    var labelField = (IEditField)CulvertInletCoeffManager.ModelingElementField("Label");
                    labelField.SetValue(culvertCoeffId, headwallDescription);
                    CulvertCoefficientLabelToIdMap.Add(descriptionKey, culvertCoeffId);
                }

                // The headwall's inlet description field stores the support element ID, not the
                // text.
                AlternativeFields["Physical_InletDescription"].SetValue(CurrentID, culvertCoeffId);
            }
        }

        private Dictionary<string, int> CulvertCoefficientLabelToIdMap
        {
            get
            {
                // The map is built on first use from labels already in the data set, so existing
                // coefficients are reused instead of duplicated.
                if (_CulvertInletCoefficientLabelToIdMap == null)
                {
                    InitializeCulvertCoefficientMap();
                }
                return _CulvertInletCoefficientLabelToIdMap;
            }
        }

        private void InitializeCulvertCoefficientMap()
        {
            _CulvertInletCoefficientLabelToIdMap = new Dictionary<string, int>();
            var field = (DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement,
                                                (int) SupportElementType.CulvertInletCoefficients));

            var idValueDictionary = field.GetValues();

            foreach (DictionaryEntry entry in idValueDictionary)
            {
                // Keys are normalized the same way as in SetHeadwallMxData. Two existing labels
                // that differ only in case or outer whitespace make Add throw.
                _CulvertInletCoefficientLabelToIdMap.Add(((string)entry.Value).ToUpper().Trim(), (int)entry.Key);
            }
        }

        private void SetCatchBasinMxData()
        {
            double blockage = (double)LandXmlElement.GetValue("inletcapacity");
            // A zero, negative or NaN capacity leaves the inlet type unchanged.
            if (blockage > 0.0)
            {
                double multiplier = (double)LandXmlElement.GetValue("blockagefactor");
                if (multiplier > 0)
                {
                    // The blockage factor reduces capacity by that fraction; for example, capacity
                    // 10 with factor 0.2 gives 10 - 2 = 8.
                    blockage = blockage - (blockage * multiplier);
                }
                AlternativeFields["InletType"].SetValue(CurrentID, InletType.MaximumCapacity);
                AlternativeFields["MaximumCapacityType_MaximumInflow"].SetValue(CurrentID, blockage);
            }

            double additionalflowFactor = (double)LandXmlElement.GetValue("additionalflow");
            // Each value below is written only when it is not NaN; a NaN leaves that field
            // untouched.
            if (!double.IsNaN(additionalflowFactor))
            {
                AlternativeFields["MaximumCapacityType_MaximumInflow"].SetValue(CurrentID, additionalflowFactor);
            }

            double externalcarea = (double)LandXmlElement.GetValue("externalcarea");
            if (!double.IsNaN(externalcarea))
            {
                AlternativeFields["SystemFlows_ExternalCArea"].SetValue(CurrentID, externalcarea);
            }
            double externaltc = (double)LandXmlElement.GetValue("externaltc");
            if (!double.IsNaN(externaltc))
            {
                AlternativeFields["SystemFlows_ExternalTc"].SetValue(CurrentID, externaltc);
            }

            double surfaceSlope = (double)LandXmlElement.GetValue("slopesurf");
            if (!double.IsNaN(surfaceSlope))
            {
                AlternativeFields["OnGradeType_LongitudinalSlope"].SetValue(CurrentID, surfaceSlope);
            }

            double gutterslope = (double)LandXmlElement.GetValue("gutterslope");
            if (!double.IsNaN(gutterslope))
            {
                AlternativeFields["Physical_GutterCrossSlope"].SetValue(CurrentID, gutterslope);
            }

            double gutterwidth = (double)LandXmlElement.GetValue("gutterwidth");
            if (!double.IsNaN(gutterwidth))
            {
                AlternativeFields["Physical_GutterWidth"].SetValue(CurrentID, gutterwidth);
            }
        }

        private void SetStructureSpecificData()
        {
            // Circular sets the structure type and diameter, and Rectangular sets the box type
            // with length and width; other struct types set no shape fields.
            StructLandXmlElement.StructType structType =
               (StructLandXmlElement.StructType)LandXmlElement.GetValue("StructType");

            switch (structType)
            {
                case StructLandXmlElement.StructType.Circular:
                    AlternativeFields["GravityStructureType"].SetValue(CurrentID, GravityStructureType.Circular);
                    SetValue("CircularStructureType_Diameter", "diameter");
                    break;

                case StructLandXmlElement.StructType.Rectangular:
                    AlternativeFields["GravityStructureType"].SetValue(CurrentID, GravityStructureType.Box);
                    SetValue("BoxStructureType_Length", "length");
                    SetValue("BoxStructureType_Width", "width");
                    break;
            }

            // Every manhole, catch basin and junction chamber gets the Standard headloss method
            // with the LandXML loss coefficient.
            AlternativeFields["HeadlossMethod"].SetValue(CurrentID, HeadlossMethodType.Standard);
            SetValue("StandardType_StandardHeadlossCoefficient", "lossCoeff");
        }

        private ISupportElementManager CulvertInletCoeffManager
        {
            get
            {
                // The manager is fetched on first use and cached.
                if (_CulvertInletCoefficientManager == null)
                {
                    _CulvertInletCoefficientManager = DomainDataSet.SupportElementManager((int) SupportElementType.CulvertInletCoefficients);
                }
                return _CulvertInletCoefficientManager;
            }
        }

        #endregion
    }

}
