/*
 * Exposes one column of a change-log DataTable as an attribute model. It reads the column's type
 * at construction and fetches rows by element ID through the manager's cached OrderedIDs.
 */
using System.Data;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.ChangeLog.Library;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogDataTableAttributeModel : DataAttributeModelBase
    {
        public ChangeLogDataTableAttributeModel(
            IAttributeDefinition ad,
            IChangeLogDataTableManager dataTableManager, 
            string fieldName)
            : base(ad, fieldName, dataTableManager.DataTable.Columns[fieldName].DataType)
        {
            DataTableManager = dataTableManager;
        }

        protected override int Count
        {
            get { return DataTableManager.Count; }
        }

        protected override DataRow DataRowAt(int id)
        {
            int[] orderedIds = this.DataTableManager.OrderedIDs;
            // The position found is used directly as a row index, so OrderedIDs must follow the
            // table's row order; a negative result yields null.
            int index = orderedIds.ReverseBinarySearch(id);

            if (index > -1)
            {
                return this.DataTableManager.DataTable.Rows[index];
            }
            return null;
        }

        private IChangeLogDataTableManager DataTableManager { get; set; }
    }
}
