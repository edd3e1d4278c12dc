/*
 * Converts catalog pipe support elements into catalog conduit elements with
 * MapMethod.OverrideElement. InitializeFieldMaps adds three direct field copies after the base
 * maps. It also adds an enum map that translates shape codes and attaches the dimension fields for
 * each shape, and an enum map that translates roughness type codes. Two collection maps carry the
 * depth and flow roughness curves row by row. The builder methods only assemble map objects;
 * nothing is copied until the base map runs them.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// This class maps the old style catalog pipe element to the new style catalog conduit element.
    /// The old style is included here, inside this class, becuase we don't want to introduce fragility into our code by 
    /// using mystery numbers throughout our schema updater.  In other words, using these enumerated constants
    /// makes the code easier to use and understand.  Whereas, we also avoid revisiting old code and accidentally messing it up.
    /// </summary>
    public class CatalogPipeCatalogConduitMap : SupportElementMap
    {
        /// <summary>
        /// The old shape codes run from 0 to 7 without gaps.
        /// </summary>
        private const int OLD_CIRCLE = 0;
        private const int OLD_ARCH = 1;
        private const int OLD_ELLIPSE = 2;
        private const int OLD_BOX = 3;
        private const int OLD_BASKET_HANDLE = 4;
        private const int OLD_HORSE_SHOE = 5;
        private const int OLD_EGG = 6;
        private const int OLD_SEMI_ELLIPSE = 7;

        /// <summary>
        /// Circle, arch, ellipse and box keep codes 0 to 3, while the later shapes move to 8 to 11;
        /// for example, an old horseshoe (5) becomes 9.
        /// </summary>
        private const int NEW_CIRCLE = 0;
        private const int NEW_ARCH = 1;
        private const int NEW_ELLIPSE = 2;
        private const int NEW_BOX = 3;
        private const int NEW_BASKET_HANDLE = 8;
        private const int NEW_HORSE_SHOE = 9;
        private const int NEW_EGG = 10;
        private const int NEW_SEMI_ELLIPSE = 11;

        /// <summary>
        /// Constant (0), flow (2) and bank channel (4) keep their codes in both schemas. Depth
        /// roughness moves from 1 to 5, and horizontal segment (3) has no constant of its own in
        /// the new schema.
        /// </summary>
        private const int CONSTANT_ROUGHNESS = 0;
        private const int OLD_DEPTH_ROUGHNESS = 1;
        private const int NEW_DEPTH_ROUGHNESS = 5;
        private const int FLOW_ROUGHNESS = 2;
        private const int HORIZ_SEGMENT = 3;
        private const int BANK_CHANNEL = 4;

        /// <summary>
        /// The source type is the catalog pipe element manager and the target is the catalog
        /// conduit element manager.
        /// </summary>
        public CatalogPipeCatalogConduitMap()
            : base((int)Syrofen.Domain.SupportElementType.CatalogPipeElementManager, (int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager, MapMethod.OverrideElement)
        {
            
        }

        protected override void InitializeFieldMaps()
        {
            // The base maps are added first, so they come before this class's maps in FieldMaps.
            base.InitializeFieldMaps();
            FieldMaps.Add(new SupportElementFieldMap("CatalogPipe_Material", "CatalogConduit_Material", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap("CatalogPipe_Manufacturer", "CatalogConduit_Manufacturer", SourceElementType, ElementType));
            // The old single Manning's n is copied into the new constant-roughness Manning's n
            // field.
            FieldMaps.Add(new SupportElementFieldMap("CatalogPipe_SingleNType_CatalogPipe_ManningsN", "ConstantRoughnessType_ManningsN", SourceElementType, ElementType));
            
            FieldMaps.Add(GetShapeEnumFieldMap());
            FieldMaps.Add(GetRoughnessTypeEnumFieldMap());
            FieldMaps.Add(GetDepthRoughnessCollection());
            FieldMaps.Add(GetFlowRoughnessCollection());
        }

        private SupportElementCollectionFieldMap GetDepthRoughnessCollection()
        {
            // Maps the depth list collection to RoughnessDepthCurve, pairing each row's depth and
            // Manning's n subfields with the new subfield names.
            SupportElementCollectionFieldMap collMap = new SupportElementCollectionFieldMap("CatalogPipe_ManningsNDepthList", "RoughnessDepthCurve", SourceElementType, ElementType);
            collMap.AddCollectionFieldFieldMap("CatalogPipe_ManningsNDepthList_CatalogPipe_Depth", "RoughnessDepthCurve_Depth");
            collMap.AddCollectionFieldFieldMap("CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN", "RoughnessDepthCurve_ManningsN");
            return collMap;
        }

        private SupportElementCollectionFieldMap GetFlowRoughnessCollection()
        {
            // The old discharge subfield is mapped to the new flow subfield.
            SupportElementCollectionFieldMap collMap = new SupportElementCollectionFieldMap("CatalogPipe_ManningsNFlowList", "RoughnessFlowCurve", SourceElementType, ElementType);
            collMap.AddCollectionFieldFieldMap("CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge", "RoughnessFlowCurve_Flow");
            collMap.AddCollectionFieldFieldMap("CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN", "RoughnessFlowCurve_ManningsN");
            return collMap;
        }

        private SupportElementEnumFieldMap GetRoughnessTypeEnumFieldMap()
        {
            // Example: a pipe with roughness type 3, horizontal segment, ends up with type 0,
            // constant, and one with type 1 ends up with type 5.
            SupportElementEnumFieldMap enumMap = new SupportElementEnumFieldMap("CatalogPipe_RoughnessType", "CatalogConduitRoughnessType", SourceElementType, ElementType);
            enumMap.AddSourceChoiceToChoice(CONSTANT_ROUGHNESS, CONSTANT_ROUGHNESS);
            enumMap.AddSourceChoiceToChoice(OLD_DEPTH_ROUGHNESS, NEW_DEPTH_ROUGHNESS);
            enumMap.AddSourceChoiceToChoice(FLOW_ROUGHNESS, FLOW_ROUGHNESS);
            enumMap.AddSourceChoiceToChoice(HORIZ_SEGMENT, CONSTANT_ROUGHNESS);
            enumMap.AddSourceChoiceToChoice(BANK_CHANNEL, BANK_CHANNEL);
            return enumMap;
        }

        private SupportElementEnumFieldMap GetShapeEnumFieldMap()
        {
            // Each shape choice pair is registered before that shape's dimension field collection,
            // and every collection is keyed by the old shape code.
            SupportElementEnumFieldMap enumMap = new SupportElementEnumFieldMap("CrossSectionType", "CatalogConduitShape", SourceElementType, ElementType);
            enumMap.AddSourceChoiceToChoice(OLD_CIRCLE, NEW_CIRCLE);
            AddFieldMapsForCircle(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_ARCH, NEW_ARCH);
            AddFieldMapsForArch(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_ELLIPSE, NEW_ELLIPSE);
            AddFieldMapsForEllipse(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_BOX, NEW_BOX);
            AddFieldMapsForBox(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_BASKET_HANDLE, NEW_BASKET_HANDLE);
            AddFieldMapsForBasketHandle(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_HORSE_SHOE, NEW_HORSE_SHOE);
            AddFieldMapsForHorseShoe(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_EGG, NEW_EGG);
            AddFieldMapsForEgg(enumMap);
            enumMap.AddSourceChoiceToChoice(OLD_SEMI_ELLIPSE, NEW_SEMI_ELLIPSE);
            AddFieldMapsForSemiEllipse(enumMap);
            return enumMap;
        }

        /// <summary>
        /// Horseshoe, egg, semi-ellipse and basket handle carry only a rise field, ellipse and box
        /// carry rise and span, and circle carries diameter.
        /// </summary>
        private void AddFieldMapsForHorseShoe(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("HorseshoeCxType_HorseshoeRise", "CatalogConduitRise", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_HORSE_SHOE, fieldCollection);
        }

        private void AddFieldMapsForEgg(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("EggCxType_EggRise", "CatalogConduitRise", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_EGG, fieldCollection);
        }

        private void AddFieldMapsForSemiEllipse(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("SemiEllipseCxType_SemiEllipseRise", "CatalogConduitRise", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_SEMI_ELLIPSE, fieldCollection);
        }

        private void AddFieldMapsForCircle(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("CircularCxType_Diameter", "CatalogConduitDiameter", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_CIRCLE, fieldCollection);
        }

        /// <summary>
        /// Arch registers no field collection, so no dimension field is carried for arch shapes.
        /// </summary>
        private void AddFieldMapsForArch(SupportElementEnumFieldMap enumMap)
        {
        }

        private void AddFieldMapsForEllipse(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("EllipseCxType_EllipseRise", "CatalogConduitRise", SourceElementType, ElementType));
            fieldCollection.Add(new SupportElementFieldMap("EllipseCxType_EllipseSpan", "CatalogConduitSpan", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_ELLIPSE, fieldCollection);
        }

        /// <summary>
        /// For a box, the old rise and span are both mapped onto the shared conduit rise and span
        /// fields.
        /// </summary>
        private void AddFieldMapsForBox(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            
            fieldCollection.Add(new SupportElementFieldMap("BoxCxType_BoxRise", "CatalogConduitRise", SourceElementType, ElementType));
            fieldCollection.Add(new SupportElementFieldMap("BoxCxType_BoxSpan", "CatalogConduitSpan", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_BOX, fieldCollection);
        }

        private void AddFieldMapsForBasketHandle(SupportElementEnumFieldMap enumMap)
        {
            FieldMapsCollection fieldCollection = new FieldMapsCollection();
            fieldCollection.Add(new SupportElementFieldMap("BasketHandleCxType_BasketRise", "CatalogConduitRise", SourceElementType, ElementType));
            enumMap.AddSourceChoiceToFieldCollection(OLD_BASKET_HANDLE, fieldCollection);
        }
    }
}
