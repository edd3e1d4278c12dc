/*
 * Constant-efficiency variant of pump efficiency that reads and writes a single efficiency value
 * for its element id. It uses a field looked up by name from the support element manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpEfficiencyTypeObject_ConstantEfficiencyType : PumpEfficiencyTypeObject {
        private IEditField constantefficiencytype_pumpefficiencyfield;

        public PumpEfficiencyTypeObject_ConstantEfficiencyType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            // A second AssignFields run after the base constructor's run; it stores the same
            // lookup again.
            AssignFields();
        }

        public double ConstantEfficiencyType_PumpEfficiency {
            get {
                return ((double)this.constantefficiencytype_pumpefficiencyfield.GetValue(Id));
            }
            set {
                this.constantefficiencytype_pumpefficiencyfield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() {
            // The cast back to ISupportElementManager holds because the constructor accepts only
            // that type.
            this.constantefficiencytype_pumpefficiencyfield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("ConstantEfficiencyType_PumpEfficiency")));
        }
    }
}
