/*
 * Builds, for design, lists of catalog conduit sections grouped by material and shape, drawn only
 * from catalog conduits and class sizes flagged as available for design. Load walks the engine's
 * material/shape combination map, splits each combined key into a material id and a shape id, and
 * calls ReadCatalogPipesForOneMaterialAndShape for each pair. That method reads the class sizes
 * sorted by diameter or rise, keeps those whose catalog conduit has the requested material and
 * yields the requested shape, and turns each one into shape-specific section data. Two lazily
 * built caches sit behind it: the ids of available catalog conduits and a map from those ids to
 * material names. Dispose releases the id cache.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Design
{
	/// <summary>
    /// CatalogConduitDataReader for StormCAD Design [StormCAD specific. Unavailable in ModSCAD]
    /// </summary>
    public class DesignCatalogConduitDataReader: ElementDataReaderBase
	{

        #region Class Members

        /// <summary>
        /// Catalog conduit element type id: the support element manager is fetched with it, and
        /// Load stores its result under it as the only key.
        /// </summary>
        private const int CatalogConduitClassType = 106;

        /// <summary>
        /// A combination key packs materialId * 1000 + shapeId, so key 3005 means material 3 and
        /// shape 5; this only decodes correctly while shape ids stay below 1000.
        /// </summary>
        private const int MaterialShapeCombKeyMultiplier = 1000;
        
        /// <summary>
        /// Lazily filled by AvailableCatalogConduitIDs and released in Dispose.
        /// </summary>
        HmIDCollection m_catalogConduitIds;

        /// <summary>
        /// Lazily filled by CatalogConduitMaterialMap; Dispose does not clear it.
        /// </summary>
        IDictionary m_catalogConduitMaterialMap;

        #endregion Class Members

        #region Constructors
        
        /// <summary>            
        /// Initializes a new instance of the <see cref="DesignCatalogConduitDataReader" /> class.
        /// </summary>
        /// <param name="engineDataReader">The engine data reader.</param>
        /// <param name="engineInput">The engine input.</param>            
        /// <param name="elementTypeId">The element type id.</param>
		public DesignCatalogConduitDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId)
            : base( engineDataReader, engineInput, elementTypeId )
        {
        }



		#endregion Constructors

		#region Util Functions

		#region Protected Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public override void Dispose()
        {
            // SafeDispose takes the field by reference; the cache is then set to null so the field
            // no longer points at the released collection.
            DisposeLibrary.SafeDispose<HmIDCollection>(ref m_catalogConduitIds);
            m_catalogConduitIds = null;

            base.Dispose();
        }

        /// <summary>
        /// Loads data.
        /// </summary>
        /// <returns></returns>        
        /// <param name="isValidating">if set to <c>true</c> the loader is validating.</param>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            //Create hashtable big enough for only one collection, as we need only one collection.
            IHmIDToObjectDictionary designCatalogPipeLists = new HmIDToObjectHashtable(1);
            // 32 is the number of pipe shapes.
            const int numberOfPipeShapes = 32;
            // The first array dimension is sized by the number of material/shape combinations, not
            // by the largest material id.
            int numberOfMaterials = EngineDataReader.MaterialShapeComboIntMap.Count;
        
            // Each cell holds a sorted list of section data for one material id and shape id, or
            // stays null when no available catalog conduit matches that pair.
            IList[,] pipesForDesign = new IList[numberOfMaterials, numberOfPipeShapes];
            for (int materialIndex = 0; materialIndex < numberOfMaterials; materialIndex++)
            {
                for (int shapeIndex = 0; shapeIndex < numberOfPipeShapes; shapeIndex++)
                {
                    pipesForDesign[materialIndex, shapeIndex] = null;
                }
            }
            // Each entry's key is a combined material/shape integer and is decoded below.
            IDictionary materialShapeComboIntMap = EngineDataReader.MaterialShapeComboIntMap;

            //In case the user chooses all materials with wrong combination of shape for example, materials like Cast Iron and RCP with Box, we would get error 
            //element not found. As getting catalog pipe id for box and Cast Iron does not mean anything in terms of design.
            //So use the just say all available catalog conduit irrespective of the material.            
            string classSize = string.Empty;
            // Every combination is read separately, so a catalog conduit can only appear in the
            // cell for its own material and the shape its section resolves to.
            IDictionaryEnumerator enumerator = materialShapeComboIntMap.GetEnumerator();
            while(enumerator.MoveNext())
            {
                // Integer division splits the key: 12002 gives materialId 12 and shapeIntId 12002
                // - 12000 = 2.
                int combinedIntegerKey = (int)enumerator.Key;
                int materialId = combinedIntegerKey / MaterialShapeCombKeyMultiplier;
                int shapeIntId = combinedIntegerKey - ( materialId * MaterialShapeCombKeyMultiplier );
                // classSize is passed by value, so each call starts from the empty string no
                // matter what the previous call assigned inside.
                ReadCatalogPipesForOneMaterialAndShape(pipesForDesign, materialId, shapeIntId, classSize);                
            }            
            // The whole two-dimensional array is returned as one value under the catalog conduit
            // type key.
            designCatalogPipeLists[CatalogConduitClassType] = pipesForDesign;
            return designCatalogPipeLists;
        }

        /// <summary>
        /// Gets the modeling element manager.
        /// </summary>
        /// <value>The modeling element manager.</value>
        public override IModelingElementManager ModelingElementManager
        {
            get
            {
                // The manager is resolved on every access from this reader's element type id; the
                // lazy caches below select ids and read fields through it.
                return this.EngineInput.DomainDataSet.SupportElementManager( this.ElementTypeId );
            }
        }
        
        /// <summary>
        /// Reads the catalog pipes for one material and shape.
        /// </summary>
        /// <param name="designCatalogPipeLists">The design catalog pipe lists.</param>
        /// <param name="materialId">The material id.</param>
        /// <param name="shapeId">The shape id.</param>
        /// <param name="classSize">Size of the class.</param>
        private void ReadCatalogPipesForOneMaterialAndShape(IList[,] designCatalogPipeLists, int materialId, int shapeId, string classSize)
        {
            // Collects the section data for this single material and shape; it is stored in the
            // array only if it ends up non-empty.
            IList designCatalogPipeList = new ArrayList();
            ISupportElementManager supportElementMngr = EngineInput.DomainDataSet.SupportElementManager(CatalogConduitClassType);
            IField availableCatalogConduitField = supportElementMngr.SupportElementField("CatalogConduit_AvailableForDesign");
            FilterContextCollection filterContext = new FilterContextCollection();
            filterContext.Add(availableCatalogConduitField, ComparisonOperator.EqualTo, true);
            // Ids of catalog conduits whose own available-for-design flag is true; they limit
            // which conduits' class sizes are listed.
            HmIDCollection availableCatalogConduitIDs = (HmIDCollection) supportElementMngr.SelectElementIDs(new SortContextCollection(), filterContext);
            FilterContextCollection filters = new FilterContextCollection();
            filters.IdsToFilter = availableCatalogConduitIDs;
            ConduitShapeEnum conduitShape = (ConduitShapeEnum) shapeId;
            // Returns one row per class size across the filtered catalog conduits, and each row
            // carries its owning conduit's ElementID.
            ICrossElementFieldListManager classSizeCollectionMngr = supportElementMngr.CrossElementFieldListManager("ClassSizeCollection", new SortContextCollection(), filters);
            IField classSizeCollectionField = null;
            // Circular sizes are ordered by inside diameter, all other shapes by rise, so rows are
            // visited from the smallest opening upward.
            if( conduitShape == ConduitShapeEnum.CircularConduitType )
            {
                classSizeCollectionField = classSizeCollectionMngr.Field("ClassSizeCollection_InsideDiameter");
            }
            else
            {
                classSizeCollectionField = classSizeCollectionMngr.Field("ClassSizeCollection_Rise");
            }
            SortContextCollection sortContexts = new SortContextCollection();
            sortContexts.Add(classSizeCollectionField, SortOrder.Ascending);
            // The reload applies the ascending sort together with the catalog-level availability
            // filter.
            classSizeCollectionMngr.Reload(sortContexts, filterContext);
            int index = 0;
            IField elementIDField = classSizeCollectionMngr.Field("ElementID");
            IField availableField = classSizeCollectionMngr.Field("ClassSizeCollection_AvailableForDesign");
            IField classSizeGuidField = classSizeCollectionMngr.Field("ClassSizeCollection_Guid");
            IField availableForDesignField = classSizeCollectionMngr.Field("ClassSizeCollection_AvailableForDesign");
            // Rows are read by index until ElementID comes back as DBNull, which marks the end of
            // the reloaded rows.
            while(elementIDField.GetValue(index) != DBNull.Value)
            {
                // A class size can be unavailable even when its catalog conduit is available; such
                // rows are skipped.
                if( (bool )availableForDesignField.GetValue(index) == false)
                {
                    index++;
                    continue;
                }
                int catalogConduitId = (int) elementIDField.GetValue(index);
  
                //Create Gravity Section
                GVFConduit tempGVFConduit = new GVFConduit();
                // The shape is set before the section lookup, which may change it; the check after
                // the lookup relies on this.
                tempGVFConduit.ConduitShape = (ConduitShapeEnum) shapeId;
                // Material names come from the lazily built map, keyed by catalog conduit id.
                string materialName = (string) CatalogConduitMaterialMap[catalogConduitId];
                int mId = EngineDataReader.GetCatalogConduitMaterialId(materialName);
                //Skip catalog conduits of another material.
                if((mId != materialId) || (materialId == -1))
                {
                    index++;
                    continue;
                }
                CatalogConduitShapeEnum catalogConduitShapeEnum;
                string size;
                double thickness;
                // The class size GUID identifies the row for the section lookup and is later
                // stored as the section's Size.
                classSize = (string)classSizeGuidField.GetValue(index);
                // Builds the hydraulic section for this catalog conduit and class size with the
                // conduit reader's friction method, and returns the thickness through an out
                // parameter.
                UniformFlowSectionBase generic = this.EngineDataReader.CatalogConduitDataReader.GetCatalogConduitSection(catalogConduitId, classSize, EngineDataReader.ConduitDataReader.FrictionMethod, null, tempGVFConduit, true, out catalogConduitShapeEnum, out size, out thickness);
                //If conduit shape and material are not same then do not create the section.
                if((tempGVFConduit.ConduitShape != (ConduitShapeEnum)shapeId ) || ((mId != materialId)))
                {
                    index++;
                    continue;
                }
                ConduitSectionData section = null;
                // Each case casts the generic section to the concrete type for its shape and
                // copies the dimensions the matching section data type needs: rise only, rise and
                // span, or full geometry for pipe arch and irregular sections.
                switch(tempGVFConduit.ConduitShape)
                {
                    case ConduitShapeEnum.BasketHandleConduitType:
                        double rise = ((BasketHandleTableBasedSection) generic).Rise;
                        section = new BasketHandleSectionData(rise);
                        break;

                    case ConduitShapeEnum.BoxConduitType:
                        rise = ((BoxSection) generic).Rise;
                        double span = ((BoxSection) generic).Span;
                        section = new BoxSectionData(rise, span);
                        break;
                    case ConduitShapeEnum.CatenaryConduitType:
                        rise = ((CatenaryArchTableBasedSection) generic).Rise;
                        section = new CatenarySectionData(rise);
                        break;

                    case ConduitShapeEnum.CircularConduitType:
                        double size1 = ((CircularSection) generic).Rise;
                        section = new CircularSectionData(size1);
                        break;

                    case ConduitShapeEnum.EggConduitType:
                        rise = ((EggTableBasedSection) generic).Rise;
                        section = new EggSectionData(rise);
                        break;

                    case ConduitShapeEnum.EllipseConduitType:
                        rise = ((EllipseSection) generic).Rise;
                        span = ((EllipseSection) generic).Span;
                        section = new EllipticalSectionData(rise, span);
                        break;

                    case ConduitShapeEnum.GothicConduitType:
                        rise = ((GothicTableBasedSection) generic).Rise;
                        section = new GothicArchSectionData(rise);
                        break;

                    case ConduitShapeEnum.HorseshoeConduitType:
                        rise = ((HorseshoeTableBasedSection) generic).Rise;
                        section = new HorseshoeArchSectionData(rise);
                        break;

                    case ConduitShapeEnum.IrregularClosedSectionType:
                        double[] widths = ((IrregularClosedSection)generic).Widths;
                        double[] elevations = ((IrregularClosedSection)generic).Elevations;
                        section = new IrregularClosedSectionData(widths, elevations);
                        break;

                    case ConduitShapeEnum.ModBasketHandleConduitType:
                        rise = ((ModifiedBasketHandleSection) generic).Rise;
                        span = ((ModifiedBasketHandleSection) generic).Span;
                        section = new ModifiedBasketHandleSectionData(rise, span);
                        break;

                    case ConduitShapeEnum.PipeArchConduitType:
                        rise = ((PipeArchSection)generic).Rise;
                        span = ((PipeArchSection) generic).Span;
                        double area = ((PipeArchSection) generic).FullFlowAreaInSqFeet;
                        double bottomDistanceInFeet  = ((PipeArchSection) generic).BottomDistanceInFeet;
                        double bottomRadiusInFeet = ((PipeArchSection) generic).BottomRadiusInFeet;
                        double cornerRadiusInFeet = ((PipeArchSection) generic).CornerRadiusInFeet;
                        double topRadiusInFeet = ((PipeArchSection) generic).TopRadiusInFeet;
                        section = new PipeArchSectionData(rise, span, area, bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet, bottomDistanceInFeet);
                        break;

                    case ConduitShapeEnum.SemiCircularConduitType:
                        rise = ((SemiCircularTableBasedSection) generic).Rise;
                        section = new SemiCircularSectionData(rise);
                        break;

                    case ConduitShapeEnum.SemiEllipseConduitType:
                        rise = ((SemiEllipticalTableBasedSection) generic).Rise;
                        section = new SemiEllipticalSectionData(rise);
                        break;
                }
                // The catalog id and class size GUID go with the section so a chosen design size
                // can later be written back as a catalog selection.
                section.CatalogConduitId = catalogConduitId;
                section.Size = classSize;
                //In case the thickness provided for the selected catalog is less than 0, just assign 0. Fixed 531101.
                if(thickness < 0)
                {
                    thickness = 0;
                }
                // A negative thickness was clamped to zero just above, so the stored thickness is
                // never negative.
                section.ConduitThickness = thickness;
                designCatalogPipeList.Add(section);
                index++;                        
            }
            if (designCatalogPipeList.Count > 0)
            {
                ((ArrayList)designCatalogPipeList).Sort();
                designCatalogPipeLists[materialId, shapeId] = designCatalogPipeList;
            }
        }

        #endregion Protected Members

        #region Private Members

        /// <summary>
        /// Available catalog conduit ids.
        /// </summary>
        /// <returns></returns>
        private HmIDCollection AvailableCatalogConduitIDs()
        {
            // Built once on first use and reused until Dispose.
            if(m_catalogConduitIds == null)
            {
                //Get the ids for catalog conduit only which are available for design.
                FilterContextCollection filters = new FilterContextCollection();
                IField availableCatalogConduitField = ((ISupportElementManager)ModelingElementManager).SupportElementField("CatalogConduit_AvailableForDesign");
                filters.Add(availableCatalogConduitField, ComparisonOperator.EqualTo, true);
                // Selects only catalog conduits whose available-for-design flag is true.
                m_catalogConduitIds = (HmIDCollection) ((ISelectableManager)ModelingElementManager).SelectElementIDs(new SortContextCollection(), filters);
                // The selected ids are copied into a new collection; the selection itself is
                // disposed and the copy is kept and returned.
                HmIDCollection tempCatalogConduitIds = new HmIDCollection(m_catalogConduitIds.Count);
				for (int i = 0; i < m_catalogConduitIds.Count; i++)
				{
					tempCatalogConduitIds.Add(m_catalogConduitIds[i]);
				}
                DisposeLibrary.SafeDispose<HmIDCollection>(ref m_catalogConduitIds);
                m_catalogConduitIds = tempCatalogConduitIds;
            }
            return m_catalogConduitIds;

        }

        /// <summary>
        /// Dictionary for catalog conduit ids as keys and material as value.
        /// </summary>
        /// <value>The catalog conduit material map.</value>
        private IDictionary CatalogConduitMaterialMap
        {
            get
            {
                // Built on first use from the material field values of the available catalog
                // conduits only, so ids outside that set have no entry.
                if(m_catalogConduitMaterialMap == null)
                {
                    IField material = ((ISupportElementManager)ModelingElementManager).SupportElementField("CatalogConduit_Material");
                    m_catalogConduitMaterialMap = material.GetValues(AvailableCatalogConduitIDs());
                }
                return m_catalogConduitMaterialMap;
            }
        }
        #endregion

		#endregion
	}
}
