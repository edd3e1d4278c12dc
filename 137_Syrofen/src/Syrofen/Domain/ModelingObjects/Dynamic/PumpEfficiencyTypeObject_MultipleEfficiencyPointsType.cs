/*
 * Multiple-efficiency-points variant of pump efficiency that exposes an editable
 * discharge-efficiency curve collection and its read-only count for one element id. Both fields
 * come from name lookups through the support element manager, redone when the constructor calls
 * AssignFields after the base class already has.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpEfficiencyTypeObject_MultipleEfficiencyPointsType : PumpEfficiencyTypeObject {
        private IField dischargeefficiencycurvecountfield;

        private IEditField dischargeefficiencycurvefield;

        public PumpEfficiencyTypeObject_MultipleEfficiencyPointsType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            AssignFields();
        }

        public ICollectionFieldListManager DischargeEfficiencyCurve {
            get {
                return ((ICollectionFieldListManager)this.dischargeefficiencycurvefield.GetValue(Id));
            }
            set {
                this.dischargeefficiencycurvefield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Read-only, with no null check, so the stored count must be a boxed int.
        /// </summary>
        public int DischargeEfficiencyCurveCount {
            get {
                return ((int)(this.dischargeefficiencycurvecountfield.GetValue(Id)));
            }
        }

        protected override void AssignFields() {
            this.dischargeefficiencycurvefield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("DischargeEfficiencyCurve")));
            // The count field stays a plain IField, with no edit cast, matching the missing setter
            // on DischargeEfficiencyCurveCount.
            this.dischargeefficiencycurvecountfield = ((ISupportElementManager)(Manager)).SupportElementField("DischargeEfficiencyCurveCount");
        }
    }
}
