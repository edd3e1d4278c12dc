using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This a basic field managed without any cross element policy
    /// </summary>
    internal sealed class GenericCrossElementField : CrossElementFieldBase
    {

        #region Clone

        /// <summary>
        /// Returns a copy of the current instance
        /// </summary>
        /// <returns>A copy of instance of type IField</returns>
        public override object Clone()
        {
            // Clone builds a new field from the same data set, field type and broker. It does not
            // copy this instance's state.
            GenericCrossElementField domainDataSetField = new GenericCrossElementField(DomainDataSet, FieldType, CrossElementFieldListManagerDataBroker);
            return domainDataSetField;
        }

        #endregion

        /// <summary>
        /// Constructor for generic cross element field
        /// </summary>
        public GenericCrossElementField(IDomainDataSet domainDataSet, IFieldType fieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, fieldType, crossElementFieldListManagerDataBroker) { }
    }
}
