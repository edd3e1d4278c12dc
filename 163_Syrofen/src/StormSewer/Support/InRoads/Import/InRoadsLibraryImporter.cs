/*
 * Builds storm sewer catalog entries from a structures data file. PopulateDataLayer finds that
 * file next to the executable path from GetInRoadsExePath and picks it by the project's unit
 * system. The other helpers turn each record into labelled catalog rows. Conduit sizes are added
 * as child rows of a catalog conduit class, and each length or dimension is written after the
 * target field's working unit is switched to the metric or imperial unit in use. Material
 * roughness comes from the last material library that the engineering library service returns. It
 * is cached once as a label-to-id map with four coefficient fields, and copied onto a conduit
 * whose material label is found in that map. InitializeMaterialsMap must run before
 * UpdateConduitMaterial, or no roughness is copied.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
    #region InRoadsLibraryImporter Declaration

    public partial class InRoadsLibraryImporter : InRoadsLibraryBase
    {
        #region Constructors/Destructor

        #endregion
        #region Properties

        /// <summary>
        /// Returns the map object itself rather than a copy, and it stays null until assigned.
        /// </summary>
        public Hashtable InletNameMap
        {
            get
            {
                return m_inletNameMap;
            }
        }
        public Hashtable ConduitNameMap
        {
            get
            {
                return m_conduitNameMap;
            }
        }

        #endregion

        /// <summary>
        /// Returns false when no executable path is found. Otherwise it derives the structures file
        /// path and returns the result of the string overload. Metric is set from the project
        /// first, so after a successful path lookup it matches the project's units.
        /// </summary>
        public bool PopulateDataLayer()
        {
            string exePath = GetInRoadsExePath();
            string dataPath;

            if (exePath == null)
            {
                return false;
            }
            else
            {
                // Example: "...\bin\InRoads.exe" becomes "...\data\metric\m_structures.dat".
                // string.Replace is ordinal and case-sensitive, so a path without that exact
                // segment is passed on unchanged.
                if (m_pProject.IsMetric)
                {
                    dataPath = exePath.Replace(@"bin\InRoads.exe", @"data\metric\m_structures.dat");
                    m_Metric = true;
                }
                else
                {
                    dataPath = exePath.Replace(@"bin\InRoads.exe", @"data\imperial\i_structures.dat");
                    m_Metric = false;
                }
                
                return PopulateDataLayer(dataPath);
            }
        }

        /// <summary>
        /// Builds "[type label] class L x W", leaving out the label and its space when
        /// GetLabelFromInletType returns empty. Example: class "B" with 3 and 2 gives
        /// "&lt;label&gt; B 3 x 2", or "B 3 x 2" with no label. The numbers use double.ToString()
        /// with the current culture, so 2.5 can print as "2,5".
        /// </summary>
        public string GenerateCatalogInletName(string className, double length, double width, Syrofen.Domain.LibraryObjects.InletType type)
        {
            string prefix = GetLabelFromInletType(type);

            if (prefix.Length > 0)
            {
                return prefix + " " + className + " " + length.ToString() + " x " + width.ToString();
            }
            else
            {
                return className + " " + length.ToString() + " x " + width.ToString();
            }
        }

        /// <summary>
        /// Single-dimension form of the name above, e.g. class "B" with length 4 and no type label
        /// gives "B 4".
        /// </summary>
        public string GenerateCatalogInletName(string className, double length, Syrofen.Domain.LibraryObjects.InletType type)
        {
            string prefix = GetLabelFromInletType(type);

            if (prefix.Length > 0)
            {
                return prefix + " " + className + " " + length.ToString();
            }
            else
            {
                return className + " " + length.ToString();
            }
        }

        /// <summary>
        /// Height is printed before width. For example, width 36, height 24, thickness 3,
        /// "Concrete" and "Box" give "24 x 36 x 3 Concrete Box".
        /// </summary>
        public string GenerateCatalogConduitName(string materialName, double width, double height, double thickness, string shape)
        {
            return string.Format("{0} x {1} x {2} {3} {4}", height.ToString(), width.ToString(), thickness.ToString(), materialName, shape);
        }

        /// <summary>
        /// Two-dimension form: width 12, thickness 2, "PVC" and "Circular" give "12 x 2 PVC
        /// Circular".
        /// </summary>
        public string GenerateCatalogConduitName(string materialName, double width, double thickness, string shape)
        {
            return string.Format("{0} x {1} {2} {3}", width.ToString(), thickness.ToString(), materialName, shape);
        }

        /// <summary>
        /// Maps material label to material library id, and stays null until InitializeMaterialsMap
        /// finds a library.
        /// </summary>
        public Hashtable MaterialsMap
        {
            get
            {
                return m_materialsMap;
            }
        }


        /// <summary>
        /// A span below 0.001 counts as no span, so only the rise is shown. Metric rise 600 with
        /// span 0 gives "600.00 mm"; imperial rise 24 with span 36 gives "24.00 x 36.00 in". Values
        /// always show two decimals, and no conversion is done: the unit text follows only the
        /// flag.
        /// </summary>
        protected string createSizeLabel(SizeData sizeData, bool isMetric)
        {
            string sizeLabel = string.Empty;

            if (isMetric)
            {
                if (sizeData.span < 0.001)
                {
                    sizeLabel = sizeData.rise.ToString("0.00") + " mm";
                }
                else
                {
                    sizeLabel = sizeData.rise.ToString("0.00") + " x " + sizeData.span.ToString("0.00") + " mm";
                }
            }
            else
            {
                if (sizeData.span < 0.001)
                {
                    sizeLabel = sizeData.rise.ToString("0.00") + " in";
                }
                else
                {
                    sizeLabel = sizeData.rise.ToString("0.00") + " x " + sizeData.span.ToString("0.00") + " in";
                }
            }
            return sizeLabel;
        }

        /// <summary>
        /// Only Real fields get a working unit; other field types take the value as given. For
        /// linear values the metric case uses meters, and the imperial case goes through
        /// UpdateField with US survey feet. Non-linear values use millimeters or inches. The
        /// working unit must be set before SetValue so the number is read in that unit, and the
        /// cast assumes every Real field passed here is an IUnitizedField.
        /// </summary>
        protected void setUnitsAndValue(IEditField field, int rowID, double value, bool isMetric, bool isSurveyFeet, bool isLinear)
        {
            if (field.FieldDataType == FieldDataType.Real)
            {
                if (isLinear)
                {
                    if (isMetric)
                    {
                        ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                        field.SetValue(rowID, value);
                    }
                    else
                    {
                        if (isSurveyFeet)
                        {
                            UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.USSurveyFoot);
                        }
                        else
                        {
                            UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.USSurveyFoot);
                        }
                    }
                }
                else
                {
                    if (isMetric)
                    {
                        ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                        field.SetValue(rowID,value);
                    }
                    else
                    {
                        ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                        field.SetValue(rowID, value);
                    }
                }
            }
            else
            {
                field.SetValue(rowID, value);                
            }
        }

        /// <summary>
        /// Zeroes the geometry, area and roughness values so that a reused SizeData carries no
        /// numbers from an earlier record. Thickness, label, material and shape are left as they
        /// are.
        /// </summary>
        protected void initializeSizeData(SizeData sizeData)
        {
            sizeData.rise = 0.0;
            sizeData.span = 0.0;
            sizeData.topRadius = 0.0;
            sizeData.bottomRadius = 0.0;
            sizeData.bottomDistance = 0.0;
            sizeData.cornerRadius = 0.0;
            sizeData.fullArea = 0.0;
            sizeData.mannings = 0.0;
            sizeData.kutters = 0.0;
            sizeData.darcy = 0.0;
            sizeData.hazen = 0.0;
        }

        /// <summary>
        /// Adds one size row under the given catalog conduit class and returns its new Guid. The
        /// Guid and the class id are also stored on sizeData. Label and AvailableForDesign are set
        /// for every shape.
        /// </summary>
        protected Guid AddSize(ICrossElementFieldListManager xcflm, ISupportElementManager catalogConduitManager, 
            CatalogConduitShapeEnum shape, int catalogConduitClassID, 
            string label, SizeData sizeData, bool isMetric, bool isSurveyFeet)
        {
            // The class must be the active element before Add so that the new row is created under
            // it.
            xcflm.ActiveElementID = catalogConduitClassID;
            int id_Size = xcflm.Add();

            Guid newSize = Guid.NewGuid();
            ((IEditField)xcflm.Field("ClassSizeCollection_Guid")).SetValue(id_Size, newSize.ToString());

            sizeData.CatalogConduitClassID = catalogConduitClassID;
            sizeData.Size = newSize;

            // The roughness fields always take slots 0 to 3 and shape fields are appended after
            // them, so the shape-specific indices below start at 4 in every case.
            FieldCollection fieldCollection = new FieldCollection();

            fieldCollection.Add(xcflm.Field("ClassSizeCollection_ManningsN"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_KuttersN"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_DarcyWeisbachE"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_HazenWilliamsC"));

            ((IEditField)fieldCollection[0]).SetValue(id_Size, sizeData.mannings);
            ((IEditField)fieldCollection[1]).SetValue(id_Size, sizeData.kutters);
            // The Darcy-Weisbach roughness is passed as linear, so it gets the same length unit as
            // the dimensions.
            setUnitsAndValue((IEditField)fieldCollection[2], id_Size, sizeData.darcy, isMetric, isSurveyFeet, true);
            ((IEditField)fieldCollection[3]).SetValue(id_Size, sizeData.hazen);

            IEditField field = xcflm.Field("ClassSizeCollection_WallWidth") as IEditField;
            setUnitsAndValue(field, id_Size, sizeData.thickness, isMetric, isSurveyFeet, true);

            // Circular writes only the inside diameter, taken from rise. Rectangular and ellipse
            // write rise and span, and irregular adds area, three radii and the bottom distance.
            // Any other shape gets no dimension fields.
            switch (shape)
            {
                case CatalogConduitShapeEnum.Circular:
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_InsideDiameter"));
                    setUnitsAndValue((IEditField)fieldCollection[4], id_Size, sizeData.rise, isMetric, isSurveyFeet, true);
                    break;
                
                
                case CatalogConduitShapeEnum.Rectangular:
                case CatalogConduitShapeEnum.Ellipse:
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_Rise"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_Span"));
                    setUnitsAndValue((IEditField)fieldCollection[4], id_Size, sizeData.rise, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fieldCollection[5], id_Size, sizeData.span, isMetric, isSurveyFeet, true);
                    break;

                case CatalogConduitShapeEnum.Irregular:
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_Rise"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_Span"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_FullArea"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_BottomRadius"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_CornerRadius"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_TopRadius"));
                    fieldCollection.Add(xcflm.Field("ClassSizeCollection_BottomDistance"));
                    
                    setUnitsAndValue((IEditField)fieldCollection[4], id_Size, sizeData.rise, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fieldCollection[5], id_Size, sizeData.span, isMetric, isSurveyFeet, true);
                    // Full area is passed as non-linear, so it is written in millimeters or inches
                    // rather than meters or feet.
                    setUnitsAndValue((IEditField)fieldCollection[6], id_Size, sizeData.fullArea, isMetric, isSurveyFeet, false);
                    //7: bottomRadius, 8: cornerRadius, 9: topRadius, 10: distance to bottom radius
                    setUnitsAndValue((IEditField)fieldCollection[7], id_Size, sizeData.bottomRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fieldCollection[8], id_Size, sizeData.cornerRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fieldCollection[9], id_Size, sizeData.topRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fieldCollection[10], id_Size, sizeData.bottomDistance, isMetric, isSurveyFeet, true);
                    break;
            }
            ((IEditField)xcflm.Field("ClassSizeCollection_Label")).SetValue(id_Size, label);
            ((IEditField)xcflm.Field("ClassSizeCollection_AvailableForDesign")).SetValue(id_Size, true);

            return newSize;
        }

        /// <summary>
        /// Linear search for the first item whose shape, material and label all match; string ==
        /// compares ordinally and is case-sensitive. On a match index gets that position and true
        /// is returned. Otherwise index is left untouched and false is returned, so callers must
        /// not read index after a miss. Example: in [A, B, A2] where A2 has A's keys, index 0 is
        /// returned.
        /// </summary>
        protected bool FindSize(List<SizeData> catalogConduitItems, ref int index, int shape, string material, string Label)
        {
            for (int i = 0; i < catalogConduitItems.Count; ++i)
            {
                if (catalogConduitItems[i].shapeType == shape &&
                    catalogConduitItems[i].material == material &&
                    catalogConduitItems[i].label == Label)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        protected InRoadsImportProject ProjectData { get { return m_pProject; } }

        /// <summary>
        /// Unit flag that PopulateDataLayer sets from the project; the setter lets a caller
        /// override it afterwards.
        /// </summary>
        public bool Metric
        {
            get
            {
                return m_Metric;
            }
            set
            {
                m_Metric = value;
            }
        }




        #region Attributes
        protected bool m_Metric;
        protected InRoadsImportProject m_pProject;

        protected IEngineeringLibrary m_materialsLibrary;

        protected Hashtable m_materialsMap = null;

        protected Hashtable m_conduitNameMap = null;
        protected Hashtable m_inletNameMap = null;

        /// <summary>
        /// Coefficient fields of the chosen material library. They are set together with
        /// m_materialsMap and read by UpdateConduitMaterial with ids from that map.
        /// </summary>
        protected IUnitizedField m_materialManningsField = null;
        protected IUnitizedField m_materialKuttersnField = null;
        protected IUnitizedField m_materialDarcyField = null;
        protected IUnitizedField m_materialHazenField = null;

        /// <summary>
        /// A non-null map skips all work, so this loads at most once. When no material library
        /// exists it returns with the map still null, and a later call tries again. The finally
        /// block closes the service on every path, including that early return and any exception.
        /// </summary>
        protected virtual void InitializeMaterialsMap()
        {
            string materialLabel;

            if (m_materialsMap == null)
            {
                try
                {
                    // The library service must use the same connection type as the project's data
                    // source before it is opened.
                    EngineeringLibraryService.ConnectionType = (ConnectionType)((IDataSourceConnection)m_pProject.DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType);
                    EngineeringLibraryService.Open();

                    EngineeringLibraryCollection materialsLibraries = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary",Syrofen.Support.Support.HmiProductBeta.Hammer);

                    if (materialsLibraries.Count == 0)
                    {
                        return;
                    }

                    // When there are several libraries, the last one in the returned collection is
                    // used.
                    m_materialsLibrary = materialsLibraries[materialsLibraries.Count - 1];

                    IField field = m_materialsLibrary.EngineeringLibraryField("Label");
                    HmIDCollection ids = m_materialsLibrary.ElementIDs();
                    m_materialsMap = new Hashtable(ids.Count);
                    for (int i = 0; i < ids.Count; i++)
                    {
                        materialLabel = field.GetValue(ids[i]) as string;
                        // Labels are the keys, so when two materials share a label the later id
                        // replaces the earlier one.
                        m_materialsMap[materialLabel] = ids[i];
                    }
                    m_materialManningsField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient") as IUnitizedField;
                    m_materialKuttersnField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient") as IUnitizedField;
                    m_materialDarcyField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryRoughnessHeight") as IUnitizedField;
                    m_materialHazenField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient") as IUnitizedField;
                }
                finally
                {
                    EngineeringLibraryService.Close();
                }
            }
        }
        /// <summary>
        /// Always writes the material text to the conduit row. The four roughness coefficients are
        /// copied onto the same row only when that label is in m_materialsMap; with a null map or
        /// an unknown label, nothing else is written. pMaterial is read as a zero-terminated UTF-16
        /// string, so it must point to readable chars ending in a zero char.
        /// </summary>
        protected virtual unsafe void UpdateConduitMaterial(ISupportElementManager pPipeGroupManager, int id,
            MATERIALS* pMaterial)
        {
            int materialId;
            object sortKeyValue;
            string m = new string ((char*)pMaterial);
            string fieldName = "CatalogConduit_Material";
            ((IEditField)pPipeGroupManager.SupportElementField(fieldName)).SetValue(id, m);

            if (m_materialsMap != null && m_materialsMap.Contains(m))
            {
                materialId = (int)m_materialsMap[m];

                // These unboxing casts need the library fields to hold double values; any other
                // boxed type throws InvalidCastException.
                double manningsValue  = (double)m_materialManningsField.GetValue(materialId);
                double kuttersnValue  = (double)m_materialKuttersnField.GetValue(materialId);
                double darcyValue     = (double)m_materialDarcyField.GetValue(materialId);
                double hazenValue     = (double)m_materialHazenField.GetValue(materialId);

                // sortKeyValue only holds the value being written to each roughness field in turn.
                sortKeyValue = manningsValue;
                fieldName = "ConstantRoughnessType_ManningsN";
                ((IEditField)pPipeGroupManager.SupportElementField(fieldName)).SetValue(id, sortKeyValue);

                sortKeyValue = kuttersnValue;
                fieldName = "ConstantRoughnessType_KuttersN";
                ((IEditField)pPipeGroupManager.SupportElementField(fieldName)).SetValue(id, sortKeyValue);
                
                sortKeyValue = darcyValue;
                fieldName = "ConstantRoughnessType_DarcyWeisbachE";
                ((IEditField)pPipeGroupManager.SupportElementField(fieldName)).SetValue(id, sortKeyValue);

                sortKeyValue = hazenValue;
                fieldName = "ConstantRoughnessType_HazenWilliamsC";
                ((IEditField)pPipeGroupManager.SupportElementField(fieldName)).SetValue(id, sortKeyValue);
            }
        }

        /// <summary>
        /// Sets the working unit before writing so that value is read in uIndex. pField must be
        /// both an IEditField and an IUnitizedField.
        /// </summary>
        protected static void UpdateField(IField pField, int id, object value, UnitConversionManager.UnitIndex uIndex)
        {
            IEditField field = pField as IEditField;
            ((IUnitizedField)field).WorkingUnitIndex = uIndex;
            field.SetValue(id, value);
        }

        /// <summary>
        /// Plain write with no unit change, so the field's current working unit applies.
        /// </summary>
        protected static void UpdateField(IField pField, int id, object value)
        {
            IEditField field = pField as IEditField;
            field.SetValue(id, value);
        }

        /// <summary>
        /// Like the unit-setting UpdateField, but first looks the field up by name on the support
        /// element manager.
        /// </summary>
        protected static void UpdateSupportElementField(ISupportElementManager pMgr, 
            int id, string fieldName, 
            object value, UnitConversionManager.UnitIndex uIndex)
        {
            IEditField field = pMgr.SupportElementField(fieldName) as IEditField;
            ((IUnitizedField)field).WorkingUnitIndex = uIndex;
            field.SetValue(id, value);
        }

        protected static void UpdateSupportElementField(ISupportElementManager pMgr,
            int id, string fieldName,
            object value)
        {
            IEditField field = pMgr.SupportElementField(fieldName) as IEditField;
            field.SetValue(id, value);
        }

        /// <summary>
        /// Maps an inlet type to its localized TextManager label. Unlisted types give an empty
        /// string, which the inlet name builders treat as no prefix.
        /// </summary>
        private string GetLabelFromInletType(Syrofen.Domain.LibraryObjects.InletType inletType)
        {
            string label = string.Empty;

            switch (inletType)
	        {
                case Syrofen.Domain.LibraryObjects.InletType.Combination:
                    label = TextManager.Current["inlettype_combinationtype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.Curb: 
                    label = TextManager.Current["inlettype_curbtype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.Ditch:
                    label = TextManager.Current["inlettype_ditchtype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.Grate:
                    label = TextManager.Current["inlettype_gratetype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.Slot: 
                    label = TextManager.Current["inlettype_slottype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.Generic:
                    label = TextManager.Current["inlettype_genericinlettypetype"];
                    break;
                case Syrofen.Domain.LibraryObjects.InletType.DepthCapturedFlow:
                    label = TextManager.Current["inlettype_depthcapturedflowtypetype"];
                    break;
                default: break;
	        }

            return label;
        }

        #endregion

    }

    #endregion
}
