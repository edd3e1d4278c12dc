/*
 * Represents one pollutant support element by its id and reads and writes its values through field
 * objects owned by PollutantElementManager. Each property passes this element's Id to the matching
 * manager field, so the data is stored with the manager and not in this object. The element must
 * have been created with a PollutantElementManager, as that manager's NewModelingElement does.
 * Otherwise the private cast to that type fails on the first property access.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PollutantElement : SupportElementBase {
        public PollutantElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker) {
        }

        /// <summary>
        /// No null check here: the stored value must be a boxed double, or the unboxing cast
        /// throws.
        /// </summary>
        public double Pollutant_CoFraction {
            get {
                return ((double)this.PollutantElementManager.Pollutant_CoFractionField.GetValue(Id));
            }
            set {
                this.PollutantElementManager.Pollutant_CoFractionField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// A missing value reads as 0. The field is queried twice, once for the null test and once
        /// for the cast.
        /// </summary>
        public int Pollutant_CoPollutant {
            get {
                if ((this.PollutantElementManager.Pollutant_CoPollutantField.GetValue(Id) == null)) {
                    return 0;
                }
                return ((int)this.PollutantElementManager.Pollutant_CoPollutantField.GetValue(Id));
            }
            set {
                this.PollutantElementManager.Pollutant_CoPollutantField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Like the other double properties, this getter needs a stored boxed double and has no
        /// fallback for null.
        /// </summary>
        public double Pollutant_GroundWaterConcentration {
            get {
                return ((double)this.PollutantElementManager.Pollutant_GroundWaterConcentrationField.GetValue(Id));
            }
            set {
                this.PollutantElementManager.Pollutant_GroundWaterConcentrationField.SetValue(Id, value);
            }
        }

        public double Pollutant_PollutantDecayCoefficient {
            get {
                return ((double)this.PollutantElementManager.Pollutant_PollutantDecayCoefficientField.GetValue(Id));
            }
            set {
                this.PollutantElementManager.Pollutant_PollutantDecayCoefficientField.SetValue(Id, value);
            }
        }

        public double Pollutant_RainConcentration {
            get {
                return ((double)this.PollutantElementManager.Pollutant_RainConcentrationField.GetValue(Id));
            }
            set {
                this.PollutantElementManager.Pollutant_RainConcentrationField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Re-casts the base Manager on each access; every property above depends on it.
        /// </summary>
        private PollutantElementManager PollutantElementManager {
            get {
                return ((PollutantElementManager)(Manager));
            }
        }
    }
}
