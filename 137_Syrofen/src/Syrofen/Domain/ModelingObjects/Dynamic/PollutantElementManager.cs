/*
 * Manages pollutant support elements and holds the field objects that each PollutantElement reads
 * and writes by id. Each field property looks up its IEditField by name through
 * SupportElementField on first read, caches it, and returns the cached object after that. The
 * plural methods return one field's values across elements as an IDictionary, by way of the
 * property so the lookup has already happened. NewModelingElement is the factory the base class
 * uses to create a PollutantElement tied to this manager and its data broker. All five fields are
 * editable and replaceable through their setters.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PollutantElementManager : SupportElementManagerBase {
        /// <summary>
        /// Lazily filled caches; a null entry is looked up again on its next read.
        /// </summary>
        private IEditField pollutant_cofractionfield;

        private IEditField pollutant_copollutantfield;

        private IEditField pollutant_groundwaterconcentrationfield;

        private IEditField pollutant_pollutantdecaycoefficientfield;

        private IEditField pollutant_rainconcentrationfield;

        /// <summary>
        /// AssignFields does nothing, so fields are resolved on first use rather than during
        /// construction.
        /// </summary>
        public PollutantElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) {
            AssignFields();
        }

        /// <summary>
        /// The property call makes sure the field has been looked up before GetValues is called on
        /// it.
        /// </summary>
        public IDictionary Pollutant_CoFractions() {
            return this.Pollutant_CoFractionField.GetValues();
        }

        /// <summary>
        /// The raw values are returned with no null-to-0 mapping;
        /// PollutantElement.Pollutant_CoPollutant reads a missing value as 0.
        /// </summary>
        public IDictionary Pollutant_CoPollutants() {
            return this.Pollutant_CoPollutantField.GetValues();
        }

        public IDictionary Pollutant_GroundWaterConcentrations() {
            return this.Pollutant_GroundWaterConcentrationField.GetValues();
        }

        public IDictionary Pollutant_PollutantDecayCoefficients() {
            return this.Pollutant_PollutantDecayCoefficientField.GetValues();
        }

        public IDictionary Pollutant_RainConcentrations() {
            return this.Pollutant_RainConcentrationField.GetValues();
        }

        public IEditField Pollutant_CoFractionField {
            get {
                if ((pollutant_cofractionfield == null)) {
                    // The cast requires the field registered under this name to be an IEditField;
                    // otherwise the first read throws.
                    pollutant_cofractionfield = ((IEditField)(SupportElementField("Pollutant_CoFraction")));
                }
                return pollutant_cofractionfield;
            }
            // Setting null clears the cache, and the next read repeats the name lookup.
            set {
                pollutant_cofractionfield = value;
            }
        }

        public IEditField Pollutant_CoPollutantField {
            get {
                if ((pollutant_copollutantfield == null)) {
                    pollutant_copollutantfield = ((IEditField)(SupportElementField("Pollutant_CoPollutant")));
                }
                return pollutant_copollutantfield;
            }
            set {
                pollutant_copollutantfield = value;
            }
        }

        public IEditField Pollutant_GroundWaterConcentrationField {
            get {
                if ((pollutant_groundwaterconcentrationfield == null)) {
                    pollutant_groundwaterconcentrationfield = ((IEditField)(SupportElementField("Pollutant_GroundWaterConcentration")));
                }
                return pollutant_groundwaterconcentrationfield;
            }
            set {
                pollutant_groundwaterconcentrationfield = value;
            }
        }

        public IEditField Pollutant_PollutantDecayCoefficientField {
            get {
                if ((pollutant_pollutantdecaycoefficientfield == null)) {
                    pollutant_pollutantdecaycoefficientfield = ((IEditField)(SupportElementField("Pollutant_PollutantDecayCoefficient")));
                }
                return pollutant_pollutantdecaycoefficientfield;
            }
            set {
                pollutant_pollutantdecaycoefficientfield = value;
            }
        }

        public IEditField Pollutant_RainConcentrationField {
            get {
                if ((pollutant_rainconcentrationfield == null)) {
                    pollutant_rainconcentrationfield = ((IEditField)(SupportElementField("Pollutant_RainConcentration")));
                }
                return pollutant_rainconcentrationfield;
            }
            set {
                pollutant_rainconcentrationfield = value;
            }
        }

        /// <summary>
        /// Called by the base class with an id. Passing this manager is what lets
        /// PollutantElement's cast to PollutantElementManager succeed.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid) {
            return new PollutantElement(aid, this, SupportElementManagerDataBroker);
        }

        /// <summary>
        /// Empty; the properties resolve fields on demand.
        /// </summary>
        private void AssignFields() {
        }
    }
}
