/*
 * Supplies the stormwater profile chart with a headwall's horizontal extent and top elevation,
 * layered over the shared node behaviour of NodeProfileComponentAdapterBase. The extent depends on
 * the headwall's derived boundary type. The top is the higher of its invert and ground elevations.
 * Private helpers read the headwall's boundary condition type and work out a cross-section depth
 * from either the headwall's own standard section or a linked catalog conduit. They also test
 * whether a connected element is a link that starts at this headwall. All values come from fields
 * looked up through the Headwall domain element manager of the current data set, keyed by this
 * element's ID.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// Represents a profile component for a type: 
    /// Hydraulics-Basic: Headwall
    public class HeadwallProfileComponentAdapter : NodeProfileComponentAdapterBase
    {
        #region Constructors

        /// <summary>
        /// Full constructor that passes every setting straight to the base, including the settings
        /// element and the unit and decimal-digit pair for each of station, elevation, discharge,
        /// slope and rise.
        /// </summary>
        public HeadwallProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int elementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
            Unit astationUnit,
            int astationDecimalDigits,
            Unit aelevationUnit,
            int aelevationDecimalDigits,
            Unit adischargeUnit,
            int adischargeDecimalDigits,
            Unit aslopeUnit,
            int aslopeDecimalDigits,
            Unit ariseUnit,
            int ariseDecimalDigits)
            : base(
            aprofileSettingsElement,
            elementId,
            domainProject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            astationUnit,
            astationDecimalDigits,
            aelevationUnit,
            aelevationDecimalDigits,
            adischargeUnit,
            adischargeDecimalDigits,
            aslopeUnit,
            aslopeDecimalDigits,
            ariseUnit,
            ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Shorter constructor with no settings element (null goes to the base). It fixes feet for
        /// station, elevation and rise, CFS for discharge and foot-per-foot for slope, each with 0
        /// decimal digits.
        /// </summary>
        public HeadwallProfileComponentAdapter(
            int elementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null,
            elementId,
            domainProject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            Unit.Feet,
            0,
            Unit.Feet,
            0,
            Unit.CFS,
            0,
            Unit.FootPerFoot,
            0,
            Unit.Feet,
            0)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Width the headwall takes along the station axis, always returned in the current station
        /// unit. Both branches are defined in feet and then converted.
        /// </summary>
        public override double SignedLength
        {
            get
            {
                // Boundary type is a derived result field, so it reflects the last computed
                // results rather than an input setting.
                IField ifield = this.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField(
                    "HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                HeadwallNetworkBoundaryType type =
                    (HeadwallNetworkBoundaryType)ifield.GetValue(this.DomainElement.Id);
                // Upstream, downstream and tailwater-tailwater boundaries get only the small
                // STATION_TOLERANCE width. Every other type gets a visible 3-foot width.
                if (type == HeadwallNetworkBoundaryType.Upstream ||
                    type == HeadwallNetworkBoundaryType.Downstream ||
                    type == HeadwallNetworkBoundaryType.TailwaterTailwater)
                {
                    return UnitConversionManager.Current.UnitAt(this.StationUnitIndex).ConvertFrom(STATION_TOLERANCE,
                                                                                                   Unit.Feet);
                }
                else
                {
                    // For example, 3.0 ft stays 3.0 when the station unit is feet and becomes
                    // 0.9144 when it is metres.
                    return UnitConversionManager.Current.UnitAt(this.StationUnitIndex).ConvertFrom(3.0, Unit.Feet);
                }
            }
        }

        /// <summary>
        /// For example, invert 100.0 and ground 98.0 give 100.0, so the top never draws below the
        /// invert.
        /// </summary>
        public override double TopElevation
        {
            get
            {
                return System.Math.Max(this.InvertElevation, this.GroundElevation);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the headwall's BoundaryCondition input and casts the stored value to
        /// BoundaryConditionTypeEnum without checking its range.
        /// </summary>
        private BoundaryConditionTypeEnum GetBoundaryConditionType()
        {
            IDomainElementManager domainElementManager = this.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            IField ifieldBoundaryConditionType = domainElementManager.DomainElementField(
                "BoundaryConditionType", "BoundaryCondition");
            BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)ifieldBoundaryConditionType.GetValue(this.DomainElement.Id);
            return boundaryConditionType;
        }

        /// <summary>
        /// Returns a depth in the given elevation unit. A trapezoidal section uses its channel
        /// depth or catalog rise. A generic section uses the span between its highest and lowest
        /// elevation points. Any other section type returns 0.0.
        /// </summary>
        private double GetHeadwallAsCrossSectionNodeMaxDepth(UnitConversionManager.UnitIndex elevationUnitIndex)
        {
            IDomainElementManager physicalDomainElementManager = this.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            IField ifieldCxDataType = physicalDomainElementManager.DomainElementField(
                "CxDataType", "Physical");
            CxDataTypeEnum cxDataType = (CxDataTypeEnum)ifieldCxDataType.GetValue(this.DomainElement.Id);

            IField ifieldCx = physicalDomainElementManager.DomainElementField(
                "CrossSectionType", "Physical");
            // A CrossSectionType value of 0 means the section data are stored on the headwall
            // itself. Any other value sends the lookups to the catalog conduit.
            bool isStandardCx = (int)ifieldCx.GetValue(this.DomainElement.Id) == 0;

            bool isValidCatalogCrossSection = false;
            ISupportElementManager catalogDomainElementManager = this.DomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            // Save/Cache some data we will use below
            int catalogConduitID = 0;

            // Field and size ID are read up front, because the catalog branch below needs both to
            // find the matching class-size row.
            IField icollectionClassSizeCollection = catalogDomainElementManager.SupportElementField("ClassSizeCollection");

            IField ifieldConduitSize = physicalDomainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
            string conduitSizeID = (string)ifieldConduitSize.GetValue(this.DomainElement.Id);

            int classSizeCollectionID = -1;
            ICollectionFieldListManager collectionFieldListClassSizeCollection = null;
            // The catalog conduit ID, its class-size list and the matching row are resolved only
            // for non-standard sections. For standard sections the list stays null,
            // classSizeCollectionID stays -1 and isValidCatalogCrossSection stays false.
            if (!isStandardCx)
            {
                IField ifieldCatalogConduitID = physicalDomainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
                object varianthCatalogConduit = ifieldCatalogConduitID.GetValue(this.DomainElement.Id);
                // A null conduit reference becomes ID 0.
                catalogConduitID = varianthCatalogConduit != null ? (int)varianthCatalogConduit : 0;

                collectionFieldListClassSizeCollection = (ICollectionFieldListManager)icollectionClassSizeCollection.GetValue(catalogConduitID);
                // The catalog values below are used only when the referenced conduit exists in the
                // catalog manager.
                isValidCatalogCrossSection = catalogDomainElementManager.Exists(catalogConduitID);
                if (isValidCatalogCrossSection)
                {
                    IField ifieldCatalogCxType = catalogDomainElementManager.SupportElementField(
                        "CatalogConduitShape");
                    int catalogConduitShape = (int)ifieldCatalogCxType.GetValue(catalogConduitID);

                    // The catalog shape overrides the headwall's own CxDataType: shape 23 selects
                    // the generic branch and shape 4 the trapezoidal branch. Any other shape keeps
                    // the headwall's value.
                    if (catalogConduitShape == 23)
                    {
                        cxDataType = CxDataTypeEnum.GenericCxType;
                    }
                    else if (catalogConduitShape == 4)
                    {
                        cxDataType = CxDataTypeEnum.TrapizoidalCxType;
                    }

                    // Filters the class-size rows to those whose GUID equals the headwall's stored
                    // conduit size ID, with no sort order.
                    FilterContextCollection filterContextCollection = new FilterContextCollection();
                    IField ifieldClassSizeCollectionGUID =
                        collectionFieldListClassSizeCollection.Field(
                            "ClassSizeCollection_Guid");
                    filterContextCollection.Add(ifieldClassSizeCollectionGUID,
                                                ComparisonOperator.EqualTo, conduitSizeID);
                    HmIDCollection idCollection =
                        (HmIDCollection)
                        ((ISelectableManager)collectionFieldListClassSizeCollection).SelectElementIDs(
                            new SortContextCollection(), filterContextCollection);
                    // Only the first matching row is used. With no match, classSizeCollectionID
                    // keeps its -1 start value.
                    if (idCollection.Count > 0)
                    {
                        classSizeCollectionID = idCollection[0];
                    }
                }
            }

            // The switch runs on the type after any catalog override, so a catalog shape can
            // change which depth rule applies.
            switch (cxDataType)
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    double trapCxMaxDepth = 0.0;
                    if (isStandardCx)
                    {
                        IUnitizedField ifieldUnitizedTrapCxMaxDepth = (IUnitizedField)physicalDomainElementManager.DomainElementField(
                            "TrapizoidalCxType_CxChannelDepth", "Physical");
                        // The working unit must be set before the read, so the value comes back in
                        // the caller's elevation unit.
                        ifieldUnitizedTrapCxMaxDepth.WorkingUnitIndex = elevationUnitIndex;
                        trapCxMaxDepth = ifieldUnitizedTrapCxMaxDepth.GetDoubleValue(this.DomainElement.Id);
                    }
                    else if (isValidCatalogCrossSection)
                    {
                        // For a catalog section, the trapezoid depth is the Rise of the matched
                        // class-size row.
                        IUnitizedField ifieldTrapCxMaxDepth =
                            collectionFieldListClassSizeCollection.Field(
                                "ClassSizeCollection_Rise") as IUnitizedField;
                        ifieldTrapCxMaxDepth.WorkingUnitIndex = elevationUnitIndex;
                        trapCxMaxDepth =
                            ifieldTrapCxMaxDepth.GetDoubleValue(classSizeCollectionID);
                    }
                    return trapCxMaxDepth;

                // The generic depth stays 0.0 when the elevation list is empty or no branch
                // applies.
                case CxDataTypeEnum.GenericCxType:
                    // The max height is taken as the difference between the max and min elevations
                    double genericCxMaxDepth = 0.0;
                    IField ifieldGenericCxMaxDepthCollection = null;
                    // Standard sections read the irregular channel points stored on the headwall.
                    // Catalog sections read the same collection stored on the catalog conduit.
                    if (isStandardCx)
                    {
                        ifieldGenericCxMaxDepthCollection = physicalDomainElementManager.DomainElementField("IrregularChannelCollection",
                                                                                          "Physical");
                        ICollectionFieldListManager collectionFieldListGenericCxMaxDepthCollection =
                            (ICollectionFieldListManager)ifieldGenericCxMaxDepthCollection.GetValue(this.DomainElement.Id);
                        IUnitizedField ifieldGenericCxEleMaxDepthCollection =
                            (IUnitizedField)
                            collectionFieldListGenericCxMaxDepthCollection.Field(
                                "IrregularChannelCollection_Elevation");
                        ifieldGenericCxEleMaxDepthCollection.WorkingUnitIndex = elevationUnitIndex;
                        IDictionary dictionaryGenericCxEleMaxDepthCollection =
                            ifieldGenericCxEleMaxDepthCollection.GetValues();
                        if (dictionaryGenericCxEleMaxDepthCollection.Count > 0)
                        {
                            double[] arrayIrregularCxEles =
                                DictionaryToDoublesArray(dictionaryGenericCxEleMaxDepthCollection);
                            // For example, point elevations 100.0, 102.5 and 104.0 give 104.0 -
                            // 100.0 = 4.0.
                            genericCxMaxDepth = MathLibrary.Max(arrayIrregularCxEles) -
                                                       MathLibrary.Min(arrayIrregularCxEles);
                        }
                    }
                    else if (isValidCatalogCrossSection)
                    {
                        // Same max-minus-min rule as above, but the collection is keyed by the
                        // catalog conduit ID instead of the headwall ID.
                        ifieldGenericCxMaxDepthCollection =
                            catalogDomainElementManager.SupportElementField(
                                "IrregularChannelCollection");
                        ICollectionFieldListManager collectionFieldListGenericCxMaxDepth =
                            (ICollectionFieldListManager)ifieldGenericCxMaxDepthCollection.GetValue(catalogConduitID);

                        IUnitizedField ifieldGenericCatalogCxEleMaxDepthCollection =
                            (IUnitizedField)
                            collectionFieldListGenericCxMaxDepth.Field(
                                "IrregularChannelCollection_Elevation");
                        ifieldGenericCatalogCxEleMaxDepthCollection.WorkingUnitIndex =
                            elevationUnitIndex;
                        IDictionary dictionaryGenericCatalogCxEleMaxDepthCollection =
                            ifieldGenericCatalogCxEleMaxDepthCollection.GetValues();
                        if (dictionaryGenericCatalogCxEleMaxDepthCollection.Count > 0)
                        {
                            double[] arrayIrregularCxEles =
                                DictionaryToDoublesArray(dictionaryGenericCatalogCxEleMaxDepthCollection);
                            genericCxMaxDepth = MathLibrary.Max(arrayIrregularCxEles) -
                                                       MathLibrary.Min(arrayIrregularCxEles);
                        }
                    }

                    return genericCxMaxDepth;

                // Section types other than trapezoidal and generic have no depth here.
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// True only when the element's type ID is 3 or 4. The IDs are compared as raw integers.
        /// </summary>
        private bool IsConnectionALink(int connectedElementID)
        {
            int connectionElementTypeID = this.DomainElementManager.DomainDataSet.DomainElementTypeID(connectedElementID);
            return connectionElementTypeID == 3 || connectionElementTypeID == 4;
        }

        /// <summary>
        /// Returns true only when the connected element passes IsConnectionALink and the topology
        /// start-node ID stored for PreviousElementID equals this headwall's ID. Note that the
        /// connectedElementID argument is used only for the link test.
        /// </summary>
        private bool IsStartNode(int connectedElementID)
        {
            var isElementALink = IsConnectionALink(connectedElementID);
            if (isElementALink)
            {
                IField icollectionPhysicalLinkStartNodeId = this.DomainElementManager.DomainDataSet.DomainElementManager(
                    21).DomainElementField(
                    "HMITopologyStartNodeID", "HMIDataSetTopology");
                var startNodeId = icollectionPhysicalLinkStartNodeId.GetValue(this.PreviousElementID);
                // A missing or non-integer start node counts as "not the start".
                if( startNodeId is int)
                {
                    int physicalChannelStartElement = (int)startNodeId;
                    if (this.DomainElement.Id == physicalChannelStartElement)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the dictionary's values, in enumeration order, into an array sized by Count. Each
        /// value is unboxed to double, so a value of any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        private static double[] DictionaryToDoublesArray(IDictionary adictionary)
        {
            double[] doublesArray = new double[adictionary.Count];
            IEnumerator enumerator = adictionary.Values.GetEnumerator();
            int index = 0;
            while (enumerator.MoveNext())
            {
                doublesArray[index] = (double)enumerator.Current;
                index += 1;
            }

            return doublesArray;
        }

        #endregion
    }
}
