/*
 * Represents one profile support element, reading its element collection and count from
 * ProfileElementManager fields by this element's Id.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class ProfileElement : SupportElementBase {
        public ProfileElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker) {
        }

        public ICollectionFieldListManager ProfileElements {
            get {
                return ((ICollectionFieldListManager)this.ProfileElementManager.ProfileElementsField.GetValue(Id));
            }
            set {
                this.ProfileElementManager.ProfileElementsField.SetValue(Id, value);
            }
        }

        public int ProfileElementsCount {
            get {
                // Read-only count with no null check, so the stored value must be a boxed int.
                return ((int)(this.ProfileElementManager.ProfileElementsCountField.GetValue(Id)));
            }
        }

        private ProfileElementManager ProfileElementManager {
            get {
                return ((ProfileElementManager)(Manager));
            }
        }
    }
}
