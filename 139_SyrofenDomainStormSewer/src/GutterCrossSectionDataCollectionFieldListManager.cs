/*
 * Manages the list of gutter cross-section data rows for one item. On construction it temporarily
 * clears the view's row filter, copies each row's cross-section index into column 1 of the table,
 * and then restores the filter. Add creates a row through the base manager and sets the new row's
 * cross-section index to this manager's item ID.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterCrossSectionDataCollectionFieldListManager.
    /// </summary>
    public class GutterCrossSectionDataCollectionFieldListManager : DomainElementCollectionFieldListManager, IGutterCrossSectionDataCollectionFieldListManager
    {
        public static int UnassignedItemID = int.MinValue;

        #region Constructors

        public GutterCrossSectionDataCollectionFieldListManager(IDomainDataSet                    domainDataSet,
                                                        IFieldType                    collectionFieldType,
                                                        DataTable                        dataTable,
                                                        IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
                                                        IAlternativeType                  alternativeType,
                                                        int                              elementID,
                                                        int                              itemID)

            : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType, itemID)
        {
            ElementID = elementID;
            ItemID = itemID;

            // The current filter is saved first so the finally block can restore it even if the
            // copy throws.
            string s = DataView.RowFilter;
            DataView.RowFilter = string.Empty;

            try
            {
                // BeginLoadData turns off notifications, index maintenance and constraints while
                // every row is rewritten. EndLoadData in the finally block turns them back on.
                dataTable.BeginLoadData();

                foreach (DataRow row in dataTable.Rows)
                    row[1] = row["GutterCrossSectionData_CrossSectionIndex"];
            }
            finally
            {
                dataTable.EndLoadData();
                DataView.RowFilter = s;
            }
        }

        #endregion //Constructors

        #region Overriden Methods

        public override int Add()
        {
            int elementID = base.Add();

            // The cross-section index field is looked up by name, and the ID returned by base.Add
            // is used as the row key for the write.
            IEditField itemIDField = (IEditField)Field("GutterCrossSectionData_CrossSectionIndex");
            itemIDField.SetValue(elementID, ItemID);
            return elementID;
        }
        #endregion //Overriden Methods

        private int ItemID { get; set; }
        private int ElementID { get; set; }
    }
}
