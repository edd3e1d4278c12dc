/*
 * Backs an editable one-column table of durations. The list manager's first supported field
 * becomes the only field definition, shown as elapsed time through the numeric presentation
 * manager, and that definition becomes the only column. Rows can be added, edited and removed. Row
 * and column reordering, sorting, column label editing and row height resizing are switched off,
 * and every row label is an empty string.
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
   public class AddMultipleDurationsTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel, IEditableObject
   {
      #region Fields

      /// <summary>
      /// Created on the first read of ColumnDefinitions and never replaced, so every caller shares
      /// one list.
      /// </summary>
      IList m_listColumnDefinitions;

      #endregion

      #region Constructors

      public AddMultipleDurationsTableEditorModel(IObjectListManager manager, NumericPresentationManager npm)
          : base("AddMultipleDurationsTableEditorModel", manager, npm)
      {
         // Reads FieldDefinitions[0], so at least one field definition must exist by the time the
         // constructor body runs; if the list is empty, the index throws.
         InitializeColumnDefinitions();
      }

      #endregion

      #region ITableEditorModel Members

      public string GetRowLabelAt(int aindex)
      {
         return string.Empty;
      }

      public DurationElementManager Durations
      {
         // Throws InvalidCastException when the manager given to the constructor is not a
         // DurationElementManager.
         get { return (DurationElementManager)ElementManager; }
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
         // Assignments are ignored; the getter always returns true. AllowEdit and AllowRemove work
         // the same way.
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
         // Takes index 0 of SupportedFields() twice, so the manager must expose at least one
         // field. That field's name also serves as the definition name.
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, ElementManager.SupportedFields()[0], ElementManager.SupportedFields()[0].Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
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
