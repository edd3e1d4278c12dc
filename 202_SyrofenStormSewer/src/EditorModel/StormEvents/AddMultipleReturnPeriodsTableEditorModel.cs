/*
 * Backs an editable one-column table of return periods, built the same way as the durations table.
 * The list manager's first supported field is the only field definition and the only column, and
 * rows can be added, edited and removed but not reordered or sorted. The field is wrapped in a
 * plain FieldDefinition, so no unit formatter is attached to its values.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   public class AddMultipleReturnPeriodsTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel, IEditableObject
   {
      #region Fields

      /// <summary>
      /// Created lazily by ColumnDefinitions and kept for the life of the model.
      /// </summary>
      IList m_listColumnDefinitions;

      #endregion

      #region Constructors

      public AddMultipleReturnPeriodsTableEditorModel(IObjectListManager manager, NumericPresentationManager npm)
          : base("AddMultipleReturnPeriodsTableEditorModel", manager, npm)
      {
         // FieldDefinitions must hold an entry at index 0 before this runs, because the single
         // column is built from it.
         InitializeColumnDefinitions();
      }

      #endregion

      #region ITableEditorModel Members

      public string GetRowLabelAt(int aindex)
      {
         return string.Empty;
      }

      public ReturnPeriodElementManager ReturnPeriods
      {
         // The cast throws InvalidCastException if the manager passed in is of another type.
         get { return (ReturnPeriodElementManager)ElementManager; }
      }

      public bool SupportsRowReordering
      {
         get { return false; }
      }

      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      public bool SupportsSorting
      {
         get { return false; }
      }

      public IList ColumnDefinitions
      {
         get
         {
            if (m_listColumnDefinitions == null)
            {
               m_listColumnDefinitions = new ArrayList();
            }
            return m_listColumnDefinitions;
         }
      }

      public bool SupportsColumnWidthResizing
      {
         get { return true; }
      }

      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      public bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      #endregion

      #region Overrides of DisconnectedObjectEditorModelBase

      public override bool AllowNew
      {
         get { return true; }
         // Set is a no-op, so new rows are always allowed whatever a caller assigns.
         set { }
      }

      public override bool AllowEdit
      {
         get { return true; }
         set { }
      }

      public override bool AllowRemove
      {
         get { return true; }
         set { }
      }

      protected override void InitializeFieldDefinitions()
      {
         // Index 0 of SupportedFields() must exist. Unlike the durations table, no presentation
         // formatter is looked up here.
         FieldDefinitions.Add(new FieldDefinition(this, ElementManager.SupportedFields()[0], ElementManager.SupportedFields()[0].Name));
      }

      #endregion

      #region Methods

      void InitializeColumnDefinitions()
      {
         ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 25));
      }

      #endregion
   }
}
