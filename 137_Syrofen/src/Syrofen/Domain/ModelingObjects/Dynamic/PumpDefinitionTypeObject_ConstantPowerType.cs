/*
 * Constant-power pump definition variant that reads and writes the pump power value for its
 * element id through a field looked up from the support element manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpDefinitionTypeObject_ConstantPowerType : PumpDefinitionTypeObject {
        private IEditField constantpowertype_pumppowerfield;

        public PumpDefinitionTypeObject_ConstantPowerType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            // Runs AssignFields a second time after the base constructor; each run repeats the
            // same lookup and overwrites the field.
            AssignFields();
        }

        public double ConstantPowerType_PumpPower {
            get {
                return ((double)this.constantpowertype_pumppowerfield.GetValue(Id));
            }
            set {
                this.constantpowertype_pumppowerfield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() {
            // The cast back to ISupportElementManager holds because the constructor accepts only
            // that type.
            this.constantpowertype_pumppowerfield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("ConstantPowerType_PumpPower")));
        }
    }
}
