/*
 * Custom extended pump definition variant that reads and writes the maximum extended discharge for
 * its element id through a field looked up from the support element manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpDefinitionTypeObject_CustomExtendedType : PumpDefinitionTypeObject {
        private IEditField customextendedtype_maxextendeddischargefield;

        public PumpDefinitionTypeObject_CustomExtendedType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            // Runs AssignFields again after the base constructor did; both runs store the same
            // lookup.
            AssignFields();
        }

        public double CustomExtendedType_MaxExtendedDischarge {
            get {
                // No null check: the stored value must be a boxed double.
                return ((double)this.customextendedtype_maxextendeddischargefield.GetValue(Id));
            }
            set {
                this.customextendedtype_maxextendeddischargefield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() {
            this.customextendedtype_maxextendeddischargefield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("CustomExtendedType_MaxExtendedDischarge")));
        }
    }
}
