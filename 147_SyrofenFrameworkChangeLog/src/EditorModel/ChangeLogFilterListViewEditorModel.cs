/*
 * Backs a checkbox list of change-log filters from an IChangeLogFilterManager, with a single
 * "Label" column. Each filter's checked state is stored in its "Enabled" field. Checking one
 * filter or all of them writes Enabled, flags the dependents of unique-values filters for refresh,
 * and raises an items-modified event listing the changed positions. An editor model for each
 * filter is created on demand, cached by list position, and disposed with this model. The field
 * definitions also carry a read-only "Filter" field bound to a where-clause element over the same
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
   public class ChangeLogFilterListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
   {
      /// <summary>
      /// Created on the first access of ColumnDefinitions.
      /// </summary>
      private IList m_columnDefinitions;

      public ChangeLogFilterListViewEditorModel(IObjectListManager amanager, NumericPresentationManager anpm,
                                                DataTable changeLogDataTable, IDomainDataSet domainDataSet)
         : base("ChangeLogFilterListViewEditorModel", amanager, anpm)
      {
         AllowNew = false;
         AllowEdit = false;
         AllowRemove = false;
         DomainDataSet = domainDataSet;
         ChangeLogDataTable = changeLogDataTable;
         // Keyed by list position. The capacity is the row count at construction.
         ChangeLogFilterEditorModels = new Dictionary<int, ChangeLogFilterEditorModelBase>(Count);
         InitializeColumnDefinitions();
      }

      private IDictionary<int, ChangeLogFilterEditorModelBase> ChangeLogFilterEditorModels { get; set; }
      private DataTable ChangeLogDataTable { get; set; }
      private IDomainDataSet DomainDataSet { get; set; }
       
      // Used for the 'where' clause at the top of defined filters.
      private ChangeLogWhereClauseElement WhereClauseElement { get; set; }     

      public override void Dispose()
      {
         // The cached filter editors are disposed before the dictionary is dropped and the base
         // disposes.
         if (ChangeLogFilterEditorModels != null)
         {
            foreach (var entry in ChangeLogFilterEditorModels)
            {
               entry.Value.Dispose();
            }
         }

         ChangeLogFilterEditorModels = null;

         base.Dispose();
      }

      public void Refresh()
      {
         // Reports a modification with an empty position list.
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
      }

      public bool GetCheckedAt(int aposition)
      {
         IPositioningFieldDefinition checkedFD = FieldDefinitionNamed("Enabled") as IPositioningFieldDefinition;
         // The cast assumes that the "Enabled" field yields a Boolean at every position.
         return (Boolean)checkedFD.GetValueAt(aposition);
      }

      public int GetIndexOfImageAt(int aposition)
      {
         return 0;
      }

      /// <summary>
      /// Writes Enabled, marks the dependents of a unique-values filter for refresh, moves Position
      /// to the changed row and reports only that row. It always returns true.
      /// </summary>
      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         IPositioningFieldDefinition checkedFD = FieldDefinitionNamed("Enabled") as IPositioningFieldDefinition;
         checkedFD.SetValueAt(aposition, aboolchecked);
         IChangeLogUniqueValuesElement logFilter = ((IChangeLogFilterManager)ElementManager).FilterAt(aposition) as IChangeLogUniqueValuesElement;
         if (logFilter != null && logFilter.HasDependentFilter)
         {
            logFilter.ResetDependentRequiresRefresh(true);
         }
         Position = aposition;
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
         return true;
      }

      /// <summary>
      /// Every position from 0 to Count - 1 is written and reported in a single event tagged
      /// CheckChanged, instead of one event per row.
      /// </summary>
      public void BatchSetCheckedState(bool isChecked)
      {
         IPositioningFieldDefinition checkedFD = FieldDefinitionNamed("Enabled") as IPositioningFieldDefinition;
         ArrayList changedPositions = new ArrayList(Count);
         for (int i = 0; i < Count; i++)
         {
            checkedFD.SetValueAt(i, isChecked);
            IChangeLogUniqueValuesElement logFilter = ((IChangeLogFilterManager)ElementManager).FilterAt(i) as IChangeLogUniqueValuesElement;
            if (logFilter != null && logFilter.HasDependentFilter)
            {
               logFilter.ResetDependentRequiresRefresh(true);
            }
            changedPositions.Add(i);
         }
         OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, changedPositions, ListViewItemAttributeChangeType.CheckChanged));
      }

      public string GetRowLabelAt(int aindex)
      {
         IPositioningFieldDefinition labelFD = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
         return (string)labelFD.GetValueAt(aindex);
      }

      public bool SetRowLabelAt(int aposition, string alabel)
      {
         return false;
      }

      public ChangeLogFilterEditorModelBase GetActiveFilterEditorModel()
      {
         // With no current position there is no editor.
         if (Position == NO_POSITION)
         {
            return null;
         }

         // Lazy initialization of the filter editors.
         if (!ChangeLogFilterEditorModels.ContainsKey(Position))
         {
            IChangeLogFilterElement element = ((IChangeLogFilterManager)ElementManager).FilterAt(Position);
            ChangeLogFilterEditorModels.Add(Position, element.NewChangeLogFilterEditorModel());
         }
         return ChangeLogFilterEditorModels[Position];
      }

      public bool SupportsCheckBoxes
      {
         get { return true; }
      }

      public bool SupportsRowLabelEditing
      {
         get { return false; }
      }

      public IList ColumnDefinitions
      {
         get
         {
            if (m_columnDefinitions == null)
            {
               m_columnDefinitions = new ArrayList();
            }
            return m_columnDefinitions;
         }
      }

      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      public bool SupportsColumnWidthResizing
      {
         get { return false; }
      }

      public bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      public bool SupportsRowReordering
      {
         get { return false; }
      }

      public bool SupportsSorting
      {
         get { return false; }
      }

      protected override void InitializeFieldDefinitions()
      {
         // Appends without clearing. WhereClauseElement is created once and reused on later calls.
         FieldCollection fields = ElementManager.SupportedFields();

         for (int i = 0; i < fields.Count; i++)
         {
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fields[i], fields[i].Name));
         }

         if (WhereClauseElement == null)
         {
            WhereClauseElement = new ChangeLogWhereClauseElement((ChangeLogFilterElementManager)ElementManager);
         }

         // The "Filter" field reads the where-clause element's "Filter" attribute as a string. It
         // is added last, so the last index marks it read-only.
         IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("Filter", typeof(string));
         IField attributeModelBasedField = new ObjectAttributeModel(attributeDefinition, WhereClauseElement, "Filter");
         FieldDefinitions.Add(new ChangeLogWhereClauseFieldDefinition(this, attributeModelBasedField, attributeModelBasedField.Name));
         ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      }

      private void InitializeColumnDefinitions()
      {
         // Only the Label column is shown, with width 15.
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
      }
   }
}
