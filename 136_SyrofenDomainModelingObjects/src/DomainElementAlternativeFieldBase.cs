/*
 * Holds the id of the currently active alternative for a field and resolves it to that
 * alternative's record. AlternativeRecord finds the alternative manager for the field's
 * AlternativeType in the data set, fetches the alternative with the active id, and asks it for the
 * record of this field's domain element type. The protected AlternativeID override hands the same
 * id to the base class.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class DomainElementAlternativeFieldBase : DomainElementFieldBase, IAlternativeField
    {
        #region Fields
        /// <summary>
        /// Stays 0 until ActiveAlternativeID is set; the setter accepts any int without checks.
        /// </summary>
        private int alternativeID;
        #endregion

        #region Properties
        public int ActiveAlternativeID
        {
            get
            {
                return this.alternativeID;
            }
            set
            {
                this.alternativeID = value;
            }
        }
        #endregion

        #region Methods

        #region Public
        public override IAlternativeRecord AlternativeRecord()
        {
            IDomainDataSet domainDataSet = this.DomainDataSet;
            IElementType type = this.AlternativeType;
            IModelingElementManager modelingElementManager = domainDataSet.AlternativeManager(type.Id);
            // The cast expects the manager to return an IAlternative for this id; any other
            // element type throws InvalidCastException.
            IAlternative alternative = (IAlternative)modelingElementManager.Element(this.ActiveAlternativeID);

            IDomainElementType domainElementType = this.DomainElementType;
            IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(domainElementType.Id);

            return alternativeRecord;
        }
        #endregion Public

        #region Protected

        protected override int AlternativeID()
        {
            return this.ActiveAlternativeID;
        }
        #endregion Protected
        #endregion Methods

        #region Constructor
        /// <summary>
        /// Adds no state of its own; every argument goes unchanged to DomainElementFieldBase.
        /// </summary>
        public DomainElementAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, 
                                IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        #endregion Constructor
    }
}
