/*
 * Collection field for an element's inflow hydrograph list, bound to the element and hydrograph
 * item IDs given at construction. GetValue and SetValue pass the stored element ID to the base
 * collection field and ignore the caller's ID. When the base needs a list manager,
 * NewCollectionFieldListManager builds an InflowHydrographCollectionFieldListManager with the same
 * IDs, the connection's field-type broker and the field type's alternative type. That manager
 * filters its view to rows with this hydrograph index and stamps new rows with it.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for InflowHydrographCollectionField.
    /// </summary>
    public class InflowHydrographCollectionField : DomainElementCollectionFieldBase, IInflowHydrographListCollectionField
    {
        #region Constructors

        public InflowHydrographCollectionField(IDomainDataSet domainDataSet,
                                               IFieldType fieldType,
                                               IDomainElementType domainElementType,
                                               IAlternativeRecordDataBroker alternativeRecordDataBroker,
                                               int elementID,
                                               int itemID)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            // Only the constructor assigns these values, and their wrapping properties have no
            // setters, so the binding cannot change later.
            m_intElementID = elementID;
            m_intItemID = itemID;
        }

        #endregion //Constructors

        #region IEditField implementation

        public override object GetValue(int elementID)
        {
            // GetValue(3) reads the stored element, not element 3.
            return base.GetValue(ElementID);
        }

        public override void SetValue(int elementID, object value)
        {
            // Writes likewise always go to the stored element, whatever ID the caller passes.
            base.SetValue(ElementID, value);
        }
        #endregion //IEditField implementation

        #region Protected Methods

        protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
        {
            // FieldType must be an IDomainElementFieldType, or the cast throws. The item ID passed
            // here becomes the manager's row filter value.
            return new InflowHydrographCollectionFieldListManager(DomainDataSet,
                                                                                      FieldType,
                                                                                      dataTable,
                                                                                      AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker,
                                                                                      ((IDomainElementFieldType)FieldType).AlternativeType,
                                                                                      ElementID,
                                                                                      ItemID);
        }
        #endregion

        private int m_intItemID;
        private int m_intElementID; 

        private int ItemID { get { return m_intItemID; } }
        private int ElementID { get { return m_intElementID; } }
    }
}
