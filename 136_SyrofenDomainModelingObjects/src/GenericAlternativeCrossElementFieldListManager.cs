namespace Syrofen.Domain.ModelingObjects
{
    public class GenericAlternativeCrossElementFieldListManager : AlternativeCrossElementFieldListManagerBase
    {
        public GenericAlternativeCrossElementFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, IFieldType hmIDFieldType, Syrofen.Domain.DataObjects.ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            :
            base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker)
        { }

        /// <summary>
        /// Factory method.  Create specific type of field specified by the given field type, add the field to 
        /// the internal list of fields, and attach (but don't register) for notification of value changed and value
        /// invalidated events from the field.
        /// </summary>
        /// <param name="fieldType">Type of the field to create.</param>
        /// <returns>Newly created field.</returns>
        protected override Syrofen.Support.Support.IField NewField(IFieldType fieldType)
        {
            switch (fieldType.FieldDataType())
            {
                // Double values get the unit-aware field, so they carry units.
                case Syrofen.Support.Support.FieldDataType.Real:
                    return new GenericCrossElementUnitizedField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);

                // Path fields must be matched before the default branch, or they would silently
                // become plain fields; here they throw NotSupportedException instead, so this
                // manager never creates a Path field.
                case Support.Support.FieldDataType.Collection:
                    throw new System.NotSupportedException();

                case Syrofen.Support.Support.FieldDataType.Enumerated:
                    return new GenericCrossElementEnumeratedField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);

                // Every data type not matched above gets a plain field without units.
                default:
                    return new GenericCrossElementField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);
            }
        }
    }
}
