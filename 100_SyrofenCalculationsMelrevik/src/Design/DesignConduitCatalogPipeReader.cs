/*
 * Builds, for each material and shape combination the engine data reader knows, a sorted list of
 * catalog conduit sizes that are marked available for design. CreateDesignConduitCatalogPipeLists
 * decodes each combination key into a material id and a shape id, then hands the shared result
 * grid to ReadCatalogPipesForOneMaterialAndShape. That method loads the class size rows of
 * designable catalog conduits and keeps only rows whose conduit material matches. It turns each
 * kept row into a shape-specific section data object. The catalog reader, element manager and
 * material map are created on first use and cached in fields for later calls.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Calculations.Melrevik.Design
{
    /// <summary>
    /// Reads catalog conduit data through the engine reader and engine input held by
    /// MelrevikElementDataReaderBase and shapes it into per-material, per-shape design lists.
    /// </summary>
    public class DesignConduitCatalogPipeReader : MelrevikElementDataReaderBase
    {
        #region member variables

        /// <summary>
        /// Cached catalog section reader; null until CatalogConduitReader first creates it.
        /// </summary>
        private ICatalogConduitDataReader m_catalogConduitReader;
        /// <summary>
        /// Cached lookup from catalog conduit element id to its material name.
        /// CatalogConduitMaterialMap fills it on first read.
        /// </summary>
        private IDictionary m_catalogConduitMaterialMap;
        private IDictionary m_availableForDesignDic;
        /// <summary>
        /// Cached catalog conduit support element manager; CatalogConduitElementManager fills it
        /// from the domain data set on first read.
        /// </summary>
        private ISupportElementManager m_catalogElementManager;

        #endregion

        #region public methods

        public DesignConduitCatalogPipeReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
            : base(engineDataReader, engineInput)
        {
        }

        /// <summary>
        /// Returns a grid indexed by [materialId, shapeId]. A cell holds a sorted list of
        /// ConduitSectionData, or null when that combination has no designable catalog size.
        /// </summary>
        public IList[,] CreateDesignConduitCatalogPipeLists()
        {
            // Fixed number of shape slots. A decoded shape id must be below this or the grid write
            // throws IndexOutOfRangeException.
            const int shapeCount = 23;
            int materialCount = EngineDataReader.MaterialShapeComboIntMap.Count;
            IList[,] designConduitCatalogPipeLists = new IList[materialCount, shapeCount];

            for (int materialId = 0; materialId < materialCount; materialId++)
            {
                for (int shapeId = 0; shapeId < shapeCount; shapeId++)
                {
                    designConduitCatalogPipeLists[materialId, shapeId] = null;
                }
            }

            IDictionary EngineMaterialShapeComboMap = EngineDataReader.MaterialShapeComboIntMap;
            IDictionaryEnumerator materialShapeIDEnumerator = EngineMaterialShapeComboMap.GetEnumerator();
            string classSize = String.Empty;
            while (materialShapeIDEnumerator.MoveNext())
            {
                // Each key packs material and shape as material * 1000 + shape. For example, 3007
                // gives material 3 and shape 3007 - 3000 = 7.
                int materialShapeComboId = (int)materialShapeIDEnumerator.Key;
                int materialId = materialShapeComboId / 1000;
                int shapeId = materialShapeComboId - (materialId * 1000);

                // Fills the grid cell for this pair in place; nothing is returned.
                ReadCatalogPipesForOneMaterialAndShape(designConduitCatalogPipeLists, materialId, shapeId, classSize);
            }

            return designConduitCatalogPipeLists;
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Collects one ConduitSectionData per class size row that is designable, belongs to a
        /// conduit of the requested material, and whose read section has the requested shape.
        /// Stores the sorted list in designCatalogPipeLists[materialId, shapeId] only if at least
        /// one row qualifies.
        /// </summary>
        private void ReadCatalogPipesForOneMaterialAndShape(IList[,] designCatalogPipeLists, int materialId, int shapeId, string classSize)
        {
            IList conduitSectionDataList = new ArrayList();

            // Load Available For Design elements
            IField availableForDesign = CatalogConduitElementManager.SupportElementField("CatalogConduit_AvailableForDesign");
            // Filter that selects catalog conduit elements whose available-for-design field equals
            // true.
            FilterContextCollection availableForDesignQualifier = new FilterContextCollection();
            availableForDesignQualifier.Add(availableForDesign, ComparisonOperator.EqualTo, true);
            HmIDCollection availableForDesignElementIDs = (HmIDCollection)CatalogConduitElementManager.SelectElementIDs(new SortContextCollection(), availableForDesignQualifier);

            FilterContextCollection specificCatalogElementsQualifier = new FilterContextCollection();
            // Limits the later class size query to the ids of those designable catalog conduits.
            specificCatalogElementsQualifier.IdsToFilter = availableForDesignElementIDs;

            ICrossElementFieldListManager classSizeCollections = CatalogConduitElementManager.CrossElementFieldListManager("ClassSizeCollection", new SortContextCollection(), specificCatalogElementsQualifier);
            ConduitShapeEnum conduitShapeEnum = (ConduitShapeEnum)shapeId;

            // Circular sizes are ordered by inside diameter and every other shape by rise. The
            // same field is read again per row below.
            IField sortField = null;
            if (conduitShapeEnum == ConduitShapeEnum.CircularConduitType)
            {
                sortField = classSizeCollections.Field("ClassSizeCollection_InsideDiameter");
            }
            else
            {
                sortField = classSizeCollections.Field("ClassSizeCollection_Rise");
            }

            SortContextCollection sortOrder = new SortContextCollection();
            sortOrder.Add(sortField, SortOrder.Ascending);
            // Reloads only the class sizes of catalog conduits available for design (by their ids: the
            // class size rows hold no catalog conduit field to filter on), ascending by the sort field chosen above.
            classSizeCollections.Reload(sortOrder, specificCatalogElementsQualifier);

            // Fetch all the catalog pipe sizes that have the specific material type
            int currentRow = 0;
            IField elementIdField = classSizeCollections.Field("ElementID");
            IField classSizeField = classSizeCollections.Field("ClassSizeCollection_AvailableForDesign"); 
            IField guidField = classSizeCollections.Field("ClassSizeCollection_Guid");
            IField availableForDesignField = classSizeCollections.Field("ClassSizeCollection_AvailableForDesign");
            IField classSizeLabelField = classSizeCollections.Field("ClassSizeCollection_Label");

            
            // Walks the reloaded rows in sort order until the first row whose element id is
            // DBNull, which marks the end of the row set.
            while (elementIdField.GetValue(currentRow) != DBNull.Value)
            {
                // Get Available For Design
                bool isDesignable = (bool)availableForDesignField.GetValue(currentRow);
                // Every skip path must advance currentRow before continue, or the loop would
                // revisit the same row forever.
                if (!isDesignable)
                {
                    currentRow++;
                    continue;
                }

                // Get the material, if the material doesn't match then go to next catalog
                // Associated CatalogDesignable
                int elementId = (int)elementIdField.GetValue(currentRow);

                GVFConduit ccc = new GVFConduit();
                ccc.ConduitShape = (ConduitShapeEnum)shapeId;
                // Material names are looked up by the owning catalog conduit id and then mapped to
                // the engine's integer material id for comparison with materialId.
                string conduitMaterialName = (string)CatalogConduitMaterialMap[elementId];
                int conduitMaterialID = EngineDataReader.GetCatalogConduitMaterialId(conduitMaterialName);
                
                // Move on to next CatalogDesignable
                if (conduitMaterialID != materialId)
                {
                    currentRow++;
                    continue;
                }
                
                if (!(bool)classSizeField.GetValue(currentRow))
                {
                    currentRow++;
                    continue;
                }

                // The class size GUID string is the size key passed to the catalog reader and
                // stored on the result.
                classSize = (string)guidField.GetValue(currentRow);
                // A missing GUID is replaced with a fresh one. It is written back into the class
                // size field so the row keeps that value, and the replacement is traced.
                if (string.IsNullOrEmpty(classSize))
                {
                    string classSizeLabel = (string)classSizeLabelField.GetValue(currentRow);
                    Guid newClassSizeGUID = Guid.NewGuid();
                    ((IEditField)guidField).SetValue(currentRow, newClassSizeGUID.ToString());
                    classSize = newClassSizeGUID.ToString();
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadCatalogPipesForOneMaterialAndShape", "The GUID for class size \"" + classSizeLabel + "\" was not found.  Resetting to a new GUID.");
                }

                // Read one catalog
                CatalogConduitShapeEnum catalogConduitEnum;
                string catalogConduitDescription;
                double thickness;
                // Reads the hydraulic section for this conduit and class size with the engine's
                // friction method. It also sets the shape on ccc and returns the catalog shape,
                // description and wall thickness through out parameters.
                UniformFlowSectionBase section = CatalogConduitReader.GetCatalogConduitSection(elementId, classSize, EngineDataReader.ConduitDataReader.FrictionMethod, null, ccc, true, out catalogConduitEnum, out catalogConduitDescription, out thickness);
                double elementDimension = (double)sortField.GetValue(currentRow);

                // The shape reported by the catalog read must equal the requested shape id; other
                // rows are skipped.
                if ((int)ccc.ConduitShape != shapeId)
                {
                    currentRow++;
                    continue;
                }

                // Only read the catalog type that we are looking for.
                if (materialId != conduitMaterialID)
                {
                    currentRow++;
                    continue;
                }

                ConduitSectionData conduitSectionData = null;
                // Each case casts the section to its concrete type and copies the dimensions its
                // section data needs. Most shapes use rise only; box, ellipse and modified basket
                // handle also use span; irregular uses width and elevation arrays.
                switch (ccc.ConduitShape)
                {
                    case ConduitShapeEnum.BasketHandleConduitType:
                        double braise = (section as BasketHandleTableBasedSection).Rise;
                        conduitSectionData = new BasketHandleSectionData(braise);
                        break;
                    case ConduitShapeEnum.BoxConduitType:
                        double boxrise = (section as BoxSection).Rise;
                        double boxspan = (section as BoxSection).Span;
                        conduitSectionData = new BoxSectionData(boxrise, boxspan);
                        break;
                    case ConduitShapeEnum.CatenaryConduitType:
                        double catrise = (section as CatenaryArchTableBasedSection).Rise;
                        conduitSectionData = new CatenarySectionData(catrise);
                        break;
                    case ConduitShapeEnum.CircularConduitType:
                        double circlerise = (section as CircularSection).Rise;
                        conduitSectionData = new CircularSectionData(circlerise);
                        break;
                    case ConduitShapeEnum.EggConduitType:
                        double eggrise = (section as EggTableBasedSection).Rise;
                        conduitSectionData = new EggSectionData(eggrise);
                        break;
                    case ConduitShapeEnum.EllipseConduitType:
                        double elliprise = (section as EllipseSection).Rise;
                        double ellipspan = (section as EllipseSection).Span;
                        conduitSectionData = new EllipticalSectionData(elliprise, ellipspan);
                        break;
                    case ConduitShapeEnum.GothicConduitType:
                        double gothrise = (section as GothicTableBasedSection).Rise;
                        conduitSectionData = new GothicArchSectionData(gothrise);
                        break;
                    case ConduitShapeEnum.HorseshoeConduitType:
                        double horrise = (section as HorseshoeTableBasedSection).Rise;
                        conduitSectionData = new HorseshoeArchSectionData(horrise);
                        break;
                    case ConduitShapeEnum.IrregularClosedSectionType:
                        double[] widths = (section as IrregularClosedSection).Widths;
                        double[] heights = (section as IrregularClosedSection).Elevations;
                        conduitSectionData = new IrregularClosedSectionData(widths, heights);
                        break;
                    case ConduitShapeEnum.ModBasketHandleConduitType:
                        double modbrise = (section as ModifiedBasketHandleSection).Rise;
                        double modbspan = (section as ModifiedBasketHandleSection).Span;
                        conduitSectionData = new ModifiedBasketHandleSectionData(modbrise, modbspan);
                        break;
                    case ConduitShapeEnum.PipeArchConduitType:
                        // Pipe arch needs the full flow area, bottom distance and the bottom,
                        // corner and top radii as well as rise and span. All are read in feet or
                        // square feet as the property names state.
                        PipeArchSection pipearchsection = (section as PipeArchSection);
                        double pipearchrise = pipearchsection.Rise;
                        double pipearchspan = pipearchsection.Span;
                        double fullflowInSqFeet = pipearchsection.FullFlowAreaInSqFeet;
                        double BottomDistInFeet = pipearchsection.BottomDistanceInFeet;
                        double theBottomRadiusInFeet = pipearchsection.BottomRadiusInFeet;
                        double theCornerRadiusInFeet = pipearchsection.CornerRadiusInFeet;
                        double theTopRadiusInFeet = pipearchsection.TopRadiusInFeet;
                    
                       conduitSectionData = new PipeArchSectionData(pipearchrise, pipearchspan, 
                                fullflowInSqFeet, theBottomRadiusInFeet, theCornerRadiusInFeet, theTopRadiusInFeet, BottomDistInFeet);
                    break;
                    case ConduitShapeEnum.SemiCircularConduitType:
                        double semicirrise = (section as SemiCircularTableBasedSection).Rise;
                        conduitSectionData = new SemiCircularSectionData(semicirrise);
                        break;
                    case ConduitShapeEnum.SemiEllipseConduitType:
                        double semiellrise = (section as SemiEllipticalTableBasedSection).Rise;
                        conduitSectionData = new SemiEllipticalSectionData(semiellrise);
                        break;
                    // An unlisted shape ends the method at once, so nothing is stored for this
                    // pair, even rows collected earlier.
                    default:
                        return;
                }

                // Records which catalog conduit and class size GUID the section came from, with
                // its thickness.
                conduitSectionData.CatalogConduitId = elementId;
                conduitSectionData.Size = classSize;
                conduitSectionData.ConduitThickness = thickness;
                conduitSectionDataList.Add(conduitSectionData);

                currentRow++;
            }

            // An empty result leaves the cell null. A non-empty list is sorted with
            // ArrayList.Sort, which uses the default comparison of ConduitSectionData.
            if (conduitSectionDataList.Count > 0)
            {
                ((ArrayList)conduitSectionDataList).Sort();
                designCatalogPipeLists[materialId, shapeId] = conduitSectionDataList;
            }
        }

        /// <summary>
        /// Created once per reader from the same engine data reader and input this object holds.
        /// </summary>
        ICatalogConduitDataReader CatalogConduitReader
        {
            get
            {
                if (m_catalogConduitReader == null)
                {
                    m_catalogConduitReader = new MelrevikCatalogConduitDataReader(EngineDataReader, EngineInput);
                }
                return m_catalogConduitReader;
            }
        }

        /// <summary>
        /// Fetched from the domain data set by its support element type and reused by every query
        /// in this class.
        /// </summary>
        ISupportElementManager CatalogConduitElementManager
        {
            get
            {
                if (m_catalogElementManager == null)
                {
                    m_catalogElementManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                }
                return m_catalogElementManager;
            }
        }

        /// <summary>
        /// Loaded with all values of the catalog conduit material field at first use. It is not
        /// refreshed afterwards, so later material changes are not seen by this instance.
        /// </summary>
        IDictionary CatalogConduitMaterialMap
        {
            get
            {
                if (m_catalogConduitMaterialMap == null)
                {
                    IField materialField = CatalogConduitElementManager.SupportElementField("CatalogConduit_Material");
                    m_catalogConduitMaterialMap = materialField.GetValues();
                }
                return m_catalogConduitMaterialMap;
            }
        }

        /// <summary>
        /// Lazily loads all values of the catalog conduit available-for-design field, in the same
        /// way as the material map.
        /// </summary>
        IDictionary AvailableForDesignDic
        {
            get
            {
                if (m_availableForDesignDic == null)
                {
                    IField availableForDesignField = CatalogConduitElementManager.SupportElementField("CatalogConduit_AvailableForDesign");
                    m_availableForDesignDic = availableForDesignField.GetValues();
                }
                return m_availableForDesignDic;
            }
        }
        #endregion
    }
}
