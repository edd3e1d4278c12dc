/*
 * Multiple-point pump definition variant that exposes an editable pump curve collection and its
 * read-only count for one element id. Both fields are looked up by name from the support element
 * manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PumpDefinitionTypeObject_MultiplePointType : PumpDefinitionTypeObject {
        private IField pumpcurvecountfield;

        private IEditField pumpcurvefield;

        public PumpDefinitionTypeObject_MultiplePointType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) {
            AssignFields();
        }

        public ICollectionFieldListManager PumpCurve {
            get {
                return ((ICollectionFieldListManager)this.pumpcurvefield.GetValue(Id));
            }
            set {
                this.pumpcurvefield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Read-only, with no null check, so the stored count must be a boxed int.
        /// </summary>
        public int PumpCurveCount {
            get {
                return ((int)(this.pumpcurvecountfield.GetValue(Id)));
            }
        }

        protected override void AssignFields() {
            this.pumpcurvefield = ((IEditField)(((ISupportElementManager)(Manager)).SupportElementField("PumpCurve")));
            // The count field stays a plain IField, matching the missing setter on PumpCurveCount.
            this.pumpcurvecountfield = ((ISupportElementManager)(Manager)).SupportElementField("PumpCurveCount");
        }
    }
}
