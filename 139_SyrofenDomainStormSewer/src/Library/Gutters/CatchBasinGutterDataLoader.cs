/*
 * Builds gutter section data for catch basin elements, choosing the path from each element's
 * InletGutterType field. A user-defined gutter gets its section from SectionBuilder and its
 * roughness from OnGradeType_ManningsN, while a catalog gutter takes its section from
 * GetCatalogSectionData; both then pass through ApplyGutterDepth. InitializeElementFields
 * registers the two fields that GetNewElementImpl reads.
 */
using System;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public class CatchBasinGutterDataLoader : GutterSectionDataLoaderBase
    {      
        public CatchBasinGutterDataLoader(LoaderReadMethod method, DataLoaderFactoryBase factory)
            : base(DomainElementType.CatchBasinElementManager, method, factory, true)
        {
            
        }    

        protected override IGutterSectionData GetNewElementImpl()
        {
            GutterLinkGutterType gutterType = this.Val<GutterLinkGutterType>("InletGutterType");

            switch (gutterType)
            {
                case GutterLinkGutterType.UserDefined:
                    var element = SectionBuilder.GetSectionData(CurrentID);
                    element.Roughness = this.Val<double>("OnGradeType_ManningsN");
                    ApplyGutterDepth(element);
                    return element;
                case GutterLinkGutterType.CatalogGutter:
                    var catalogSection = GetCatalogSectionData();                    
                    ApplyGutterDepth(catalogSection);
                    return catalogSection;
                default:
                    // Any gutter type without a case here throws, so a new GutterLinkGutterType
                    // member needs its own branch.
                    throw new ArgumentOutOfRangeException();
            }
        }        

        protected override void InitializeElementFields()
        {
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                               "InletGutterType",
                               "OnGradeType_ManningsN");
        }        
    }
}
