/*
 * Manages pollutograph support elements and owns the four editable fields that PollutographElement
 * reads by id. Each field property looks up its IEditField by name through SupportElementField on
 * first read and caches it. Only the inflow type and the pollutant id have bulk accessors, which
 * return their values across elements as an IDictionary. NewModelingElement builds a
 * PollutographElement bound to this manager and its data broker.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class PollutographElementManager : SupportElementManagerBase {
        /// <summary>
        /// Lazily filled caches; null means the lookup has not run yet or was cleared through a
        /// setter.
        /// </summary>
        private IEditField constituentinflowtypefield;

        private IEditField pollutograph_pollutantidfield;

        private IEditField timeconcentrationcurvefield;

        private IEditField timemasscurvefield;

        /// <summary>
        /// AssignFields is empty, so construction performs no field lookups.
        /// </summary>
        public PollutographElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) {
            AssignFields();
        }

        /// <summary>
        /// PollutographElement.ConstituentInflowTypeObject also casts this same field to
        /// IEnumeratedField to get its member list.
        /// </summary>
        public IDictionary ConstituentInflowTypes() {
            return this.ConstituentInflowTypeField.GetValues();
        }

        public IDictionary Pollutograph_PollutantIDs() {
            return this.Pollutograph_PollutantIDField.GetValues();
        }

        public IEditField ConstituentInflowTypeField {
            get {
                if ((constituentinflowtypefield == null)) {
                    // The cast needs the named field to be an IEditField; the first read throws
                    // otherwise.
                    constituentinflowtypefield = ((IEditField)(SupportElementField("ConstituentInflowType")));
                }
                return constituentinflowtypefield;
            }
            // A null assignment forces a fresh name lookup on the next read.
            set {
                constituentinflowtypefield = value;
            }
        }

        public IEditField Pollutograph_PollutantIDField {
            get {
                if ((pollutograph_pollutantidfield == null)) {
                    pollutograph_pollutantidfield = ((IEditField)(SupportElementField("Pollutograph_PollutantID")));
                }
                return pollutograph_pollutantidfield;
            }
            set {
                pollutograph_pollutantidfield = value;
            }
        }

        public IEditField TimeConcentrationCurveField {
            get {
                if ((timeconcentrationcurvefield == null)) {
                    timeconcentrationcurvefield = ((IEditField)(SupportElementField("TimeConcentrationCurve")));
                }
                return timeconcentrationcurvefield;
            }
            set {
                timeconcentrationcurvefield = value;
            }
        }

        public IEditField TimeMassCurveField {
            get {
                if ((timemasscurvefield == null)) {
                    timemasscurvefield = ((IEditField)(SupportElementField("TimeMassCurve")));
                }
                return timemasscurvefield;
            }
            set {
                timemasscurvefield = value;
            }
        }

        /// <summary>
        /// Passes this manager so that PollutographElement's private cast to
        /// PollutographElementManager succeeds.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid) {
            return new PollutographElement(aid, this, SupportElementManagerDataBroker);
        }

        private void AssignFields() {
        }
    }
}
