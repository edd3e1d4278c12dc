/*
 * Depth-flow pump definition variant with no fields of its own; it keeps only the base class's
 * manager, member and id.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpDefinitionTypeObject_DepthFlowType : PumpDefinitionTypeObject {
        public PumpDefinitionTypeObject_DepthFlowType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            AssignFields();
        }

        protected override void AssignFields() {
        }
    }
}
