/*
 * Represents one pollutograph support element: a pollutant id, a constituent inflow type and two
 * time curves, all stored in PollutographElementManager fields and addressed by this element's Id.
 * ConstituentInflowTypeObject turns the stored inflow type into a type-specific object. That
 * object receives the same manager and id, plus the enumerated member that matches the inflow
 * type. The element relies on its manager being a PollutographElementManager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PollutographElement : SupportElementBase {
        public PollutographElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker) {
        }

        /// <summary>
        /// MassType pairs with enumerated member index 0 and ConcentrationType with index 1, so the
        /// member order of the ConstituentInflowType field must match these cases. Any other stored
        /// value returns null. A new object is built on each call.
        /// </summary>
        public ConstituentInflowTypeObject ConstituentInflowTypeObject() {
            switch (ConstituentInflowType) {
                case ConstituentInflowTypeEnum.MassType:
                    return new ConstituentInflowTypeObject_MassType(((ISupportElementManager)(Manager)), ((IEnumeratedField)(this.PollutographElementManager.ConstituentInflowTypeField)).GetEnumeratedMembers()[0], Id);
                case ConstituentInflowTypeEnum.ConcentrationType:
                    return new ConstituentInflowTypeObject_ConcentrationType(((ISupportElementManager)(Manager)), ((IEnumeratedField)(this.PollutographElementManager.ConstituentInflowTypeField)).GetEnumeratedMembers()[1], Id);
            }
            return null;
        }

        public ConstituentInflowTypeEnum ConstituentInflowType {
            get {
                // The stored value is unboxed straight to the enum, with no null check.
                return ((ConstituentInflowTypeEnum)this.PollutographElementManager.ConstituentInflowTypeField.GetValue(Id));
            }
            set {
                this.PollutographElementManager.ConstituentInflowTypeField.SetValue(Id, value);
            }
        }

        public int Pollutograph_PollutantID {
            get {
                // A missing pollutant id reads as 0 rather than failing the cast.
                if ((this.PollutographElementManager.Pollutograph_PollutantIDField.GetValue(Id) == null)) {
                    return 0;
                }
                return ((int)this.PollutographElementManager.Pollutograph_PollutantIDField.GetValue(Id));
            }
            set {
                this.PollutographElementManager.Pollutograph_PollutantIDField.SetValue(Id, value);
            }
        }

        public ICollectionFieldListManager TimeConcentrationCurve {
            get {
                // Returns the collection list manager stored for this id. The setter stores
                // whatever object is passed to it.
                return ((ICollectionFieldListManager)this.PollutographElementManager.TimeConcentrationCurveField.GetValue(Id));
            }
            set {
                this.PollutographElementManager.TimeConcentrationCurveField.SetValue(Id, value);
            }
        }

        public ICollectionFieldListManager TimeMassCurve {
            get {
                return ((ICollectionFieldListManager)this.PollutographElementManager.TimeMassCurveField.GetValue(Id));
            }
            set {
                this.PollutographElementManager.TimeMassCurveField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Re-casts the base Manager on each access; every property here depends on it.
        /// </summary>
        private PollutographElementManager PollutographElementManager {
            get {
                return ((PollutographElementManager)(Manager));
            }
        }
    }
}
