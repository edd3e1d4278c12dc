/*
 * Best-efficiency-point variant of pump efficiency that reads and writes a flow value and an
 * efficiency value for its element id. AssignFields looks both fields up by name through the
 * support element manager. The constructor calls it again after the base constructor has already
 * done so. Each getter unboxes its stored value as a double.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpEfficiencyTypeObject_BestEfficiencyPointType : PumpEfficiencyTypeObject {
        private IEditField bestefficiencypointtype_bepefficiencyfield;

        private IEditField bestefficiencypointtype_bepflowfield;

        public PumpEfficiencyTypeObject_BestEfficiencyPointType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            AssignFields();
        }

        /// <summary>
        /// No null check: the stored value must be a boxed double, or the cast throws.
        /// </summary>
        public double BestEfficiencyPointType_BEPEfficiency {
            get {
                return ((double)this.bestefficiencypointtype_bepefficiencyfield.GetValue(Id));
            }
            set {
                this.bestefficiencypointtype_bepefficiencyfield.SetValue(Id, value);
            }
        }

        public double BestEfficiencyPointType_BEPFlow {
            get {
                return ((double)this.bestefficiencypointtype_bepflowfield.GetValue(Id));
            }
            set {
                this.bestefficiencypointtype_bepflowfield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// The cast to ISupportElementManager holds because the constructor accepts only that type.
        /// Both lookups are redone on each call.
        /// </summary>
        protected override void AssignFields() {
            this.bestefficiencypointtype_bepflowfield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("BestEfficiencyPointType_BEPFlow")));
            this.bestefficiencypointtype_bepefficiencyfield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("BestEfficiencyPointType_BEPEfficiency")));
        }
    }
}
