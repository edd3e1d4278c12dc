/*
 * Collection field bound to one fixed element and one cross-section item. The IDs given at
 * construction replace whatever element ID callers pass to get or set. Reads and writes go through
 * the base collection field, which calls the overridden factory to build a list manager. That
 * manager receives the same element and item IDs plus the field type's alternative type, and it
 * stamps rows it adds with this item ID.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterCrossSectionDataCollectionField.
    /// </summary>
    public class GutterCrossSectionDataCollectionField : DomainElementCollectionFieldBase, IGutterCrossSectionDataCollectionField
    {
        #region Constructors

        public GutterCrossSectionDataCollectionField(IDomainDataSet           domainDataSet, 
                                                     IFieldType        fieldType, 
                                                     IDomainElementType     domainElementType,
                                                     IAlternativeRecordDataBroker  alternativeRecordDataBroker, 
                                                     int                    elementID,
                                                     int                    itemID)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            // Both IDs are fixed for the field's lifetime, because their setters are private and
            // only the constructor assigns them.
            ElementID = elementID;
            ItemID = itemID;
        }

        #endregion //Constructors

        #region IEditField implementation

        /// <summary>
        /// The elementID argument is ignored: GetValue(7) and GetValue(99) both read the element
        /// captured by the constructor.
        /// </summary>
        public override object GetValue(int elementID)
        {
            return base.GetValue(ElementID);
        }

        public override void SetValue(int elementID, object value)
        {
            // Writes likewise always target the stored element, whatever ID the caller passes.
            base.SetValue(ElementID, value);
        }
        #endregion //IEditField implementation
       
        #region Protected Methods

        /// <summary>
        /// FieldType must be an IDomainElementFieldType, or the cast throws. The connection's
        /// field-type broker and that type's alternative type are handed to the new manager
        /// together with the stored IDs.
        /// </summary>
        protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
        {
            return new GutterCrossSectionDataCollectionFieldListManager(DomainDataSet,
                                                                        FieldType,
                                                                        dataTable,
                                                                        AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker,
                                                                        ((IDomainElementFieldType)FieldType).AlternativeType,
                                                                        ElementID,
                                                                        ItemID);
        }
        #endregion

        private int ItemID { get; set; }
        private int ElementID { get; set; }
    }
}
