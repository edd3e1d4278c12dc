/*
 * Reads conduit geometry, link topology, friction options and design settings out of a domain data
 * set for gravity calculations, using field handles that are resolved once when an instance is
 * built. A static cached instance is rebuilt whenever Instance is given a different data set, so
 * callers share one set of handles per data set. Most getters first point an alternative field at
 * a caller-supplied alternative ID and then read the value for an element. The active alternative
 * therefore lives on each shared field object, and a later call can change what an earlier one
 * set. Shape data comes back as a double array whose slots are named by the index constants, while
 * irregular shapes give a single depth or a pair of depth and width lists, taken from the conduit
 * itself or from a catalog support element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;

namespace Syrofen.Calculations.GravityDerived.Support
{
    /// <summary>
    /// Holds the resolved field handles and the lookup helpers; get it through Instance so one
    /// object serves each data set.
    /// </summary>
    public class DerivedEngineLibrary
    {
        #region Constants

        /// <summary>
        /// Slot positions in the array from GetShapeParameters: rise is at 0, span at 1 and
        /// thickness at 2, and a shape that lacks a span or a thickness puts 0 in that slot.
        /// </summary>
        public const int RISE_INDEX = 0;
        public const int SPAN_INDEX = 1;
        public const int THICKNESS_INDEX = 2;
        public const int IRREGULAR_STATIONS = 3;
        public const int IRREGULAR_ELEVATIONS = 4;

        /// <summary>
        /// Slots from 3 upward are reused per shape, so these constants overlap in value and only
        /// mean something together with the shape that GetShapeParameters reports through its out
        /// parameter.
        /// </summary>
        public const int RECT_ROUND_BOTTOM_RADIUS = 3;
        public const int RECT_TRIANG_TRIANG_HEIGHT = 3;

        /// <summary>
        /// A trapezoidal channel fills slots 3 to 5 and leaves zeros in slots 1 and 2, which gives
        /// six values in all.
        /// </summary>
        public const int TRAP_BOTTOM_WIDTH = 3;
        public const int TRAP_RIGHT_SIDE_SLOPE = 4;
        public const int TRAP_LEFT_SIDE_SLOPE = 5;

        /// <summary>
        /// A catalog pipe arch fills slots 3 to 7, which gives eight values in all;
        /// GetCatalogConduitShapeParameters converts only rise, span and wall width to feet.
        /// </summary>
        public const int ARCH_FULL_AREA = 3;
        public const int ARCH_BOTTOM_DIST = 4;
        public const int ARCH_BOTTOM_RADIUS = 5;
        public const int ARCH_CORNER_RADIUS = 6;
        public const int ARCH_TOP_RADIUS = 7;

        /// <summary>
        /// A power channel returns four values, with the exponent in slot 3.
        /// </summary>
        public const int POWER_EXPONENT = 3;

        public const int USER_DEFINED = 0;
        public const int CATALOG = 1;

        #endregion Constants

        #region Member Variables

        /// <summary>
        /// Shared by the whole process; Instance replaces it when it is asked for a different data
        /// set, and a caller still holding the older object keeps the handles of the older data
        /// set.
        /// </summary>
        static DerivedEngineLibrary m_Library;
        /// <summary>
        /// Every field handle and every scenario lookup in this class is resolved against this data
        /// set.
        /// </summary>
        IDomainDataSet m_DataSet;

        IField m_GlobalFrictionMethodField;

        /// <summary>
        /// The conduit fields below are physical-alternative fields, so each read depends on the
        /// ActiveAlternativeID last set on the field through SetAlternative.
        /// </summary>
        IField m_ConduitConduitShapeField;
        IField m_ConduitRiseField;
        IField m_ConduitSpanField;
        IField m_ConduitThicknessField;
        IField m_ConduitDiameterField;
        IField m_ConduitIrregularChannelField;
        IField m_ConduitIrregularChannelCountField;
        IField m_ConduitIrregularClosedField;
        IField m_ConduitPowerExponentField;

        IField m_ConduitRectBottomRadiusField;
        IField m_ConduitRectTriangleTriangleHeightField;

        IField m_ConduitCatalogConduitField;
        IField m_ConduitCatalogPipeType_CatalogPipeSizeField;

        IField m_ConduitBaseWidthField;
        IField m_ConduitRightSideSlopeField;
        IField m_ConduitLeftSideSlopeField;

        /// <summary>
        /// Topology fields on base links use the topology alternative type;
        /// GetDownstreamConduitFromConduit points the stop-node field at the geometry alternative
        /// ID it is given.
        /// </summary>
        IField m_StartNodeField;
        IField m_StopNodeField;

        /// <summary>
        /// Per-conduit flag that the downstream search reads to pass over diverted links.
        /// </summary>
        IField m_hasDiversionField;

        IField m_ConduitTypeField;

        /// <summary>
        /// These two fields are design-alternative fields, so callers pass a design alternative ID
        /// rather than a physical one.
        /// </summary>
        IField m_ConduitLocalConstraintsField;
        IField m_ConduitMeasureCoverToField;
        /// <summary>
        /// A system record field rather than a per-element field; the one-argument MeasureCoverTo
        /// reads it with the design ID as the key.
        /// </summary>
        IField m_SystemMeasureCoverToField;

        /// <summary>
        /// Fields on the catalog conduit support elements are keyed by catalog ID, and this class
        /// never sets an alternative on them.
        /// </summary>
        IField m_SupportClassSizeCollectionField;
        IField m_SupportElementShapeField;
        IField m_SupportChannelField;
        IField m_SupportChannelCountField;

        #endregion Memeber Variables

        #region Constructors

        /// <summary>
        /// Resolves every field handle up front, so later getters only set alternatives and read
        /// values.
        /// </summary>
        public DerivedEngineLibrary(IDomainDataSet domainDataSet)
        {
            m_DataSet = domainDataSet;
            // Domain element fields are resolved first, then the support element fields of the
            // catalog conduits.
            InitializeDomainElementFields();
            InitializeSupportElementFields();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Looked up on each access from the active scenario, so the value follows scenario
        /// switches without rebuilding the instance.
        /// </summary>
        public string CurrenCalcEngine
        {
            get { return GetActiveSolverName(m_DataSet); }
        }

        public string ThreeDLengthField
        {
            get { return "HmUse3DLength"; }
        }

        #endregion Properties

        #region Methods

        private static void InitializeInstance(IDomainDataSet dataSet)
        {
            m_Library = new DerivedEngineLibrary(dataSet);
        }

        /// <summary>
        /// The instance is rebuilt when none exists yet or when the given data set is a different
        /// reference; repeated calls with the same data set return the same object and its handles.
        /// </summary>
        public static DerivedEngineLibrary Instance(IDomainDataSet dataSet)
        {
            if (m_Library == null || dataSet != m_Library.m_DataSet)
            {
                InitializeInstance(dataSet);
                String test = dataSet.DomainDataSetType().Name;
            }
            return m_Library;
        }

        public DomainElementType BaseLink
        {
            get { return DomainElementType.BaseLinkElementManager; }
        }

        /// <summary>
        /// Two steps: read the conduit's stop node under the geometry alternative, then search the
        /// links leaving that node under the physical alternative. For example, a conduit whose
        /// stop node is 25 yields the first non-diverted conduit leaving node 25, or -1.
        /// </summary>
        public int GetDownstreamConduitFromConduit(int conduitID, int geometryAltID, int physaltid)
        {
            ((IAlternativeField)m_StopNodeField).ActiveAlternativeID = geometryAltID;
            Int32 stoppingNode = (int)m_StopNodeField.GetValue(conduitID);
            return GetDownstreamConduitFromNode(stoppingNode, physaltid);
        }

        public int GetDownstreamConduitFromNode(int nodeID, int physaltID)
        {

            // The data set must also implement the search interface, otherwise this cast throws
            // InvalidCastException.
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)m_DataSet;
            HmIDCollection idCollection = dataSetSearch.GetOutcomingLinkIDsFromNode(nodeID);
            ((IAlternativeField)m_hasDiversionField).ActiveAlternativeID = physaltID;
            // -1 is returned when the node has no outgoing links, when none of them is a conduit,
            // or when every outgoing conduit is diverted.
            int result = -1;
            // The first match in collection order wins, so with two non-diverted outgoing conduits
            // the one listed first is returned.
            foreach(int nextupstream in idCollection)
            {
                DomainElementType dType = (DomainElementType)m_DataSet.DomainElementTypeID(nextupstream);
                // Links of other element types are skipped before the diversion flag is read,
                // because that flag is a conduit field.
                if (dType == DomainElementType.ConduitElementManager)
                {
                    // Unboxing cast: the flag must hold a bool for every conduit reached here.
                    bool isDiverted = (bool)m_hasDiversionField.GetValue(nextupstream);
                    if (!isDiverted)
                    {
                        result = nextupstream;
                        break;
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Returns parallel lists of depths and widths of equal length; both lists stay empty when
        /// a catalog conduit has no catalog ID, no size, or no usable curve.
        /// </summary>
        public GenericPair<List<double>, List<double>> GetIrregularClosedSectionData(int elementID, int physAltID)
        {
            // All four fields are set before the branch, because the conduit type decides which of
            // them is read next.
            SetAlternative(m_ConduitIrregularClosedField, physAltID);
            SetAlternative(m_ConduitCatalogConduitField, physAltID);
            SetAlternative(m_ConduitTypeField, physAltID);
            SetAlternative(m_ConduitCatalogPipeType_CatalogPipeSizeField, physAltID);


            List<Double> depths = new List<Double>();
            List<Double> widths = new List<Double>();
            GenericPair<List<Double>, List<Double>> retVal = new GenericPair<List<double>, List<double>>(depths, widths);

            // Any conduit type other than UserDefined is taken as a catalog conduit.
            if ((ConduitTypeEnum)m_ConduitTypeField.GetValue(elementID) == ConduitTypeEnum.UserDefined)
            {
                //	user defined shape
                ICollectionFieldListManager curve = m_ConduitIrregularClosedField.GetValue(elementID) as ICollectionFieldListManager;
                // Elevation and width columns of the conduit's own curve collection; the
                // elevations become the depths list as stored, with no unit conversion.
                IUnitizedField elev = curve.Field("ElevationWidthCurve_IrregClosedElevation") as IUnitizedField;
                IUnitizedField width = curve.Field("ElevationWidthCurve_IrregClosedWidth") as IUnitizedField;

                // A user-defined curve is copied whatever its length, so it may yield zero or one
                // point, unlike the catalog branch below.
                int count = curve.Count;

                for (int i = 0; i < count; i++)
                {
                    depths.Add(elev.GetDoubleValue(i));
                    widths.Add(width.GetDoubleValue(i));
                }
            }
            else
            {
                // A null catalog ID means there is no catalog entry, and the empty pair is
                // returned.
                int? catalogPipeID = (int?)m_ConduitCatalogConduitField.GetValue(elementID);
                if (!catalogPipeID.HasValue)
                {
                    return retVal;
                }

                //	catalog shape
                ConduitCatalogDataLoader dataLoader = DataLoaderFactory.GetConduitCatalogDataLoader();
                Object catalogPipeSize = m_ConduitCatalogPipeType_CatalogPipeSizeField.GetValue(elementID);
                if (catalogPipeSize == null)
                {
                    return retVal;
                }
                // The catalog class is indexed by the size's string form; "as" gives null when
                // that entry is not an irregular closed section.
                IrregularClosedSectionSize size = dataLoader.GetCatalogClass(catalogPipeID.Value)[catalogPipeSize.ToString()] as IrregularClosedSectionSize;
                // Curves with zero or one point are rejected, so a catalog result always has at
                // least two points.
                if (size == null || size.DepthWidthCurve.Length <= 1)
                {
                    return retVal;
                }
                // The X of each curve point becomes a depth and the Y becomes a width.
                for (int i = 0; i < size.DepthWidthCurve.Length; i++)
                {
                    depths.Add(size.DepthWidthCurve[i].X);
                    widths.Add(size.DepthWidthCurve[i].Y);
                }
            }

            return retVal;
        }

        public FrictionMethodTypeEnum GetGlobalFrictionMethod()
        {
            
            // Friction settings come from the active scenario's calculation options for the
            // "IxsalioProductEngine" engine, not from any per-conduit field.
            IScenario scenario = ((IScenario)m_DataSet.ScenarioManager.Element(m_DataSet.ScenarioManager.ActiveScenarioID));
            // The options record ID comes from the active scenario for the named engine, and the
            // same name opens the options manager, so the field is read for that scenario's
            // record.
            int scenarioCalculationOptions = scenario.CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptionsManager calcOptionsManager = m_DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField field = calcOptionsManager.CalculationOptionsField("HmFrictionMethod");
            return (FrictionMethodTypeEnum)field.GetValue(scenarioCalculationOptions);
        }

        /// <summary>
        /// Follows the same lookup as GetGlobalFrictionMethod but reads another options field; both
        /// re-read the active scenario on each call.
        /// </summary>
        public DarcyFrictionFactorMethodEnum GetDarcyFrictionFactorMethod()
        {
            IScenario scenario = ((IScenario)m_DataSet.ScenarioManager.Element(m_DataSet.ScenarioManager.ActiveScenarioID));
            int scenarioCalculationOptions = scenario.CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptionsManager calcOptionsManager = m_DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField field = calcOptionsManager.CalculationOptionsField("DarcyFrictionFactorMethod");
            return (DarcyFrictionFactorMethodEnum)field.GetValue(scenarioCalculationOptions);
        }

        /// <summary>
        /// Reads the shape under whatever alternative the shape field currently has, since
        /// physicalID is not applied here; a caller that needs a given alternative sets it first,
        /// for example through GetShapeParameters or SetAlternative.
        /// </summary>
        public ConduitShapeType GetConduitShape(int elementID, int physicalID)
        {
            ConduitShapeType conduitShape = (ConduitShapeType)m_ConduitConduitShapeField.GetValue(elementID);

            switch (conduitShape)
            {
                // Every shape listed here is returned as stored.
                case ConduitShapeType.IrregularChannelType:
                case ConduitShapeType.CircularPipeType:
                case ConduitShapeType.RectangularChannel:
                case ConduitShapeType.Arch:
                case ConduitShapeType.BoxPipeType:
                case ConduitShapeType.VirtualType:
                case ConduitShapeType.TrapezoidalChannel:
                case ConduitShapeType.EllipticalPipeType:
                case ConduitShapeType.GothicPipeType:
                case ConduitShapeType.SemiEllipsePipeType:
                case ConduitShapeType.PipeArchType:
                case ConduitShapeType.IrregularClosedSectionType:
                case ConduitShapeType.RectRoundChannelType:
                case ConduitShapeType.RectTriangleChannelType:
                case ConduitShapeType.SemiCircularPipeType:
                case ConduitShapeType.PowerChannelType:
                case ConduitShapeType.TriangularChannel:
                case ConduitShapeType.ModBasketHandlePipeType:
                case ConduitShapeType.HorseshoePipeType:
                case ConduitShapeType.EggPipeType:
                case ConduitShapeType.CatenaryPipeType:
                case ConduitShapeType.BasketHandlePipeType:
                case ConduitShapeType.ParabolicChannel:
                    return conduitShape;
                // A catalog pipe resolves to an irregular closed section whether or not it has a
                // catalog ID, because CatalogConduitShape returns that shape for every ID.
                case ConduitShapeType.CatalogPipeType:
                    Object value = m_ConduitCatalogConduitField.GetValue(elementID);
                    if (value != null)
                    {
                        return CatalogConduitShape((int)value);
                    }
                    else
                    {
                        return ConduitShapeType.IrregularClosedSectionType;
                    }
                // Any shape value not named above throws NotImplementedException.
                default:
                    throw new NotImplementedException("Invalid Conduit Shape");
            }
        }

        /// <summary>
        /// Gives IrregularClosedSectionType for every ID it is passed.
        /// </summary>
        private ConduitShapeType CatalogConduitShape(int supportElementID)
        {
            return ConduitShapeType.IrregularClosedSectionType;
        }

        /// <summary>
        /// Static so that the CurrenCalcEngine property and other callers can use it with any data
        /// set.
        /// </summary>
        static string GetActiveSolverName(IDomainDataSet domainDataSet)
        {
            return StormSewerHelperLibrary.GetActiveCalcEngineForScenario(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID);
        }

        /// <summary>
        /// Sets the design alternative, then unboxes the per-conduit flag, so a null value would
        /// throw.
        /// </summary>
        public bool SpecifyLocalConstraints(int linkId, int designId)
        {
            SetAlternative(m_ConduitLocalConstraintsField, designId);
            return (bool)m_ConduitLocalConstraintsField.GetValue(linkId);
        }

        /// <summary>
        /// Per-conduit cover setting read under the given design alternative.
        /// </summary>
        public int MeasureCoverTo(int linkId, int designId)
        {
            SetAlternative(m_ConduitMeasureCoverToField, designId);
            return (Int32)m_ConduitMeasureCoverToField.GetValue(linkId);
        }

        /// <summary>
        /// System-wide cover setting: the design ID is used as the record key, and no alternative
        /// is set.
        /// </summary>
        public int MeasureCoverTo(int designId)
        {
            return (Int32)m_SystemMeasureCoverToField.GetValue(designId);
        }

        /// <summary>
        /// Points the shape and type fields at the physical alternative, reports the stored shape
        /// through condshape and builds a slot array for that shape family. For example, a circular
        /// pipe with diameter 1.5 and thickness 0.1 gives [1.5, 0, 0.1], and a trapezoid with rise
        /// 2, base 3 and slopes 2 and 1.5 gives [2, 0, 0, 3, 2, 1.5].
        /// </summary>
        public double[] GetShapeParameters(int elementID, int physicalID, out ConduitShapeType condshape)
        {
            SetAlternative(m_ConduitConduitShapeField, physicalID);
            SetAlternative(m_ConduitTypeField, physicalID);
            // The conduit type is needed only by the irregular channel branch, which picks between
            // user-defined and catalog data from it.
            ConduitTypeEnum userDefined = (ConduitTypeEnum)m_ConduitTypeField.GetValue(elementID);

            condshape = (ConduitShapeType)m_ConduitConduitShapeField.GetValue(elementID);
            List<double> result = new List<double>();
            switch (condshape)
            {
                // These three shapes report a real rise, span and thickness.
                case ConduitShapeType.Arch:
                case ConduitShapeType.EllipticalPipeType:
                case ConduitShapeType.BoxPipeType:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitSpanField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, (double)m_ConduitSpanField.GetValue(elementID));
                    result.Insert(2, (double)m_ConduitThicknessField.GetValue(elementID));
                    return result.ToArray();
                // These four shapes report a span but put 0 in the thickness slot, even though the
                // thickness field's alternative is set.
                case ConduitShapeType.EggPipeType:
                case ConduitShapeType.HorseshoePipeType:
                case ConduitShapeType.ModBasketHandlePipeType:
                case ConduitShapeType.ParabolicChannel:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitSpanField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, (double)m_ConduitSpanField.GetValue(elementID));
                    result.Insert(2, 0);
                    return result.ToArray();
                // Four values: rise, span, a zero thickness and the exponent in slot 3.
                case ConduitShapeType.PowerChannelType:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitSpanField, physicalID);
                    SetAlternative(m_ConduitPowerExponentField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, (double)m_ConduitSpanField.GetValue(elementID));
                    result.Insert(2, 0);
                    result.Insert(3, (double)m_ConduitPowerExponentField.GetValue(elementID));
                    return result.ToArray();
                // Slot 3 holds the bottom radius, and thickness is reported as 0.
                case ConduitShapeType.RectRoundChannelType:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitSpanField, physicalID);
                    SetAlternative(m_ConduitRectBottomRadiusField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, (double)m_ConduitSpanField.GetValue(elementID));
                    result.Insert(2, 0);
                    result.Insert(3, (double)m_ConduitRectBottomRadiusField.GetValue(elementID));
                    return result.ToArray();
                // Slot 3 holds the triangle height, and thickness is reported as 0.
                case ConduitShapeType.RectTriangleChannelType:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitSpanField, physicalID);
                    SetAlternative(m_ConduitRectTriangleTriangleHeightField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, (double)m_ConduitSpanField.GetValue(elementID));
                    result.Insert(2, 0);
                    result.Insert(3, (double)m_ConduitRectTriangleTriangleHeightField.GetValue(elementID));
                    return result.ToArray();
                // Rise and thickness only, with 0 in the span slot.
                case ConduitShapeType.SemiEllipsePipeType:
                case ConduitShapeType.RectangularChannel:
                case ConduitShapeType.SemiCircularPipeType:
                case ConduitShapeType.GothicPipeType:
                case ConduitShapeType.CatenaryPipeType:
                case ConduitShapeType.TriangularChannel:
                case ConduitShapeType.VirtualType:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, 0);
                    result.Insert(2, (double)m_ConduitThicknessField.GetValue(elementID));
                    return result.ToArray();
                // The diameter goes into the rise slot, so callers read slot 0 for every shape.
                case ConduitShapeType.CircularPipeType:
                    SetAlternative(m_ConduitDiameterField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitDiameterField.GetValue(elementID));
                    result.Insert(1, 0);
                    result.Insert(2, (double)m_ConduitThicknessField.GetValue(elementID));
                    return result.ToArray();
                // The rise is in slot 0, the trapezoid values in slots 3 to 5, and zeros are in
                // the span and thickness slots.
                case ConduitShapeType.TrapezoidalChannel:
                    SetAlternative(m_ConduitRiseField, physicalID);
                    SetAlternative(m_ConduitBaseWidthField, physicalID);
                    SetAlternative(m_ConduitRightSideSlopeField, physicalID);
                    SetAlternative(m_ConduitLeftSideSlopeField, physicalID);
                    SetAlternative(m_ConduitThicknessField, physicalID);

                    result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                    result.Insert(1, 0);
                    result.Insert(2, 0);
                    result.Insert(3, (double)m_ConduitBaseWidthField.GetValue(elementID));
                    result.Insert(4, (double)m_ConduitRightSideSlopeField.GetValue(elementID));
                    result.Insert(5, (double)m_ConduitLeftSideSlopeField.GetValue(elementID));
                    
                    return result.ToArray();
                // A single value: the channel's depth, or NaN when the conduit type is neither
                // user-defined nor catalog or when there are too few points.
                case ConduitShapeType.IrregularChannelType:
                    return GetIrregularShapeParameters(elementID, physicalID, userDefined).ToArray();
                // Catalog pipes give an empty array.
                case ConduitShapeType.CatalogPipeType:
                    return result.ToArray();
                // With a catalog ID and a string size, the array comes from the catalog row, and
                // condshape becomes IrregularClosedSectionType unless the row's class is a pipe
                // arch. With a catalog ID but no string size, the array is empty. Without a
                // catalog ID, it falls back to rise and thickness.
                case ConduitShapeType.PipeArchType:
                    SetAlternative(m_ConduitCatalogConduitField, physicalID);
                    SetAlternative(m_ConduitCatalogPipeType_CatalogPipeSizeField, physicalID);

                    Object conduitCatalogValue = m_ConduitCatalogConduitField.GetValue(elementID);
                    if (conduitCatalogValue != null)
                    {
                        Object catalogSize = m_ConduitCatalogPipeType_CatalogPipeSizeField.GetValue(elementID);
                        // The "is String" test already excludes null.
                        if (catalogSize != null && catalogSize is String)
                        {
                            result = GetCatalogConduitShapeParameters((int)conduitCatalogValue, (String)catalogSize, out condshape);
                        }
                    }
                    else
                    {
                        SetAlternative(m_ConduitRiseField, physicalID);
                        SetAlternative(m_ConduitThicknessField, physicalID);

                        result.Insert(0, (double)m_ConduitRiseField.GetValue(elementID));
                        result.Insert(1, 0);
                        result.Insert(2, (double)m_ConduitThicknessField.GetValue(elementID));
                    }

                    return result.ToArray();
                // Closed irregular sections give an empty array; their curve comes from
                // GetIrregularClosedSectionData.
                case ConduitShapeType.IrregularClosedSectionType:
                    return result.ToArray();
            }
        
            // Any shape not handled above, such as BasketHandlePipeType, falls through to three
            // zeros.
            result.Insert(0, 0);
            result.Insert(1, 0);
            result.Insert(2, 0);
            return result.ToArray();
        }

        private List<double> GetCatalogConduitShapeParameters(int supportElementID, String classSize, out ConduitShapeType condshape)
        {
            // This stays the reported shape when no row matches the size or when the catalog class
            // is not a pipe arch.
            condshape = ConduitShapeType.IrregularClosedSectionType;

            CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)m_SupportElementShapeField.GetValue(supportElementID);
            List<double> result = new List<double>();

            ICollectionFieldListManager supportCollection = (ICollectionFieldListManager)m_SupportClassSizeCollectionField.GetValue(supportElementID);
            IField field = supportCollection.Field("ClassSizeCollection_Guid");

            // Matches rows whose guid column equals the size string held on the conduit.
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(field, ComparisonOperator.EqualTo, classSize);

            HmIDCollection indices = (HmIDCollection)((ISelectableManager)supportCollection).SelectElementIDs(new SortContextCollection(), filters);
            // Only the first matching row is used; any further matches are ignored.
            if (indices.Count > 0)
            {
                int index = indices[0];
                if (shape == CatalogConduitShapeEnum.PipeArch)
                {
                    condshape = ConduitShapeType.PipeArchType;
                    IUnitizedField rise = supportCollection.Field("ClassSizeCollection_Rise") as IUnitizedField;
                    // Setting the working unit changes the shared field objects, so it stays in
                    // effect for later reads of these columns; the other five columns keep their
                    // current working unit.
                    rise.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    IUnitizedField span = supportCollection.Field("ClassSizeCollection_Span") as IUnitizedField;
                    span.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    IUnitizedField wall = supportCollection.Field("ClassSizeCollection_WallWidth") as IUnitizedField;
                    wall.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                    IUnitizedField area = supportCollection.Field("ClassSizeCollection_FullArea") as IUnitizedField;
                    IUnitizedField cover = supportCollection.Field("ClassSizeCollection_BottomDistance") as IUnitizedField;
                    IUnitizedField bottom = supportCollection.Field("ClassSizeCollection_BottomRadius") as IUnitizedField;
                    IUnitizedField corner = supportCollection.Field("ClassSizeCollection_CornerRadius") as IUnitizedField;
                    IUnitizedField top = supportCollection.Field("ClassSizeCollection_TopRadius") as IUnitizedField;

                    // Inserting at 0 through 7 in order simply appends, so the list ends up with
                    // exactly eight values.
                    result = new List<double>(8);

                    result.Insert(0, rise.GetDoubleValue(index));
                    result.Insert(1, span.GetDoubleValue(index));
                    result.Insert(2, wall.GetDoubleValue(index));

                    result.Insert(3, area.GetDoubleValue(index));
                    result.Insert(4, cover.GetDoubleValue(index));
                    result.Insert(5, bottom.GetDoubleValue(index));
                    result.Insert(6, corner.GetDoubleValue(index));
                    result.Insert(7, top.GetDoubleValue(index));
                }
            }
            // The list is empty when no row matched or when the class is not a pipe arch.
            return result;
        }

        /// <summary>
        /// Dispatches on the conduit type; any other type gives a single NaN.
        /// </summary>
        private List<double> GetIrregularShapeParameters(int elementID, int physAltID, ConduitTypeEnum conduitType)
        {
            switch (conduitType)
            {
                case ConduitTypeEnum.UserDefined:
                    return GetUserDefinedIrregularShapeParameters(elementID, physAltID);
                case ConduitTypeEnum.CatalogConduit:
                    return GetCatalogIrregularChannelShapeParameters(elementID, physAltID);
                default:
                    List<double> retVal = new List<double>(1);
                    retVal.Add(double.NaN);
                    return retVal;
            }
        }

        /// <summary>
        /// A channel needs more than two points, so counts of 0, 1 or 2 give NaN. The depth is the
        /// elevation range: for example, elevations 10, 7.5, 8 and 10.2 give 10.2 - 7.5 = 2.7.
        /// </summary>
        private List<double> GetUserDefinedIrregularShapeParameters(int elementID, int physAltID)
        {
            List<double> retVal = new List<double>(1);

            SetAlternative(m_ConduitIrregularChannelCountField, physAltID);
            int channelCount = (int)m_ConduitIrregularChannelCountField.GetValue(elementID);
            if (channelCount > 2)
            {
                SetAlternative(m_ConduitIrregularChannelField, physAltID);
                ICollectionFieldListManager curve = m_ConduitIrregularChannelField.GetValue(elementID) as ICollectionFieldListManager;

                retVal.Add(GetChannelDepth(curve, channelCount, "IrregularChannelCollection_Elevation"));
            }
            else
            {
                retVal.Add(double.NaN);
            }
            return retVal;
        }

        /// <summary>
        /// Same rule as the user-defined case, but the point count and curve are read from the
        /// catalog support element keyed by the conduit's catalog ID.
        /// </summary>
        private List<double> GetCatalogIrregularChannelShapeParameters(int conduitID, int physAltID)
        {
            List<double> retVal = new List<double>(1);

            SetAlternative(m_ConduitCatalogConduitField, physAltID);
            int? catalogPipeID = (int?)m_ConduitCatalogConduitField.GetValue(conduitID);
            if (catalogPipeID.HasValue)
            {
                // The support fields are read without setting any alternative.
                int channelCount = (int)(m_SupportChannelCountField.GetValue(catalogPipeID.Value));
                if (channelCount > 2)
                {
                    ICollectionFieldListManager curve = (m_SupportChannelField.GetValue(catalogPipeID.Value)) as ICollectionFieldListManager;

                    retVal.Add(GetChannelDepth(curve, channelCount, "IrregularChannelCollection_Elevation"));
                }
                else
                {
                    retVal.Add(double.NaN);
                }
            }
            else
            {
                retVal.Add(double.NaN);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the maximum minus the minimum over the first count elevations. Callers pass a
        /// count above 2; with a count of 0 the starting extremes would remain and the subtraction
        /// would overflow to negative infinity.
        /// </summary>
        private double GetChannelDepth(ICollectionFieldListManager curve, int count, String elevFieldLabel)
        {
            IField elev = curve.Field(elevFieldLabel);
            double max = double.MinValue;
            double min = double.MaxValue;

            for (int i = 0; i < count; i++)
            {
                // Unboxing cast: the column must hold doubles, and count must not exceed the
                // number of rows.
                Double val = (Double)elev.GetValue(i);
                max = Math.Max(max, val);
                min = Math.Min(min, val);
            }
            return max - min;
        }

        /// <summary>
        /// The field must implement IAlternativeField, otherwise the cast throws. The new ID stays
        /// on the shared field object and applies to every later read by any method that uses it.
        /// </summary>
        public void SetAlternative(IField field, int alttypeid)
        {
            ((IAlternativeField)field).ActiveAlternativeID = alttypeid;
        }

        /// <summary>
        /// Resolves the data-set-level friction method field; the constructor does not call this
        /// method.
        /// </summary>
        private void InitializeDataSetFields()
        {
            m_GlobalFrictionMethodField = m_DataSet.FieldManager.DomainDataSetField("HmFrictionMethod");
        }

        /// <summary>
        /// Support fields are keyed by catalog conduit ID rather than by conduit ID.
        /// </summary>
        private void InitializeSupportElementFields()
        {
            InitializeSupportElementField(out m_SupportChannelCountField, "IrregularChannelCollectionCount", SupportElementType.CatalogConduitElementManager);
            InitializeSupportElementField(out m_SupportChannelField, "IrregularChannelCollection", SupportElementType.CatalogConduitElementManager);
            InitializeSupportElementField(out m_SupportClassSizeCollectionField, "ClassSizeCollection", SupportElementType.CatalogConduitElementManager);
            InitializeSupportElementField(out m_SupportElementShapeField, "CatalogConduitShape", SupportElementType.CatalogConduitElementManager);
        }

        /// <summary>
        /// The alternative type given for each field decides which kind of alternative ID callers
        /// must pass before they read it.
        /// </summary>
        private void InitializeDomainElementFields()
        {
            InitializeAlternativeField(out m_ConduitConduitShapeField, "ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitRiseField, "ConduitRise", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitSpanField, "ConduitSpan", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitThicknessField, "ConduitThickness", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitDiameterField, "ConduitDiameter", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitIrregularChannelField, "IrregularChannelCollection", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitIrregularChannelCountField, "IrregularChannelCollectionCount", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitIrregularClosedField, "ElevationWidthCurve", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitCatalogConduitField, "CatalogPipeType_CatalogPipeID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitCatalogPipeType_CatalogPipeSizeField, "CatalogPipeType_CatalogPipeSize", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitPowerExponentField, "PowerChannelType_PowerExponenet", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitRectBottomRadiusField, "RectRoundChannelType_RectBottomRadius", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitRectTriangleTriangleHeightField, "RectTriangleChannelType_RectTriangleTriangleHeight", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitBaseWidthField, "TrapezoidalChannelType_BaseWidth", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitRightSideSlopeField, "TrapezoidalChannelType_RightSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            InitializeAlternativeField(out m_ConduitLeftSideSlopeField, "TrapezoidalChannelType_LeftSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_hasDiversionField, "Physical_IsDivertedLink", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_StartNodeField, "HMITopologyStartNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);
            InitializeAlternativeField(out m_StopNodeField, "HMITopologyStopNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);

            InitializeAlternativeField(out m_ConduitTypeField, "ConduitType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

            InitializeAlternativeField(out m_ConduitLocalConstraintsField, "Design_SpecifyLocalConduitConstraint", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
            InitializeAlternativeField(out m_ConduitMeasureCoverToField, "LocalMeasureCoverType", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
            // Resolved as a system record field under the design alternative type, not per
            // conduit.
            m_SystemMeasureCoverToField = m_DataSet.FieldManager.SystemRecordField( "SystemMeasureCoverType", (int)AlternativeType.DesignAlternative );
        }

        /// <summary>
        /// Looks a field up by name, alternative type and element type, so the same name under a
        /// different element manager needs its own handle.
        /// </summary>
        private void InitializeAlternativeField(out IField field, String fieldName, DomainElementType domType, AlternativeType altType)
        {
            field = m_DataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);
        }

        private void InitializeSupportElementField(out IField field, String fieldName, SupportElementType supportElType)
        {
            field = m_DataSet.FieldManager.SupportElementField(fieldName, (int)supportElType);
        }

        #endregion Methods

        #region Data Loaders

        /// <summary>
        /// Created on first use and bound to the scenario that is active at that moment; later
        /// scenario switches do not rebuild it.
        /// </summary>
        private DataLoaderFactory _DataLoaderFactory;
        private DataLoaderFactory DataLoaderFactory
        {
            get
            {
                if (_DataLoaderFactory == null)
                {
                    // Reads with LoaderReadMethod.All, and the factory is reused for every later
                    // catalog lookup.
                    _DataLoaderFactory = new DataLoaderFactory(m_DataSet, m_DataSet.ScenarioManager.ActiveScenarioID, LoaderReadMethod.All);
                }
                return _DataLoaderFactory;
            }
        }

        #endregion
    }
}
