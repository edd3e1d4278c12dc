/*
 * Standard extended pump definition variant with no fields of its own; it keeps only the base
 * class's manager, member and id.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpDefinitionTypeObject_StandardExtendedType : PumpDefinitionTypeObject {
        public PumpDefinitionTypeObject_StandardExtendedType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            AssignFields();
        }

        protected override void AssignFields() {
        }
    }
}
