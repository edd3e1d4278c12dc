/*
 * Presents a DataTable as an element manager. The constructor stores the table and builds one
 * field per column, and Count reports the row count. The add, commit, delete and requery members
 * change nothing, returning -1, null or nothing.
 */
using System;
using System.Data;
using Syrofen.Framework.Manager;
using Syrofen.Reporting.Presentation.XtraReports.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.XR.Manager
{
   public class TabularReportManager : IDataTableManager
   {
      /// <summary>
      /// Built once in the constructor and returned as the same instance by SupportedFields, so
      /// columns added to the table later do not appear.
      /// </summary>
      private FieldCollection m_fields;

      #region Constructors
      public TabularReportManager(DataTable dataTable)
      {
         DataTable = dataTable;

         InitializeFields();
      }
      #endregion

      #region Framework.Manager.IElementManager Members
      public int Add()
      {
         // -1 and null mean nothing was added; this manager never changes rows.
         return -1;
      }
      public object Add(object[] aarrayArgs)
      {
         return null;
      }
      public int Commit()
      {
         return -1;
      }
      public int Count
      {
         get { return DataTable.Rows.Count; }
      }
      public void Delete(int id)
      {
      }
      public FieldCollection SupportedFields()
      {
         return m_fields;
      }
      public void ReQuery()
      {
      }
      #endregion

      #region IDataTableManager Members
      public DataTable DataTable { get; private set; }

      public Type ElementType
      {
         get { return typeof(System.Data.DataRow); }
      }

      #endregion

      #region Private methods
      /// <summary>
      /// Create a field entry for each DataColumn in the target DataTable.
      /// </summary>
      private void InitializeFields()
      {
         m_fields = new FieldCollection();

         for (int iColumn = 0; iColumn < DataTable.Columns.Count; iColumn++)
         {
            DataColumn col = DataTable.Columns[iColumn];

            // The column name is both the attribute name and the field key, and the caption is the
            // display label. The manager itself is passed so the field is bound to this table.
            IField field = new DataTableAttributeModel(new XRAttributeDefinition(col.ColumnName, col.Caption), this, col.ColumnName);
            m_fields.Add(field);
         }
      }
      #endregion

   }
}
