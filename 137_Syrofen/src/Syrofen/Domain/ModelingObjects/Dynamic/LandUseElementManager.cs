/*
 * Manages land-use support elements by exposing their per-element fields through the base class's
 * SupportElementField lookup. Each field property looks up its field by name on first read and
 * caches it, so later reads reuse the same field object. The plural methods return the values of
 * one field across elements as an IDictionary. NewModelingElement is the factory the base class
 * calls to build a LandUseElement bound to this manager and its data broker. The two count fields
 * are typed IField with no setter, while the other fields are IEditField and can be replaced.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class LandUseElementManager : SupportElementManagerBase {
        /// <summary>
        /// Cached field lookups that the properties below fill lazily; null means the lookup has
        /// not happened yet.
        /// </summary>
        private IField buildupcollectioncountfield;

        private IEditField buildupcollectionfield;

        private IEditField landuse_lastcleanedfield;

        private IEditField landuse_pollutantavailabilityfield;

        private IEditField landuse_streetcleaningintervalfield;

        private IField washoffcollectioncountfield;

        private IEditField washoffcollectionfield;

        /// <summary>
        /// AssignFields is empty, so no field is looked up during construction; each one is
        /// resolved the first time its property is read.
        /// </summary>
        public LandUseElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) {
            AssignFields();
        }

        /// <summary>
        /// Goes through the property rather than the backing field, so the lazy lookup has always
        /// run before GetValues is called.
        /// </summary>
        public IDictionary BuildupCollectionCounts() {
            return this.BuildupCollectionCountField.GetValues();
        }

        public IDictionary LandUse_LastCleaneds() {
            return this.LandUse_LastCleanedField.GetValues();
        }

        public IDictionary LandUse_PollutantAvailabilitys() {
            return this.LandUse_PollutantAvailabilityField.GetValues();
        }

        public IDictionary LandUse_StreetCleaningIntervals() {
            return this.LandUse_StreetCleaningIntervalField.GetValues();
        }

        public IDictionary WashoffCollectionCounts() {
            return this.WashoffCollectionCountField.GetValues();
        }

        /// <summary>
        /// Read-only, and typed IField rather than IEditField, so counts cannot be written through
        /// this manager.
        /// </summary>
        public IField BuildupCollectionCountField {
            get {
                if ((buildupcollectioncountfield == null)) {
                    buildupcollectioncountfield = SupportElementField("BuildupCollectionCount");
                }
                return buildupcollectioncountfield;
            }
        }

        public IEditField BuildupCollectionField {
            get {
                if ((buildupcollectionfield == null)) {
                    // The cast assumes the field registered under this name is an IEditField; if
                    // it is not, the first read throws an invalid cast exception.
                    buildupcollectionfield = ((IEditField)(SupportElementField("BuildupCollection")));
                }
                return buildupcollectionfield;
            }
            // Assigning null clears the cache, and the next read looks the field up by name again.
            set {
                buildupcollectionfield = value;
            }
        }

        public IEditField LandUse_LastCleanedField {
            get {
                if ((landuse_lastcleanedfield == null)) {
                    landuse_lastcleanedfield = ((IEditField)(SupportElementField("LandUse_LastCleaned")));
                }
                return landuse_lastcleanedfield;
            }
            // Replacing the field changes what every later read through this manager uses,
            // including LandUse_LastCleaneds.
            set {
                landuse_lastcleanedfield = value;
            }
        }

        public IEditField LandUse_PollutantAvailabilityField {
            get {
                if ((landuse_pollutantavailabilityfield == null)) {
                    landuse_pollutantavailabilityfield = ((IEditField)(SupportElementField("LandUse_PollutantAvailability")));
                }
                return landuse_pollutantavailabilityfield;
            }
            set {
                landuse_pollutantavailabilityfield = value;
            }
        }

        public IEditField LandUse_StreetCleaningIntervalField {
            get {
                if ((landuse_streetcleaningintervalfield == null)) {
                    landuse_streetcleaningintervalfield = ((IEditField)(SupportElementField("LandUse_StreetCleaningInterval")));
                }
                return landuse_streetcleaningintervalfield;
            }
            set {
                landuse_streetcleaningintervalfield = value;
            }
        }

        public IField WashoffCollectionCountField {
            get {
                if ((washoffcollectioncountfield == null)) {
                    washoffcollectioncountfield = SupportElementField("WashoffCollectionCount");
                }
                return washoffcollectioncountfield;
            }
        }

        public IEditField WashoffCollectionField {
            get {
                if ((washoffcollectionfield == null)) {
                    washoffcollectionfield = ((IEditField)(SupportElementField("WashoffCollection")));
                }
                return washoffcollectionfield;
            }
            set {
                washoffcollectionfield = value;
            }
        }

        /// <summary>
        /// Passes this manager and the same data broker to the new element, so it reads through
        /// this manager's fields.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid) {
            return new LandUseElement(aid, this, SupportElementManagerDataBroker);
        }

        /// <summary>
        /// Intentionally empty: fields are resolved on demand by the properties instead of up
        /// front.
        /// </summary>
        private void AssignFields() {
        }
    }
}
