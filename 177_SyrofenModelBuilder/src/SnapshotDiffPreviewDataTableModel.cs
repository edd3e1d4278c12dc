#region Using

using System.Collections;
using System.Collections.Generic;
using System.Text;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support.Actions;
using System.Data;
using Syrofen.ModelBuilder.Support;
#endregion

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Data Table model class used to display the differences in normalized geometry between
  /// two snapshots
  /// </summary>
  public class SnapshotDiffPreviewDataTableModel : SelectableDisconnectedElementEditorModelBase, IDomainElementEditorModel, IGlobalEditTableEditorModel, ITableEditorModel
  {
    #region Public Methods

    /// <summary>
    /// Construct this object setting the manager to the one specified.
    /// </summary>
    /// <param name="amanager"></param>
    /// <param name="project"></param>
    /// <param name="anpm"></param>
    /// <param name="snapShotDiffFilterOptions"></param>
    public SnapshotDiffPreviewDataTableModel(IDataTableManager amanager, IDomainProject project, NumericPresentationManager anpm, SnapshotDiffFilterOptionsElement snapShotDiffFilterOptions)
      : base("SnapshotDiffPreviewDataTableModel", amanager, anpm)
    {
      Project = project;
      SnapshotDiffFilterOptions = snapShotDiffFilterOptions;
      // Row IDs are taken as positions 0..Count-1, so the manager must already hold its rows when
      // this model is built.
      InitializeOriginalIndices();
    }

    /// <summary>
    /// Saves any changes to the data model.
    /// </summary>
    /// <returns></returns>
    public override int Commit()
    {
      ElementManager.Commit();
      return 0;
    }

    /// <summary>
    /// Cancels the edit and reverts all of the data back to the previous state.
    /// </summary>
    public override void CancelEdit()
    {
      ((SnapshotDiffPreviewDataTableManager)ElementManager).CancelEdit();

      base.CancelEdit();
    }

    /// <summary>
    /// Sorts and filters the data set.
    /// </summary>
    public override void ApplySortFilter()
    {
      using (new CursorWaitCursor(WaitCursorStyle.ApplicationWaitCursor, null))
      {
        // When calculating what changes to apply, be sure to do a one time filter
        if (SnapshotDiffFilterOptions.EnableFilter)
        {
          // An empty filter context is added so the base filter runs and picks up the filter
          // options through NewFilterContextCollection.
          if (FilterContext == null || FilterContext.Length == 0)
          {
            FilterContext = new TableEditorFilterContext[1] { new TableEditorFilterContext() };
          }
        }

        base.ApplySortFilter();
      }
    }

    #endregion

    #region AbstractElementEditorModel Implementation

    /// <summary>
    /// Gets the label value at the specified index.
    /// </summary>
    /// <returns></returns>
    public override string GetRowLabelAt(int aindex)
    {
      return this.ElementIdAt(aindex).ToString();
    }

    /// <summary>
    /// Creates a new global edit editor model for updating the underlying properties for a range
    /// of selected values.
    /// </summary>
    /// <param name="fieldDefinition">The field object to describe with the returned object.</param>
    /// <returns>A new GlobalEditEditorModel</returns>
    public GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
    {
      IDomainFieldDefinition field = (IDomainFieldDefinition)fieldDefinition;

      GlobalEditEditorModel model = new GlobalEditEditorModel(NumericPresentationManager, field, this, new UndoManager(10), new DomainElementEventChannel(), Project);

      return model;
    }
    #endregion

    #region IGlobalEditTableEditorModel Implementation
    /// <summary>
    /// Sets the objects that are selected to have the specified value
    /// </summary>
    /// <param name="field">The field whose value to set</param>
    /// <param name="operation">The operation to perform on the value being changed</param>
    /// <param name="newValue">The value to use when setting the new value</param>
    public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
    {
      // Not supported
   }

    /// <summary>
    /// Sets the objects that are selected to have the specified value
    /// </summary>
    /// <param name="field">The field whose value to set</param>
    /// <param name="operation">The operation to perform on the value being changed</param>
    /// <param name="newValue">The value to use when setting the new value</param>
    public void SetValues(AttributeModelBase field, SetValuesOperation operation, object newValue)
    {
      IPositioningFieldDefinition stateFd = FieldDefinitionNamed("<STATE>") as IPositioningFieldDefinition;

      // With no selection every row is updated; otherwise only the selected rows. Unmodified rows
      // are always skipped, matching the read-only include cell.
      if (this.SelectedIds == null)
      {
        for (int i = 0; i < Count; ++i)
        {
          string state = (string)stateFd.GetValueAt(i);
          if (state != "UNMODIFIED")
          {
            ((DataTableAttributeModel)field).SetValue(ElementIdAt(i), newValue);
          }
        }
      }
      else
      {
        HashSet<int> selected = new HashSet<int>();
        for (int i = 0; i < this.SelectedIds.Count; ++i)
        {
          selected.Add(this.SelectedIds[i]);
        }
        for (int i = 0; i < Count; ++i)
        {
          if (!selected.Contains(ElementIdAt(i)))
          {
            continue;
          }
          string state = (string)stateFd.GetValueAt(i);
          if (state != "UNMODIFIED")
          {
            ((DataTableAttributeModel)field).SetValue(ElementIdAt(i), newValue);
          }
        }
      }
      // An empty change list is sent, so listeners refresh all values instead of specific rows.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
    }

    #endregion

    #region Public Methods
    public bool HasChanged()
    {
      return ((SnapshotDiffPreviewDataTableManager)ElementManager).IsDirty;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Returns whether the specified field can be selected.
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public override bool IsSelectable(IFieldDefinition fd)
    {
      if (fd.Name == "<STATE>")
      {
        return false;
      }

      return base.IsSelectable(fd);
    }

    public override bool SupportsSorting
    {
      get
      {
        return true;
      }
    }

    public int ElementId
    {
      get
      {
        return this.ElementIdAt(this.Position);
      }
    }

    public int ElementTypeID
    {
      get
      {
        return 0;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Creates and returns a new FilterContext with the string necessary for rows that have changed
    /// or are marked ADDED or DELETED or if no options are enabled to just show rows that are marked as disabled.
    /// </summary>
    /// <returns>The FilterContextCollection to use when filtering rows in this table</returns>
    protected override FilterContextCollection NewFilterContextCollection()
    {
      if (!SnapshotDiffFilterOptions.EnableFilter)
      {
        return new FilterContextCollection();
      }

      SnapshotDiffPreviewDataTableManager manager = (SnapshotDiffPreviewDataTableManager)ElementManager;
      if (manager.SupportedFields().Count == 0)
      {
        return new FilterContextCollection();
      }
      
      FilterContextCollection context = base.NewFilterContextCollection();

      StringBuilder sbFilter = new StringBuilder();
      IField field = manager.Field("<STATE>");
      IField fieldChanges = manager.Field("<CHANGES>");

      if (SnapshotDiffFilterOptions.ShowValueChanges)
      {
        // The changes column is read as flags: the first character marks geometry and any later
        // '1' marks a value change. For example, "0010" passes this test and "1000" passes only
        // the geometry test.
        sbFilter.Append("(LEN([" + fieldChanges.Name + "]) > 0 AND SUBSTRING([" + 
          fieldChanges.Name + "], 2, LEN([" + fieldChanges.Name + "]) - 1) LIKE '%1%')");
        context.AdditionalFilterStringToFieldsMap[fieldChanges.Name] = fieldChanges;
      }

      if (SnapshotDiffFilterOptions.ShowGeometryChanges)
      {
        if (sbFilter.Length > 0)
        {
          sbFilter.Append(" OR ");
        }
        sbFilter.Append("([" + fieldChanges.Name + "] LIKE '1%')");
        context.AdditionalFilterStringToFieldsMap[fieldChanges.Name] = fieldChanges;
      }

      if (SnapshotDiffFilterOptions.ShowAdds)
      {
        if (sbFilter.Length > 0)
        {
          sbFilter.Append(" OR ");
        }
        sbFilter.Append("([" + field.Name + "] = 'ADDED')");
        context.AdditionalFilterStringToFieldsMap[field.Name] = field;
      }

      if (SnapshotDiffFilterOptions.ShowDeletes)
      {
        if (sbFilter.Length > 0)
        {
          sbFilter.Append(" OR ");
        }
        sbFilter.Append("([" + field.Name + "] = 'DELETED')");
        context.AdditionalFilterStringToFieldsMap[field.Name] = field;
      }

      // With every option off, the filter matches only rows whose changes value is '-'.
      if (sbFilter.Length == 0)
      {
        sbFilter.Append("[" + fieldChanges.Name + "] = '-'");
        context.AdditionalFilterStringToFieldsMap[fieldChanges.Name] = fieldChanges;
      }

      context.AdditionalFilterSQL = sbFilter.ToString();

      return context;
    }
    
    /// <summary>
    /// Performs the sorting and filtering of the table with the supplied field and filter
    /// information.
    /// </summary>
    /// <param name="sortContexts">A set of SortContexts to sort by</param>
    /// <param name="filterContexts">A set of FilterContexts to filter by</param>
    /// <returns></returns>
    protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
    {
      // Filtering is limited to the selected rows when there are any, else to a copy of all rows,
      // so the base never changes OriginalIDs.
      if (filterContexts.IdsToFilter == null)
      {
        filterContexts.IdsToFilter = this.SelectedIds;
        if (filterContexts.IdsToFilter == null)
        {
          filterContexts.IdsToFilter = (HmIDCollection)OriginalIDs.Clone();
        }
      }

      return base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
    }

    /// <summary>
    /// Initializes the field definitions based on the export field that are determined to be 
    /// various validation states.  
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      SnapshotDiffPreviewDataTableManager manager = (SnapshotDiffPreviewDataTableManager)ElementManager;
      FieldCollection coll = manager.SupportedFields();
      if (coll.Count == 0)
      {
        return;
      }
      
      IField field = null;

      //
      // INCLUDE-EXCLUDE
      //
      field = manager.Field("<ACCEPT>");
      // The include column is editable per row; GetIncludeExcludeReadOnly locks it for unmodified
      // rows.
      FieldDefinitions.Add(new SnapshotFieldDefinition(this, field, field.Name, false));      
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetIncludeExcludeReadOnly);
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(true);

      //
      // STATE
      //
      field = manager.Field("<STATE>");
      FieldDefinitions.Add(new SnapshotFieldDefinition(this, field, field.Name, "UNMODIFIED"));

      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = string.Empty;
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      
      // Every other supported field is added read-only after the include and state fields; the
      // loop skips those two.
      for (int i = 0; i < coll.Count; ++i)
      {
        field = coll[i];
        if (field.Name == "<ACCEPT>" ||
            field.Name == "<STATE>" ||
            field.Name == "<ACCEPT>")
        {
          continue;
        }

        FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      }
    }

    /// <summary>
    /// Initializes the column definitions in the underlying model for the display
    /// of the columns in the table.  The size is measured in columns.  
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      if (FieldDefinitions.Count == 0)
      {
        return;
      }

      // The include and state columns come first, which is why the loop below starts at index 2.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("<ACCEPT>"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("<STATE>"), 3));

      IFieldDefinition fdef;
      for (int i = 2; i < FieldDefinitions.Count; ++i)
      {
        fdef = (IFieldDefinition)FieldDefinitions[i];

        // The user doesn't need to see the column recording what changed
        if (fdef.Name == "<CHANGES>")
        {
          continue;
        }

        ColumnDefinitions.Add(new ColumnDefinition(fdef, 15));
      }
    }

    /// <summary>
    /// Rows of this model are not backed by element objects, so no element is returned.
    /// </summary>
    /// <param name="aiIndex">The index of the row.</param>
    /// <returns>Always null.</returns>
    protected override object ElementAt(int aiIndex)
    {
      return null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Initializes the OriginalIndices to be a collection of sequentially numbered indices.  
    /// The indices correspond to the row objects in the manager in most cases.
    /// </summary>
    private void InitializeOriginalIndices()
    {
      OriginalIDs = new HmIDCollection();
      for (int i = 0; i < this.Count; ++i)
      {
        OriginalIDs.Add(i);
      }
    }
    #endregion

    #region Private Properties

    /// <summary>
    /// The indices corresponding to the indices in this table.  
    /// In most cases this is a sequence of ints from 0 to Count
    /// </summary>
    private HmIDCollection OriginalIDs { get; set; }

    /// <summary>
    /// The project associated with this table
    /// </summary>
    private IDomainProject Project { get; set; }

    /// <summary>
    /// The SnapshotDiffFilterOptionsElement passed to the manager specifying the Filter Options
    /// to use when filtering.
    /// </summary>
    private SnapshotDiffFilterOptionsElement SnapshotDiffFilterOptions { get; set; }

    private bool GetIncludeExcludeReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      SnapshotFieldDefinition sfd = FieldDefinitionNamed("<STATE>") as SnapshotFieldDefinition;

      // The argument is read as a row position, so IDs and positions must match, as
      // InitializeOriginalIndices sets up.
      string state = (string)sfd.GetValueAtPosition(aintIdOrPosition);
      return state == "UNMODIFIED";
    }

    #endregion
  }
}
