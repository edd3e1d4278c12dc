using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This is an Generic alternative field object.
    /// </summary>
    internal sealed class GenericDomainElementAlternativeReadOnlyField : DomainElementReadOnlyFieldBase, IAlternativeField
    {
        #region Construction

        /// <summary>
        /// Default constructor for alternative data fields
        /// </summary>
        /// <param name="domainDataSet">DomainDataSet these fields are associated with.</param>
        /// <param name="fieldType">FieldType associated with these fields.</param>
        /// <param name="domainElementType">DomainElementType which the fields belong to</param>
        /// <param name="alternativeRecordDataBroker">DataBroker which provides elements for this field</param>
        public GenericDomainElementAlternativeReadOnlyField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType,
                                         IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) { }
        #endregion

        /// <summary>
        /// The id is 0 until set. Nothing checks that it names an existing alternative, so a bad id
        /// only fails later in AlternativeRecord.
        /// </summary>
        private Int32 alternativeID;
        /// <summary>
        /// Gets/sets active alternative. Value matched to an alternative key (Alternative.ID).
        /// </summary>
        public Int32 ActiveAlternativeID
        {
            get
            {
                return alternativeID;
            }
            set
            {
                alternativeID = value;
            }
        }

        #region IAlternativeField Members

        /// <summary>
        ///  Gets a generic alternative field's AlternativeRecord, used to access an alternative
        ///  record.
        /// </summary>
        public override IAlternativeRecord AlternativeRecord()
        {
            // This finds the alternative manager for this field's alternative type, then the
            // active alternative by id. The casts throw InvalidCastException if the returned
            // objects do not implement IModelingElementManager or IAlternative.
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            // The record returned is the one for this field's element type within the active
            // alternative.
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        /// <summary>
        /// Gets AlternativeID
        /// </summary>
        /// <returns></returns>
        protected override Int32 AlternativeID()
        {
            // This returns the same id that AlternativeRecord uses, so both always refer to the
            // same active alternative.
            return ActiveAlternativeID;
        }
        #endregion
    }
}
