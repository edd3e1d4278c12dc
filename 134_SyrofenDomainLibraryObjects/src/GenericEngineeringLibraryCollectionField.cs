/*
 * Exposes a collection-valued library field whose element values live in the data broker. Reading
 * wraps the collection stored for one element in a new list manager that also keeps the broker and
 * element ID. Writing takes a list manager's DataTable, stores it under the field name and stamps
 * the element's modification time. Bulk reads and writes across elements are refused.
 */
namespace Syrofen.Domain.LibraryObjects
{
    #region Using Directives

    using System;
    using System.Collections;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Support.Support;

    #endregion
    internal sealed class GenericEngineeringLibraryCollectionField : EngineeringLibraryFieldBase
    {
        #region ICloneable Members

        /// <summary>
        /// Builds a new field from only the broker and field type.
        /// </summary>
        public override object Clone()
        {
            return new GenericEngineeringLibraryCollectionField(EngineeringLibraryDataBroker, FieldType);
        }

        #endregion

        /// <summary>
        /// Each call returns a new manager; the stored collection is fetched under the field name
        /// for this element.
        /// </summary>
        public override object GetValue(int elementID)
        {
            EngineeringLibraryDataBroker.GetValue(elementID, Name + "Count");
            return new EngineeringReferenceCollectionFieldListManager(FieldType,
                EngineeringLibraryDataBroker.GetCollectionValue(elementID, Name),
                EngineeringLibraryDataBroker, elementID);
        }

        public override void SetValue(int elementID, object value)
        {
            // Value must be an InMemoryCollectionFieldListManagerBase; any other type fails the
            // cast, and null fails before anything is stored.
            EngineeringLibraryDataBroker.SetCollectionValue(elementID, Name,
                ((InMemoryCollectionFieldListManagerBase) value).DataTable);
            // Runs only after the collection write returns, so a failed write leaves the date
            // unchanged.
            EngineeringLibraryDataBroker.SetDateModified(elementID, DateTime.Now);
        }

        public override IDictionary GetValues()
        {
            // Whole-field access is unsupported for collections; callers must go element by
            // element.
            throw new NotSupportedException();
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        #region Class Constructor

        public GenericEngineeringLibraryCollectionField(IEngineeringLibraryDataBroker dataBroker, IFieldType fieldType)
            : base(dataBroker, fieldType)
        {
        }

        #endregion
    }
}
