/*
 * Imports library data into the domain data set, covering inlet definitions and a conduit catalog.
 * Inlet items become support elements whose fields are written through the
 * UpdateSupportElementField and UpdateField helpers, with a working unit set on each field before
 * its value. Conduit sizes are first collected by AddConduitItem into a map keyed by shape and
 * then by description. loadConduitCatalog then matches each collected size against the existing
 * catalog rows by shape, material and label, and adds a class and size rows through AddSize for
 * any size it cannot match. The material defaults come from MaterialsMap, so
 * InitializeMaterialsMap has to run first, as ImportAll does.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.MX.Base;
using Syrofen.MX.Processors;
using Syrofen.MX.Importers;


using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.Domain.ModelingObjects;
using Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Importers
{
    public partial class MXLibraryImporter : MXLibraryProcessor
    {
        public MXLibraryImporter(MXProjectBase MXProject)
            : base(MXProject)
        {
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, the first step that returns false stops the later
        /// steps and makes the whole import return false.
        /// </summary>
        public bool ImportAll(SchemeItem MXSchemeData)
        {
            // MaterialsMap has to be filled before AddConduitItem looks up roughness defaults by
            // material name.
            InitializeMaterialsMap();

            return (AddAllRainfallItems(MXSchemeData) &&
                    AddAllInletItems(MXSchemeData) &&
                    AddAllPipeItems(MXSchemeData));
        }

        public bool AddAllRainfallItems(SchemeItem MXSchemeData)
        {
            return true;
        }

        public bool AddAllInletItems(SchemeItem MXSchemeData)
        {
            return true;            
        }

        /// <summary>
        /// Adds one curb inlet support element and returns its new id. The label comes from
        /// inletId, which is read but never reassigned despite being passed by ref.
        /// </summary>
        public int AddCurbItem(INLET_LIBRARY_ITEM inletItem, ref string inletId)
        {
            ISupportElementManager inletGroupManager = DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            int id = inletGroupManager.Add();

            this.UpdateField(inletGroupManager.ModelingElementField("Label"), id, inletId);

            this.UpdateSupportElementField(inletGroupManager, id, "InletType", (InletType.Curb));
            // The element has to exist and carry its type before SetCurbData fills the curb fields
            // under the same id.
            SetCurbData(inletGroupManager, inletItem, id);

            return id;
        }

        /// <summary>
        /// Same steps as AddCurbItem, except the type is Grate and SetGrateData supplies the
        /// dimensions.
        /// </summary>
        public int AddGrateItem(INLET_LIBRARY_ITEM inletItem, ref string inletId)
        {
            ISupportElementManager inletGroupManager = DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            int id = inletGroupManager.Add();

            this.UpdateField(inletGroupManager.ModelingElementField("Label"), id, inletId);

            this.UpdateSupportElementField(inletGroupManager, id, "InletType", (InletType.Grate));
            SetGrateData(inletGroupManager, inletItem, id);

            return id;
        }

        /// <summary>
        /// Copies the curb geometry into the inlet element. Lengths are written in the project
        /// length unit and the opening and depression values in the sub-length unit.
        /// </summary>
        public void SetCurbData(ISupportElementManager inletGroupManager, INLET_LIBRARY_ITEM inletItem, int id)
        {
            UpdateSupportElementField(inletGroupManager, id, "Inlet_StructureLength", inletItem.curbData.lengthCurb, ProjectData.Units.LengthUnit);
            // The structure width is always the constant 4.0 in the length unit, whatever the
            // library item holds.
            UpdateSupportElementField(inletGroupManager, id, "Inlet_StructureWidth", 4.0, ProjectData.Units.LengthUnit);
            // The opening height is scaled by 12 before it is written in the sub-length unit, so
            // 0.5 becomes 6.0.
            UpdateSupportElementField(inletGroupManager, id, "InletType_CurbOpeningHeight", inletItem.curbData.heightCurbOpening * 12.0, ProjectData.Units.SubLengthUnit);
            UpdateSupportElementField(inletGroupManager, id, "InletType_DefaultCurbOpeningLength", inletItem.curbData.lengthCurb, ProjectData.Units.LengthUnit);
            // Every isDepression value other than 1 takes the depression branch. A value of 1
            // zeroes both the depression depth and the depression width.
            if (inletItem.curbData.isDepression != 1)
            {
                Double depWidth = inletItem.curbData.widthDepression;
                UpdateSupportElementField(inletGroupManager, id, "InletType_DepressionWidth", depWidth, ProjectData.Units.SubLengthUnit);
                // When isSlope is -1, the depression depth is derived from the slope times the
                // width. For example, slope 0.08 and width 24 give 1.92. Any other value uses
                // depthDepression directly.
                if (inletItem.curbData.isSlope == -1)
                {
                    Double depOffset = inletItem.curbData.slopeDepression * depWidth;
                    UpdateSupportElementField(inletGroupManager, id, "InletType_LocalDepression", depOffset, ProjectData.Units.SubLengthUnit);
                }
                else
                {
                    UpdateSupportElementField(inletGroupManager, id, "InletType_LocalDepression", inletItem.curbData.depthDepression, ProjectData.Units.SubLengthUnit);
                }
            }
            else
            {
                UpdateSupportElementField(inletGroupManager, id, "InletType_LocalDepression", 0.0, ProjectData.Units.SubLengthUnit);
                UpdateSupportElementField(inletGroupManager, id, "InletType_DepressionWidth", 0.0, ProjectData.Units.SubLengthUnit);
            }
        }

        /// <summary>
        /// Only profileType 0 is handled. Any other profile type returns without writing a grate
        /// field, so the element keeps only its label and type.
        /// </summary>
        public void SetGrateData(ISupportElementManager inletGroupManager, INLET_LIBRARY_ITEM inletItem, int id)
        {
            int profileType = inletItem.profileType;
            switch (profileType)
            {
                case 0:
                    {
                        // The width is derived as area divided by length, so area 6.0 and length
                        // 3.0 give 2.0. This is double division, so a zero length gives an
                        // infinite or NaN width, and that value is written as it stands.
                        Double gratewidth = inletItem.grateData.areaGrate / inletItem.grateData.lengthGrate;
                        UpdateSupportElementField(inletGroupManager, id, "Inlet_StructureLength", inletItem.grateData.lengthGrate, ProjectData.Units.LengthUnit);
                        UpdateSupportElementField(inletGroupManager, id, "Inlet_StructureWidth", gratewidth, ProjectData.Units.LengthUnit);
                        UpdateSupportElementField(inletGroupManager, id, "GrateType", inletItem.grateData.grateType);
                        UpdateSupportElementField(inletGroupManager, id, "InletType_GrateWidth", inletItem.grateData.widthGrate, ProjectData.Units.LengthUnit);
                        UpdateSupportElementField(inletGroupManager, id, "InletType_DefaultGrateLength", inletItem.grateData.lengthGrate, ProjectData.Units.LengthUnit);
                        break;
                    }
            }
        }

        /// <summary>
        /// Zeroes the status and every geometry and roughness value. The id, label, material and
        /// catalog links are left untouched.
        /// </summary>
        public void initializeSizeData(SizeData sizeData)
        {
            sizeData.status = 0;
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
            sizeData.thickness = 0.0;
        }

        /// <summary>
        /// Builds a circular-pipe SizeData and files it in catalogClassMap under its description,
        /// creating the nested dictionary and list as needed. It returns the same instance that was
        /// added to the list. Passing 0.0 for darcyNumber or manningsNumber means the material's
        /// default is used instead.
        /// </summary>
        public SizeData AddConduitItem(int materialId, int pipeId, Double diameter, Double thickness, Double darcyNumber, Double manningsNumber, string description, IDictionary<CatalogConduitShapeEnum, IDictionary<string, IList<SizeData>>> catalogClassMap)
        {
            CatalogConduitShapeEnum shape;
            SizeData sizeData = new SizeData();
            initializeSizeData(sizeData);

            // The pipe id is stored through a char cast, so it keeps only the low 16 bits of
            // pipeId.
            sizeData.id = (char)pipeId;
            string materialName = MaterialName(materialId);
            if (string.IsNullOrEmpty(materialName))
            {
                // A status of -1 marks a size whose material id has no name. Its roughness values
                // stay at zero.
                sizeData.status = -1;
            }
            else
            {
                string mapKey = materialName;
                // Several concrete variants share the single "Concrete" defaults entry, and
                // "Plastic" uses the "PVC" entry. Any other name is looked up as it stands, and a
                // name that is absent leaves the roughness values at zero.
                if (materialName == "Reinforced Concrete" || materialName == "Prestressed Concrete" || materialName == "Precast Concrete")
                    mapKey = "Concrete";
                if (materialName == "Plastic")
                    mapKey = "PVC";           
                if (MaterialsMap.ContainsKey(mapKey))
                {
                    int index = (int)MaterialsMap[mapKey];
                    sizeData.kutters = (Double)KuttersField.GetValue(index);
                    if (darcyNumber == 0.0)
                    {
                        // Setting the working unit makes the default Darcy value come back in feet
                        // per second. That unit stays set on DarcyField after this call.
                        DarcyField.WorkingUnitIndex = UnitIndex.VelocityFeetPerSecond;
                        sizeData.darcy = (Double)DarcyField.GetValue(index);
                    }
                    else
                        sizeData.darcy = darcyNumber;
                    sizeData.hazen = (Double)HazenField.GetValue(index);
                    if (manningsNumber == 0.0)
                        sizeData.mannings = (Double)ManningsField.GetValue(index);
                    else
                        sizeData.mannings = manningsNumber;
                }
            }
            // Every size added here is filed as a circular pipe, and the diameter goes into rise
            // with a zero span.
            shape = CatalogConduitShapeEnum.CircularPipe;

            sizeData.rise = diameter;  //Tube height
            sizeData.span = 0.0;       //Tube width
            sizeData.thickness = thickness;

            if (!catalogClassMap.ContainsKey(shape))
                catalogClassMap.Add(shape, new Dictionary<string, IList<SizeData>>());
            if (string.IsNullOrEmpty(materialName))
                materialName = "<unknown>";
            // The inner map key is the description argument, so sizes are grouped by description
            // rather than by material name.
            materialName = description;

            if (!catalogClassMap[shape].ContainsKey(materialName))
                catalogClassMap[shape].Add(materialName, new List<SizeData>());
            catalogClassMap[shape][materialName].Add(sizeData);
            return sizeData;
        }

        /// <summary>
        /// Formats the size as it is looked up in the catalog. A span below 0.001 counts as no
        /// span. For example, rise 300 with span 0 gives "300.00 mm", and rise 36 with span 48
        /// gives "36.00 x 48.00 in". The numbers are formatted with the current culture, so the
        /// decimal separator follows it.
        /// </summary>
        public string createSizeLabel(SizeData sizeData, bool isMetric)
        {
            string label = string.Empty;
            if (isMetric)
            {
                if (sizeData.span < 0.001)
                    label = sizeData.rise.ToString("0.00") + " mm";
                else
                    label = sizeData.rise.ToString("0.00") + " x " + sizeData.span.ToString("0.00") + " mm";
            }
            else
            {
                if (sizeData.span < 0.001)
                    label = sizeData.rise.ToString("0.00") + " in";
                else
                    label = sizeData.rise.ToString("0.00") + " x " + sizeData.span.ToString("0.00") + " in";
            }
            return label;
        }

        /// <summary>
        /// Merges the collected sizes into the conduit catalog and always returns 0. Sizes that
        /// already exist receive the catalog's GUID and class id. Missing sizes are written as new
        /// rows under a new class created for their shape and material.
        /// </summary>
        public int loadConduitCatalog(IDictionary<CatalogConduitShapeEnum, IDictionary<string, IList<SizeData>>> catalogClassMap)
        {
            ISupportElementManager catalogConduitManager = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            IEditField label = (IEditField)catalogConduitManager.ModelingElementField("Label");
            IEditField shape = (IEditField)catalogConduitManager.SupportElementField("CatalogConduitShape");
            IEditField material = (IEditField)catalogConduitManager.SupportElementField("CatalogConduit_Material");

            // Maps each shape enumeration value to its display label so that new classes can be
            // named. The Dictionary indexer used later throws if a shape is not among these
            // members.
            IEnumeratedMember[] shapeEnumerations = ((IEnumeratedField)shape).GetEnumeratedMembers();
            IDictionary<CatalogConduitShapeEnum, string> shapes = new Dictionary<CatalogConduitShapeEnum, string>();
            for (int i = 0; i < shapeEnumerations.Length; i++)
            {
                shapes.Add((CatalogConduitShapeEnum)shapeEnumerations[i].EnumerationValue, shapeEnumerations[i].Label);
            }

            ICrossElementFieldListManager data = catalogConduitManager.CrossElementFieldListManager("ClassSizeCollection", new SortContextCollection(), new FilterContextCollection());
            List<SizeData> catalogConduitItems = new List<SizeData>();

            // The existing size rows are read only when at least one catalog class exists.
            // Otherwise the lookup list stays empty, and every collected size counts as new.
            if (catalogConduitManager.Count > 0)
            {
                IField elementID = data.Field("ElementID");
                IField classSizeLabel = data.Field("ClassSizeCollection_Label");
                IEditField classSizeGuid = (IEditField)data.Field("ClassSizeCollection_Guid");

                // Rows are read until ElementID returns DBNull, so the loop relies on that value
                // marking the end of the list rather than on a row count.
                for (int row = 0; elementID.GetValue(row) != DBNull.Value; row++)
                {
                    
                    int catalogConduitClassID = (int)elementID.GetValue(row);
                    string label1 = (string)classSizeLabel.GetValue(row);
                    int shape1 = (int)shape.GetValue(catalogConduitClassID);
                    string material1 = (string)material.GetValue(catalogConduitClassID);
                    Guid sizeGuid = new Guid((string)classSizeGuid.GetValue(row));

                   

                    catalogConduitItems.Add(new SizeData()
                    {
                        CatalogConduitClassID = catalogConduitClassID,
                        label = label1,
                        shapeType = shape1,
                        material = material1,
                        Size = sizeGuid,
                    });
                }
                // The list is reloaded after the rows are read, so the AddSize calls below work on
                // a freshly loaded list.
                data.Reload(new SortContextCollection(), new FilterContextCollection());
            }

            foreach (KeyValuePair<CatalogConduitShapeEnum, IDictionary<string, IList<SizeData>>> shapesPair in catalogClassMap)
            {
                CatalogConduitShapeEnum key = shapesPair.Key;
                // Irregular closed-section and custom pipes are skipped entirely, and their sizes
                // get no catalog link.
                if (key != CatalogConduitShapeEnum.IrregularClosedSectionPipe && key != CatalogConduitShapeEnum.CustomPipe)
                {
                    foreach (KeyValuePair<string, IList<SizeData>> materialsPair in shapesPair.Value)
                    {
                        bool foundRow = false;
                        int rowID = 0;

                        string material2 = materialsPair.Key;
                        IList<SizeData> sizeDataList = materialsPair.Value;
                        for (int i = 0; i < sizeDataList.Count; i++)
                        {
                            int row = 0;
                            // The lookup label is always built as metric, so a match also needs
                            // the catalog label to use "mm" and the same two-decimal text.
                            string label2 = createSizeLabel(materialsPair.Value[i], true);
                            bool found = FindSize(catalogConduitItems, ref row, (int) key, material2, label2);
                            if (found)
                            {
                                materialsPair.Value[i].Size = catalogConduitItems[row].Size;
                                materialsPair.Value[i].CatalogConduitClassID = catalogConduitItems[row].CatalogConduitClassID;
                            }
                            else
                            {
                                // The new class is created on the first unmatched size of a
                                // material. foundRow then sends every later unmatched size of that
                                // material into the same class. Sizes that are added are not put
                                // into catalogConduitItems, so they are not matched again during
                                // this call.
                                if (!foundRow && !found)
                                {
                                    rowID = catalogConduitManager.Add();
                                    shape.SetValue(rowID, (int) key);
                                    material.SetValue(rowID, material2);
                                    label.SetValue(rowID, shapes[key]+ " - " + material2);
                                    foundRow = true;
                                }
                                AddSize(data, catalogConduitManager, key, rowID, label2, materialsPair.Value[i], true, false);
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Scans linearly and reports the first row whose shape, material and label all match
        /// exactly; the string comparisons are case-sensitive. index is written only on a match and
        /// is left unchanged otherwise.
        /// </summary>
        public bool FindSize(List<SizeData> catalogConduitItems, ref int index, int shape, string material, string Label)
        {
            for (int row = 0; row < catalogConduitItems.Count; row++)
            {
                if ((int)catalogConduitItems[row].shapeType == shape)
                {
                    if (catalogConduitItems[row].material == material)
                    {
                        if (catalogConduitItems[row].label == Label)
                        {
                            index = row;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one size row under the given class and returns the new GUID. The GUID is stored in
        /// the row as a string and also written back, with the class id, into sizeData so that the
        /// caller's SizeData links to the new row.
        /// </summary>
        public Guid AddSize(ICrossElementFieldListManager xcflm, ISupportElementManager catalogConduitManager, CatalogConduitShapeEnum shape, int catalogConduitClassID, string label, SizeData sizeData, bool isMetric, bool isSurveyFeet)
        {
            // ActiveElementID has to be set before Add so that the new row belongs to this class.
            xcflm.ActiveElementID = catalogConduitClassID;
            int rowID = xcflm.Add();

            Guid guid = Guid.NewGuid();
            IField sizeGuid = xcflm.Field("ClassSizeCollection_Guid");
            ((IEditField)sizeGuid).SetValue(rowID, guid.ToString());

            sizeData.CatalogConduitClassID = catalogConduitClassID;
            sizeData.Size = guid;

            // The fields are read back by position, so indexes 0 to 5 depend on the order of these
            // Add calls.
            FieldCollection fieldCollection = new FieldCollection();
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_ManningsN"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_KuttersN"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_DarcyWeisbachE"));
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_HazenWilliamsC"));
            ((IEditField)fieldCollection[0]).SetValue(rowID, sizeData.mannings);
            ((IEditField)fieldCollection[1]).SetValue(rowID, sizeData.kutters);
            // The Darcy value, the inside diameter and the wall width all pass isLinear true. With
            // isMetric true, each of them is written in millimetres.
            setUnitsAndValue((IEditField)fieldCollection[2], rowID, sizeData.darcy, isMetric, isSurveyFeet, true);
            ((IEditField)fieldCollection[3]).SetValue(rowID, sizeData.hazen);

            fieldCollection.Add(xcflm.Field("ClassSizeCollection_InsideDiameter"));
            setUnitsAndValue((IEditField)fieldCollection[4], rowID, sizeData.rise, isMetric, isSurveyFeet, true);
            fieldCollection.Add(xcflm.Field("ClassSizeCollection_WallWidth"));
            setUnitsAndValue((IEditField)fieldCollection[5], rowID, sizeData.thickness, isMetric, isSurveyFeet, true);

            IField field = xcflm.Field("ClassSizeCollection_Label");
            ((IEditField)field).SetValue(rowID, label);

            IField field1 = xcflm.Field("ClassSizeCollection_AvailableForDesign");
            ((IEditField)field1).SetValue(rowID, true);

            return guid;
        }

        /// <summary>
        /// Only real-valued fields are given a working unit. Linear values go in millimetres or in
        /// feet, and other values go in millimetres or in inches. Imperial linear values use feet
        /// whichever isSurveyFeet is. Non-real fields receive the raw value.
        /// </summary>
        public void setUnitsAndValue(IEditField field, int rowID, Double value, bool isMetric, bool isSurveyFeet, bool isLinear)
        {
            if ((field as IField).FieldDataType == FieldDataType.Real)
            {
                if (isLinear)
                {
                    if (isMetric)
                        UpdateField(field, rowID, value, UnitIndex.Millimeters);
                    else
                    {
                        if (isSurveyFeet) 
                            UpdateField(field, rowID, value, UnitIndex.Feet);
                        else
                            UpdateField(field, rowID, value, UnitIndex.Feet);
                    }
                }
                else
                {
                    if (isMetric)
                        UpdateField(field, rowID, value, UnitIndex.Millimeters);
                    else
                        UpdateField(field, rowID, value, UnitIndex.Inches);
                }
            }
            else
                UpdateField(field, rowID, value);
        }

        public void UpdateSupportElementField(ISupportElementManager mgr, int id, string fieldName, Object value)
        {
            this.UpdateField(mgr.SupportElementField(fieldName), id, value);
        }

        public void UpdateSupportElementField(ISupportElementManager mgr, int id, string fieldName, Object value, UnitIndex uIndex)
        {
            this.UpdateField(mgr.SupportElementField(fieldName), id, value, uIndex);
        }

        public void UpdateField(IField field, int id, Object value)
        {
            ((field as IEditField)).SetValue(id, value);
        }

        /// <summary>
        /// The working unit is set on the field before the value, so the value is taken to be in
        /// that unit, and the unit stays set on the field afterwards. The field has to support both
        /// IEditField and IUnitizedField; otherwise an as-cast yields null and the call throws.
        /// </summary>
        public void UpdateField(IField field, int id, Object value, UnitIndex uIndex)
        {
            IEditField ef = field as IEditField;
            (ef as IUnitizedField).WorkingUnitIndex = uIndex;
            ef.SetValue(id, value);
        }

        /// <summary>
        /// Holds one inlet library entry. Only profileType and the curb and grate blocks are read
        /// here.
        /// </summary>
        public class INLET_LIBRARY_ITEM
        {
            public LIBRARY_ELEMENT_HEADER header = new LIBRARY_ELEMENT_HEADER();
            public int inletType;
            public int profileType;
            public SLOT_DATA slotData = new SLOT_DATA();
            public GRATE_DATA grateData = new GRATE_DATA();
            public CURB_DATA curbData = new CURB_DATA();
            /// <summary>
            /// reservedC starts as a 256-character string of null characters.
            /// </summary>
            public string reservedC = new string(new char[256]);
            public int[] reservedI = new int[10];
            public string payItem;
            public string criteriaFileName;
            public string cellNamePlan;
        }

        public class LIBRARY_ELEMENT_HEADER
        {
            public int type;
            public int unused;
            public string id;
            public string description;
        }

        public class CURB_DATA
        {
            public double lengthCurb;
            public double heightCurbOpening;
            public double widthDepression;
            public double depthDepression;
            /// <summary>
            /// isDepression and isSlope act as flags: 1 on isDepression zeroes the depression, and
            /// -1 on isSlope derives the depth from slopeDepression.
            /// </summary>
            public int isDepression;
            public int isSlope;
            public double slopeDepression;
        }

        public class SLOT_DATA
        {
            public double widthSlottedDrain;
            public double lengthSlottedDrain;
        }

        public class GRATE_DATA
        {
            public int grateType;
            public int unused;
            public double widthGrate;
            public double lengthGrate;
            /// <summary>
            /// areaGrate divided by lengthGrate gives the structure width in SetGrateData.
            /// </summary>
            public double areaGrate;
            public double perimeterGrate;
            public double areaReduction;
            public double perimeterReduction;
        }
    }
}
