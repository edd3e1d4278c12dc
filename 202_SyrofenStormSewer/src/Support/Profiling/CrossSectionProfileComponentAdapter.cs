/*
 * Represents a cross-section node in the profile and supplies the shape data that channel links
 * take from it. The node has zero signed length, and its top elevation is its invert plus a
 * maximum depth worked out from its cross-section definition. The two static lookups read material
 * and that depth from the node's own fields or, for catalog sections, from the referenced catalog
 * cross section and its matching class size. ChannelProfileComponentAdapter calls both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// CrossSectionProfileComponentAdapter
    /// </summary>
    public class CrossSectionProfileComponentAdapter : NodeProfileComponentAdapterBase
    {
        #region Constructors

        /// <summary>
        /// Hands every setting and display unit to the base node adapter.
        /// </summary>
        public CrossSectionProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int elementId,
                                            IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter,
                                            double aleftStation, int apreviousElementId, int anextElementId,
                                            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                            Unit astationUnit, int astationDecimalDigits,
                                            Unit aelevationUnit, int aelevationDecimalDigits,
                                            Unit adischargeUnit, int adischargeDecimalDigits,
                                            Unit aslopeUnit, int aslopeDecimalDigits,
                                            Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, elementId, domainProject, resultProfileAdapter, aleftStation,
                   apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits,
                   aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit,
                   aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        { }

        /// <summary>
        /// Same as above, with no settings element and defaults of feet, CFS and foot per foot,
        /// each with zero decimal digits.
        /// </summary>
        public CrossSectionProfileComponentAdapter(int elementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter,
                                       double aleftStation, int apreviousElementId, int anextElementId,
                                       Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId,
                   elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Signed Length
        /// </summary>
        public override double SignedLength
        {
            // A node takes up no length along the profile.
            get { return 0; }
        }

        #endregion

        #region new measurements for cx elements

        /// <summary>
        /// Reads the Physical_Material text from the manager for the element's own type. Any
        /// exception in the lookup or in the cast to string yields an empty string instead.
        /// </summary>
        public static string GetCrossSectionMaterial(IDomainDataSet domainDataSet, int crossSectionDomainElementID)
        {
            string material = string.Empty;

            int tId = domainDataSet.DomainElementTypeID(crossSectionDomainElementID);
            try
            {
                IDomainElementManager dem = domainDataSet.DomainElementManager(tId);
                IField fld = dem.DomainElementField("Physical_Material", "Physical");
                string val = (string)fld.GetValue(crossSectionDomainElementID);
                material = val;
            }
            catch
            {
                material = string.Empty;
            }

            return material;
        }

        /// <summary>
        /// Returns the section depth in elevationUnitIndex. A trapezoidal section gives its channel
        /// depth (custom) or its matched class-size rise (catalog). An irregular section gives the
        /// spread between its highest and lowest point elevations. Any other type, or missing data,
        /// gives 0.
        /// </summary>
        public static double GetCrossSectionNodeMaxDepth(IDomainDataSet domainDataSet, int crossSectionDomainElementID,
                                                               UnitConversionManager.UnitIndex elevationUnitIndex)
        {
            int tId = domainDataSet.DomainElementTypeID(crossSectionDomainElementID);
            IDomainElementManager dem = domainDataSet.DomainElementManager(tId);

            IField typeFld = dem.DomainElementField("CxDataType", "Physical");
            CxDataTypeEnum cxType = (CxDataTypeEnum)typeFld.GetValue(crossSectionDomainElementID);

            IField cxnFld = dem.DomainElementField("CrossSectionType", "Physical");
            int cnxType = (int)cxnFld.GetValue(crossSectionDomainElementID);
            // Custom elements carry their own shape data; all others refer to a catalog cross
            // section.
            bool isCustomElement = (cnxType == (int) CrossSectionTypes.Custom);

            bool hasCatCx = false;
            ISupportElementManager sem = domainDataSet.SupportElementManager((int) DomainElementType.CatalogCrossSection);
            int catCxId = 0;
            IField shapeClassSizeFld = sem.SupportElementField("ClassSizeCollection");
            IField physicalClassSizeFld = dem.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
            string physicalClassSize = (string)physicalClassSizeFld.GetValue(crossSectionDomainElementID);
            int classSizeId = -1;
            ICollectionFieldListManager catCxShapeMgr = null;

            if (!isCustomElement)
            {
                // cx lookup, compare to catalog shape type
                IField catShapeFld = dem.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
                object oCatCxId = catShapeFld.GetValue(crossSectionDomainElementID);
                // A null catalog reference becomes id 0, which then goes to the existence check.
                catCxId = (oCatCxId != null) ? (int)oCatCxId : 0;
                sem = domainDataSet.SupportElementManager((int) DomainElementType.CatalogCrossSection);
                hasCatCx = sem.Exists(catCxId);
                catCxShapeMgr = (ICollectionFieldListManager)shapeClassSizeFld.GetValue(catCxId);
                if (hasCatCx)
                {
                    IField catTypeFld = sem.SupportElementField("CatalogConduitShape");
                    int catType = (int)catTypeFld.GetValue(catCxId);

                    // The catalog shape replaces the element's CxDataType for irregular and
                    // trapezoidal shapes; other catalog shapes leave it as read.
                    if (catType == (int) CatalogConduitShapeEnum.IrregularChannel)
                    {
                        cxType = CxDataTypeEnum.GenericCxType;
                    }
                    else if (catType == (int)CatalogConduitShapeEnum.TrapezoidalChannel)
                    {
                        cxType = CxDataTypeEnum.TrapizoidalCxType;
                    }
                    FilterContextCollection fcc = new FilterContextCollection();
                    IField nameFld = catCxShapeMgr.Field("ClassSizeCollection_Guid");
                    fcc.Add(nameFld, ComparisonOperator.EqualTo, physicalClassSize);
                    // Keeps rows of the catalog's class-size collection whose Guid equals the
                    // element's stored class size, and uses the first one.
                    HmIDCollection idc = (HmIDCollection)((ISelectableManager)catCxShapeMgr).SelectElementIDs(new SortContextCollection(), fcc);
                    // If no class size matches, classSizeId stays -1 and no rise is read.
                    if (idc.Count > 0)
                    {
                        classSizeId = idc[0];
                    }
                }
            }

            switch (cxType)
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    double value1 = 0.0;
                    if (isCustomElement)
                    { 
                        IUnitizedField Fld = (IUnitizedField)dem.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");
                        // Setting WorkingUnitIndex before reading makes GetDoubleValue return the
                        // depth in the requested unit.
                        Fld.WorkingUnitIndex = elevationUnitIndex;
                        value1 = Fld.GetDoubleValue(crossSectionDomainElementID);
                    }
                    else if (hasCatCx && classSizeId != -1)
                    {
                        IUnitizedField Fld = catCxShapeMgr.Field("ClassSizeCollection_Rise") as IUnitizedField;
                        Fld.WorkingUnitIndex = elevationUnitIndex;
                        // Without a matching class size this branch is skipped and the depth stays
                        // 0.
                        value1 = Fld.GetDoubleValue(classSizeId);
                    }
                    return value1;
                case CxDataTypeEnum.GenericCxType:
                    double value2 = 0.0;
                    IField genFld = null;
                    if (isCustomElement)
                    {
                        genFld = dem.DomainElementField("IrregularChannelCollection", "Physical");
                        ICollectionFieldListManager mgr = (ICollectionFieldListManager)genFld.GetValue(crossSectionDomainElementID);
                        IUnitizedField Fld = (IUnitizedField)mgr.Field("IrregularChannelCollection_Elevation");
                        Fld.WorkingUnitIndex = elevationUnitIndex;
                        IDictionary data = Fld.GetValues();
                        if (data.Count > 0)
                        {
                            double[] all = DictionaryToDoublesArray(data);
                            // Depth is the elevation range of the points. Example: elevations
                            // 100.5, 98.0 and 101.2 give 3.2; an empty collection leaves 0.
                            value2 = MathLibrary.Max(all) - MathLibrary.Min(all);
                        }
                    }
                    else if (hasCatCx)
                    {
                        // Catalog irregular shapes read their points from the catalog entry; the
                        // class-size match is not used here.
                        genFld = sem.SupportElementField("IrregularChannelCollection");
                        ICollectionFieldListManager mgr = (ICollectionFieldListManager)genFld.GetValue(catCxId);
                        IUnitizedField Fld = (IUnitizedField)mgr.Field("IrregularChannelCollection_Elevation");
                        Fld.WorkingUnitIndex = elevationUnitIndex;
                        IDictionary data = Fld.GetValues();
                        if (data.Count > 0)
                        {
                            double[] all = DictionaryToDoublesArray(data);
                            value2 = MathLibrary.Max(all) - MathLibrary.Min(all);
                        }
                    }
                    return value2;
                default:
                    return 0;
            }
        }
        #endregion

        #region measurements with cx - in feet

        public override double TopElevation
        {
            // Recomputed from the data set on every read and added to the invert.
            get { return GetCrossSectionNodeMaxDepth(DomainElementManager.DomainDataSet, DomainElement.Id, ElevationUnitIndex) + InvertElevation; }
        }

        /// <summary>
        /// Copies the dictionary's values in enumeration order; each must be a boxed double or the
        /// cast throws. Order does not affect the max and min taken from the result.
        /// </summary>
        private static double[] DictionaryToDoublesArray(IDictionary adictionary)
        {
            double[] newData = new double[adictionary.Count];
            IEnumerator valueEnum = adictionary.Values.GetEnumerator();
            int i = 0;
            while (valueEnum.MoveNext())
            {
                newData[i] = (double)valueEnum.Current;
                i++;
            }
            return newData;
        }

        #endregion
    }
}
