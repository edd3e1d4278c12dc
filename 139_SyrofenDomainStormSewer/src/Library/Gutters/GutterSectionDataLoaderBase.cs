/*
 * Shared base for the gutter section loaders. Its constructor wires a GutterSectionBuilder to this
 * loader's GetFieldValue with a fixed set of field names, so subclasses can build user-defined
 * shapes without knowing the field layout. InitializeFields registers the shape fields common to
 * every gutter loader, then the subclass's own fields. The class also offers helpers that fetch a
 * catalog section through the factory and set the maximum gutter depth on shapes that use one.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Domain.StormSewer.Library.Gutters.GutterData;

namespace Syrofen.Domain.StormSewer.Library.Gutters {
   public abstract class GutterSectionDataLoaderBase
            : DomainElementDataLoaderBase<IGutterSectionData> {

      protected abstract void InitializeElementFields();

      /// <summary>
      /// Maps each builder label to the field names registered in InitializeCommonFields; a name
      /// changed in one place must be changed in the other.
      /// </summary>
      private static GutterSectionBuilder.GutterFieldNames GetFieldNames() {
         return new GutterSectionBuilder.GutterFieldNames() {
            BottomWidthLabel = "Physical_DitchBottomWidth",
            LeftSideSlopeLabel = "GutterShapeType_LeftSideSlope",
            RightSideSlopeLabel = "GutterShapeType_RightSideSlope",
            GutterCrossSlopeLabel = "Physical_GutterCrossSlope",
            GutterWidthLabel = "Physical_GutterWidth",
            GutterDepressionLabel = "Physical_DepressedGutter",
            RoadCrossSlopeLabel = "Physical_RoadCrossSlope",
            CurbCrossSlopeLabel = "VShapedGutterType_CurbCrossSlope",
            IrregularCrossSectionLabel = "IrregularGutterCrossSection",
            IrregularCrossSection_DepthLabel = "IrregularGutterCrossSection_RelativeElevation",
            IrregularCrossSection_OffsetLabel = "IrregularGutterCrossSection_Station",
            ParabolicHeightLabel = "ParabolicGutterType_Height",
            ParabolicWidthLabel = "ParabolicGutterType_Width"
         };
      }

      public GutterSectionDataLoaderBase(DomainElementType domType, LoaderReadMethod method, DataLoaderFactoryBase factory, bool cacheElements = true) 
             : base(domType, method, factory, cacheElements) {
         // The lambda swaps the argument order, because the builder passes (id, field) while
         // GetFieldValue takes (field, id).
         SectionBuilder = new GutterSectionBuilder((id, fieldLabel) => { return GetFieldValue(fieldLabel, id); }, GetFieldNames());
      }

      protected void ApplyGutterDepth(GutterData.GutterSection section) {
         // Only conventional, parabolic and V-shaped sections take a maximum depth; irregular and
         // trapezoidal sections are left unchanged.
         switch (section.GutterShape) {
            case GutterShapeTypeEnum.ConventionalGutter:
            case GutterShapeTypeEnum.ParabolicGutter:
            case GutterShapeTypeEnum.VShapedGutter:
               // The depth comes from this loader's own Physical_MaximumGutterDepth field,
               // registered in InitializeCommonFields.
               section.GutterDepth = Val<double>("Physical_MaximumGutterDepth");
               break;
         }
      }

      /// <summary>
      /// The as cast yields null when the loader was built with another factory type, and the
      /// catalog and catch basin lookups would then throw.
      /// </summary>
      protected GutterSectionDataLoaderFactory GutterSectionFactory { get { return Factory as GutterSectionDataLoaderFactory; } } 
      
      protected GutterData.GutterSection GetCatalogSectionData() {
         // Read as nullable, so an unset catalog ID returns null without a catalog lookup.
         int? catalogGutterID = Val<int?>("CatalogGutterType_CatalogGutterID");
         if (catalogGutterID == null) {
            return null;
         }
         // The as cast yields null if the catalog loader returns something that is not a
         // GutterSection.
         return GutterSectionFactory.GutterCatalogSectionDataLoader.GetElement((int)catalogGutterID) as GutterData.GutterSection;
      }


      protected GutterSectionBuilder SectionBuilder {get;private set;}

      protected override void InitializeFields() {
         // Common fields are registered before the subclass's fields.
         InitializeCommonFields();
         InitializeElementFields();
      }

      private void InitializeCommonFields() {
         // Registered against DomType, the element type given to the constructor, so each subclass
         // gets these fields for its own element type.
         AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomType,
                                                      new[]  {
                                                         "GutterShape",
                                                         "GutterShapeType_LeftSideSlope", 
                                                         "GutterShapeType_RightSideSlope",
                                                         "Physical_DitchBottomWidth",
                                                         "Physical_RoadCrossSlope",
                                                         "Physical_DepressedGutter",
                                                         "Physical_GutterCrossSlope",
                                                         "Physical_GutterWidth",
                                                         "ParabolicGutterType_Height",
                                                         "ParabolicGutterType_Width",
                                                         "VShapedGutterType_CurbCrossSlope",
                                                         "IrregularGutterCrossSection",
                                                         "CatalogGutterType_CatalogGutterID",
                                                         "Physical_MaximumGutterDepth"
                                                      });
      }
   }
}
