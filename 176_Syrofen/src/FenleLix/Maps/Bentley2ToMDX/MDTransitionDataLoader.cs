/*
 * Loads transition structures as circular, bolted gravity nodes, reading their standard headloss
 * coefficient and transition length on top of the inherited gravity node fields.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX {
    public class MDTransitionDataLoader : MDGravityNodeDataLoader {
        public MDTransitionDataLoader(MDDataLoaderFactory factory) : base(DomainElementType.Transition, factory) {
        }
        protected override void InitializeFields() {
            base.InitializeFields();
            AddFieldsToDataMap(AlternativeType.HeadlossAlternative, DomainElementType.Transition,
                "StandardType_StandardHeadlossCoefficient");
            // The transition length is registered with a millimeter unit index, and
            // SetStructureShapeData later stores it as the node's diameter.
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.Transition, UnitConversionManager.UnitIndex.Millimeters, "Physical_TransitionLength");
        }

        protected override void SetStructureShapeData(int nodeID) {
            CurrentNode.Shape = FenleLixStructureShapeType.Circular;
            // Both values are unboxed straight to double, so a null or non-double field value
            // throws.
            CurrentNode.Headloss = (double)GetFieldValue(nodeID, DomainElementType.Transition, "StandardType_StandardHeadlossCoefficient");
            CurrentNode.Diameter = (double)GetFieldValue(nodeID, DomainElementType.Transition, "Physical_TransitionLength");
            CurrentNode.IsBolted = true;
        }
    }
}
