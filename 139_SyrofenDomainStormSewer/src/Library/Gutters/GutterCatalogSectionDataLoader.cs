/*
 * Loads catalog gutter cross sections as support elements. The constructor wires a
 * GutterSectionBuilder to this loader's GetFieldValue and to the label map from GetFieldNames.
 * GetNewElementImpl asks that builder for the section of CurrentID and then sets its roughness
 * from CatalogGutter_ManningsN. FieldsToInitialize lists GutterShape, the Manning's n field and
 * most of the labels in GetFieldNames.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public class GutterCatalogSectionDataLoader : SupportElementDataLoaderBase<IGutterSectionData>
    {
        
        /// <summary>
        /// Maps each geometric property the builder reads to the field label that holds it in this
        /// element type; a new map is built on each call.
        /// </summary>
        private static GutterSectionBuilder.GutterFieldNames GetFieldNames()       
        {
            return new GutterSectionBuilder.GutterFieldNames
            {
                BottomWidthLabel = "TrapezoidalGutterType_BottomWidth",
                LeftSideSlopeLabel = "GutterShapeType_LeftSideSlope",
                RightSideSlopeLabel = "GutterShapeType_RightSideSlope",
                GutterCrossSlopeLabel = "ConventionalGutterType_GutterCrossSlope",
                GutterWidthLabel = "ConventionalGutterType_GutterWidth",
                GutterDepressionLabel = "ConventionalGutterType_GutterDepression",
                RoadCrossSlopeLabel = "ConventionalGutterType_RoadCrossSlope",
                CurbCrossSlopeLabel = "VShapedGutterType_CurbCrossSlope",
                IrregularCrossSectionLabel = "IrregularGutterCrossSection",
                IrregularCrossSection_DepthLabel = "IrregularGutterCrossSection_RelativeElevation",
                IrregularCrossSection_OffsetLabel = "IrregularGutterCrossSection_Station",
                ParabolicHeightLabel = "ParabolicGutterType_Height",
                ParabolicWidthLabel = "ParabolicGutterType_Width"
            };
        }

        public GutterCatalogSectionDataLoader(LoaderReadMethod method, DataLoaderFactoryBase factory)
            : base(method, factory)
        {
            // The lambda swaps the argument order, because the builder calls back with (id, label)
            // while GetFieldValue takes (label, id).
            _GutterSectionFactory = new GutterSectionBuilder((id, fieldLabel) => GetFieldValue(fieldLabel, id),GetFieldNames());
        }

        private GutterSectionBuilder _GutterSectionFactory;

        protected override string[] FieldsToInitialize
        {
            get
            {
                // A new array is returned on every get, so callers cannot change the list seen by
                // later reads.
                return new[]
               {
                  "GutterShape",
                  "CatalogGutter_ManningsN",
                  "GutterShapeType_RightSideSlope",
                  "GutterShapeType_LeftSideSlope",
                  "VShapedGutterType_CurbCrossSlope",
                  "ConventionalGutterType_GutterCrossSlope",
                  "ConventionalGutterType_GutterDepression",
                  "ConventionalGutterType_GutterWidth",
                  "ConventionalGutterType_RoadCrossSlope",
                  "TrapezoidalGutterType_BottomWidth",
                  "IrregularGutterCrossSection",
                  "ParabolicGutterType_Height",
                  "ParabolicGutterType_Width"
                  };
            }
        }    

        protected override SupportElementType SupportType
        {
            get { return SupportElementType.CatalogGutter; }
        }        

        protected override IGutterSectionData GetNewElementImpl()
        {
            // The builder's concrete GutterSection is used here rather than the interface so that
            // Roughness can be set before returning.
            GutterData.GutterSection section =  _GutterSectionFactory.GetSectionData(CurrentID);
            section.Roughness = this.Val<double> ("CatalogGutter_ManningsN");
            return section;
        }    
    }    
}
