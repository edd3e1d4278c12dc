/*
 * Loads outfall nodes, adding the boundary condition type and boundary element id to the inherited
 * node fields and answering queries over them.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX {
    public class MDOutfallDataLoader : MDNodeDataLoader<FenleLixNode> {
        public MDOutfallDataLoader(MDDataLoaderFactory factory) : base(DomainElementType.OutfallElementManager, factory) {
        }

        protected override void InitializeFields() {
            base.InitializeFields();
            AddFieldsToDataMap(AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager, 
                "BoundaryConditionType",
                "BoundaryElementType_ElementID"
                );
        }

        public bool IsABoundaryElementType(int outfallID) {
            // The stored value is unboxed to the enum, so it must be boxed as the enum or its
            // underlying integer type; a null value throws.
            return (BoundaryConditionTypeEnum)GetFieldValue(outfallID, DomainElementType.OutfallElementManager, "BoundaryConditionType") == BoundaryConditionTypeEnum.BoundaryElementType;
        }

        public int? GetBoundaryElementID(int outfallID){
            // A null field value comes back as null rather than throwing.
            return (int?)GetFieldValue(outfallID, DomainElementType.OutfallElementManager, "BoundaryElementType_ElementID");
        }

        protected override FenleLixNode InitializeNewNode() {
            return new FenleLixOutfall();
        }
    }
}
