/*
 * Manages profile support elements. It resolves the collection field and its count field by name
 * on first read and caches them. It also builds ProfileElement instances for the base class. The
 * count is exposed only as a read-only IField, and its values across elements are available as an
 * IDictionary.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public class ProfileElementManager : SupportElementManagerBase {
        private IField profileelementscountfield;

        private IEditField profileelementsfield;

        public ProfileElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) {
            AssignFields();
        }

        public IDictionary ProfileElementsCounts() {
            return this.ProfileElementsCountField.GetValues();
        }

        /// <summary>
        /// No setter, and typed IField, so counts cannot be written through this manager.
        /// </summary>
        public IField ProfileElementsCountField {
            get {
                if ((profileelementscountfield == null)) {
                    profileelementscountfield = SupportElementField("ProfileElementsCount");
                }
                return profileelementscountfield;
            }
        }

        public IEditField ProfileElementsField {
            get {
                if ((profileelementsfield == null)) {
                    // The cast requires the field named here to be an IEditField.
                    profileelementsfield = ((IEditField)(SupportElementField("ProfileElements")));
                }
                return profileelementsfield;
            }
            // Setting null clears the cache, and the next read looks the field up by name again.
            set {
                profileelementsfield = value;
            }
        }

        protected override IModelingElement NewModelingElement(int aid) {
            return new ProfileElement(aid, this, SupportElementManagerDataBroker);
        }

        /// <summary>
        /// Empty; both fields are resolved lazily.
        /// </summary>
        private void AssignFields() {
        }
    }
}
