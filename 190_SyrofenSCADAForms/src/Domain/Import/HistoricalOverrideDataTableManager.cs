/*
 * Exposes an existing DataTable of historical override rows to the grid through IDataTableManager.
 * The constructor stores the override element, table and data set, then builds the field
 * collection once from the table's columns, so later column changes are not picked up. Row
 * operations do nothing here: the Add overloads return -1 or null, Commit returns -1, and Delete
 * and ReQuery are empty, so rows change only through the DataTable itself. Count is the table's
 * row count.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Domain.Import
{
   public class HistoricalOverrideDataTableManager : IDataTableManager
   {
      DataTable m_dataTable;
      FieldCollection m_fields;
      /// <summary>
      /// OverrideElement and DomainDataSet must be assigned before InitializeFields, since column
      /// names and labels come from them; a null override element is allowed and selects the
      /// default column names.
      /// </summary>
      public HistoricalOverrideDataTableManager(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo overideElement, DataTable dataTable)
      {
         OverrideElement = overideElement;
         DataTable = dataTable;
         DomainDataSet = domainDataSet;
         InitializeFields();
      }

      #region IDataTableManager Members
      public int Add()
      {
         return -1;
      }

      public object Add(object[] aarrayArgs)
      {
         return null;
      }

      public void Delete(int id)
      {

      }

      public int Commit()
      {
         return -1;
      }

      public void ReQuery()
      {

      }

      public FieldCollection SupportedFields()
      {
         return m_fields;
      }

      public Type ElementType
      {
         get { return typeof(DataRow); }
      }

      public System.Data.DataTable DataTable
      {
         get { return m_dataTable; }
         private set { m_dataTable = value; }
      }

      public int Count
      {
         get { return DataTable.Rows.Count; }
      }

      /// <summary>
      /// Each column is tested in turn against the value, date-time, enumerated-value and
      /// questionable names, and the first match wins; columns matching none get no field and stay
      /// out of the grid. When TargetElementAttributeString is empty, the value and enumerated
      /// names are both SignalValueField, so that column always takes the value branch.
      /// </summary>
      void InitializeFields()
      {
         m_fields = new FieldCollection();
         for (int i = 0; i < DataTable.Columns.Count; i++)
         {
            DataColumn dc = DataTable.Columns[i];
            IAttributeDefinition attr = null;
            DataTableAttributeModel model = null;
            if (dc.ColumnName == SignalValueFieldName)
            {
               // The value column is typed as a unitless double with the SCADA value formatter,
               // whatever the column's own DataType is.
               attr = new DisconnectedAttributeDefinition(dc.ColumnName, typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter),
                  Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None());
               if (OverrideElement != null)
               {
                  // For an enumerable target, the value column is labelled with the
                  // EnumerableValueFieldName text and the computed attribute label goes on the
                  // enumerated column. For example, a non-empty attribute string A names the value
                  // column EnumerableValueFieldName and the string column A.
                  if (OverrideElement.IsEnumerableValue)
                  {
                     attr.Label = TextManager.Current[HistoricalOverrideElementInfo.EnumerableValueFieldName];
                  }
                  else
                  {
                     attr.Label = HistoricalOverrideDataTableModel.GetColumnLabelForSignalValue(DomainDataSet, OverrideElement.SignalId, OverrideElement.TargetAttribute);
                  }
               }
               model = new SignalValueDataTableAttributeModel(attr, this, dc.ColumnName);
            }
            else if (dc.ColumnName == HistoricalOverrideElementInfo.SignalDateTimeField)
            {
               attr = new DisconnectedAttributeDefinition(dc.ColumnName, dc.DataType);
               attr.Label = TextManager.Current["DateTimeStamp"];
               model = new SignalDateTimeDataTableAttributeModel(attr, this, dc.ColumnName);
            }
            else if (OverrideElement != null && OverrideElement.IsEnumerableValue && dc.ColumnName == this.EnumeratedValueFieldName)
            {
               attr = new DisconnectedAttributeDefinition(dc.ColumnName, typeof(string));
               attr.Label = HistoricalOverrideDataTableModel.GetColumnLabelForSignalValue(DomainDataSet, OverrideElement.SignalId, OverrideElement.TargetAttribute);
               model = new DataTableAttributeModel(attr, this, dc.ColumnName);
            }
            else if (OverrideElement == null || OverrideElement.IsQuestionableAvailable)
            {
               if (dc.ColumnName == HistoricalOverrideElementInfo.SignalQuestionableField)
               {
                  attr = new DisconnectedAttributeDefinition(dc.ColumnName, dc.DataType);
                  attr.Label = TextManager.Current["Questionable"];
                  model = new DataTableAttributeModel(attr, this, dc.ColumnName);
               }
            }
            if (attr != null)
            {
               if (model == null)
               {
                  model = new DataTableAttributeModel(attr, this, dc.ColumnName);
               }
               m_fields.Add(model);
            }
         }
      }

      HistoricalOverrideElementInfo OverrideElement
      { get; set; }

      IDomainDataSet DomainDataSet
      { get; set; }

      /// <summary>
      /// No element or an empty attribute string gives SignalValueField; an enumerable element
      /// gives EnumerableValueFieldName; otherwise the attribute string itself names the column.
      /// </summary>
      string SignalValueFieldName
      {
         get
         {
            if (OverrideElement != null)
            {
               if (string.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
               {
                  return HistoricalOverrideElementInfo.SignalValueField;
               }
               if (OverrideElement.IsEnumerableValue)
               {
                  return HistoricalOverrideElementInfo.EnumerableValueFieldName;
               }
               return OverrideElement.TargetElementAttributeString;
            }
            else
            {
               return HistoricalOverrideElementInfo.SignalValueField;
            }
         }
      }

      /// <summary>
      /// Unlike SignalValueFieldName, it ignores IsEnumerableValue, so for an enumerable element it
      /// returns the attribute string, which InitializeFields treats as a string column.
      /// </summary>
      string EnumeratedValueFieldName
      {
         get
         {
            if (OverrideElement != null)
            {
               if (string.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
               {
                  return HistoricalOverrideElementInfo.SignalValueField;
               }
               return OverrideElement.TargetElementAttributeString;
            }
            else
            {
               return HistoricalOverrideElementInfo.SignalValueField;
            }
         }
      }
      #endregion
   }
}
