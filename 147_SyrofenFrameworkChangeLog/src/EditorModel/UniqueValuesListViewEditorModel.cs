/*
 * Read-only, checkable list of unique values served by a UniqueValuesDataTableManager. The first
 * field definition supplies both the single column and the row labels. An IsChecked field stores
 * each row's check state. Check changes flag the element's dependents for refresh and raise
 * CheckChanged list events. Search text is turned into extra SQL that also keeps checked rows
 * visible. Commit writes pending edits, then unchecks IDs that dropped out of the current
 * ElementIds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Library;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  public class UniqueValuesListViewEditorModel : SelectableDisconnectedElementEditorModelBase, IListViewEditorModel
  {
    public event EventHandler SortFilterStarted;
    public event EventHandler SortFilterCompleted;

     private String nullstring;
     private String blankstring;

    #region Constructor

    public UniqueValuesListViewEditorModel(IDataTableManager amanager, IChangeLogUniqueValuesElement changeLogUniquesValueElement)
      : base("UniqueValuesListViewEditorModel", amanager, null)
    {
      AllowNew = false;
      AllowEdit = false;
      AllowRemove = false;

      ChangeLogUniqueValuesElement = changeLogUniquesValueElement;
      OriginalIDs = new HmIDCollection();
      // Rows 0 to Count-1 at construction are recorded as the original IDs, so a Count of 5
      // records 0 through 4. Commit later compares the current ElementIds against this set.
      for (int i = 0; i < Count; i++)
      {
        OriginalIDs.Add(i);
      }
    }

    #endregion

    public void ResetUniqueValues()
    {
      // With DomainElements marked for delete. We can't use the ElementMamanger.ReQuery since it does not commit the changes.
      ((UniqueValuesDataTableManager)ElementManager).ReQuery();

      // ItemsReset with an empty position list tells views to reload every row after the requery.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    /// <summary>
    /// SortFilterCompleted is raised in finally, so listeners see it even when the base sort or
    /// filter throws.
    /// </summary>
    public override void ApplySortFilter()
    {
      OnSortFilterStarted();

      try
      {
        base.ApplySortFilter();
      }
      finally
      {
        OnSortFilterCompleted();
      }
    }

    #region Methods

    public override void Dispose()
    {
      base.Dispose();
    }

    /// <summary>
    /// Unboxing to Boolean fails if the IsChecked value at that row is null or DBNull.
    /// </summary>
    public bool GetCheckedAt(int aposition)
    {
      var lpdf = FieldDefinitionNamed("IsChecked") as IPositioningFieldDefinition;

      return (Boolean)lpdf.GetValueAt(aposition);
    }

    public int GetIndexOfImageAt(int aposition)
    {
        return 0;
    }

    /// <summary>
    /// Sets the check at one row and marks the element's dependents for refresh. It then raises
    /// CheckChanged for that position alone. It always returns true.
    /// </summary>
    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      var lpdf = FieldDefinitionNamed("IsChecked") as IPositioningFieldDefinition;

      lpdf.SetValueAt(aposition, aboolchecked);
      ChangeLogUniqueValuesElement.ResetDependentRequiresRefresh(true);
      OnItemsChanged(
          new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { aposition }),
              ListViewItemAttributeChangeType.CheckChanged));

      return true;
    }

    public bool SetRowLabelAt(int aposition, String alabel)
    {
      return false;
    }

    /// <summary>
    /// A null or DBNull value gets the localized null text. An empty string gets the localized
    /// blank text. Any other value uses ToString.
    /// </summary>
    public override String GetRowLabelAt(Int32 aindex)
    {
      IPositioningFieldDefinition lpdf = FieldDefinitions[0] as IPositioningFieldDefinition;
      Object o = lpdf.GetValueAt(aindex);

      if(o == null || o == DBNull.Value)
      {
          return NULLSTRING;
      }

      return string.IsNullOrEmpty(o.ToString()) ? BLANKSTRING : o.ToString();
    }

    /// <summary>
    /// The first Commit pushes pending check edits into the manager. When the element is enabled,
    /// every original ID missing from the current ElementIds is unchecked. For example, originals 0
    /// to 4 with ElementIds {1, 3} set 0, 2 and 4 to false. The second Commit saves those changes.
    /// The return value is always 0.
    /// </summary>
    public override int Commit()
    {
        this.ElementManager.Commit();
        IEditField lfld = ((UniqueValuesDataTableManager)ElementManager).Field("IsChecked") as IEditField;

        if(ChangeLogUniqueValuesElement.Enabled)
        {
            // A dictionary keyed by ID gives constant-time lookups in the loop over OriginalIDs
            // below.
            IDictionary<int, int> ids = DictionaryLibrary.NewDictionary<int,int>(ElementIds.Count);
            for(int i =0; i < ElementIds.Count; i++)
            {
                ids.Add(ElementIds[i], ElementIds[i]);
            }

            for(int y = 0; y < OriginalIDs.Count; y++)
            {
                if(!ids.ContainsKey(OriginalIDs[y]))
                {
                    lfld.SetValue(OriginalIDs[y],false);
                }
            }
        }

        this.ElementManager.Commit();
        
        return 0;
    }

    /// <summary>
    /// Sets every row from 0 to Count-1 to the same state. It collects all positions into one
    /// CheckChanged event instead of raising one per row.
    /// </summary>
    public void BatchSetCheck(Boolean isChecked)
    {
        var lpdf = FieldDefinitionNamed("IsChecked") as IPositioningFieldDefinition;
        var ids = new ArrayList();
        
        for(int i = 0; i < Count; i++)
        {
            lpdf.SetValueAt(i, isChecked);
            ids.Add(i);
        }
        ChangeLogUniqueValuesElement.ResetDependentRequiresRefresh(true);
        OnItemsChanged(
            new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, ids,
                ListViewItemAttributeChangeType.CheckChanged));       
    }

    #endregion

    #region Properties

    /// <summary>
    /// When non-empty, NewFilterContextCollection uses this text to build the LIKE filter.
    /// </summary>
    public String SearchText { get; set; }

    public bool SupportsCheckBoxes
    {
      get { return true; }
    }

    public bool SupportsRowLabelEditing
    {
      get { return false; }
    }

    public override bool SupportsColumnLabelEditing
    {
      get { return false; }
    }

    public override bool SupportsColumnReordering
    {
      get { return false; }
    }

    public override bool SupportsColumnWidthResizing
    {
      get { return false; }
    }

    public override bool SupportsRowHeightResizing
    {
      get { return false; }
    }

    public override bool SupportsRowReordering
    {
      get { return false; }
    }

    public override bool SupportsSorting
    {
      get { return false; }
    }

    HmIDCollection OriginalIDs { get; set; }

    IChangeLogUniqueValuesElement ChangeLogUniqueValuesElement {get; set;}

    /// <summary>
    /// The localized text is fetched on first use and kept for later calls. BLANKSTRING below works
    /// the same way.
    /// </summary>
    private String NULLSTRING
    {
        get
        {
            if (nullstring == null)
            {
                nullstring = TextManager.Current["_null_"];
            }
            return nullstring;
        }
    }

    private String BLANKSTRING
    {
        get
        {
            if (blankstring == null)
            {
                blankstring = TextManager.Current["_blank_"];
            }
            return blankstring;
        }
    }

    #endregion

    #region Protected Methods

    protected bool ReadOnlySupported
    {
      get { return false; }
    }

    /// <summary>
    /// Pending edits are committed before filtering so the query sees the current check states.
    /// Without explicit IdsToFilter, filtering is limited to SelectedIds.
    /// </summary>
    protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
    {
        this.ElementManager.Commit();
        if (filterContexts.IdsToFilter == null)
        {
            filterContexts.IdsToFilter = SelectedIds;
        }

        return base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
    }

    protected override FilterContextCollection NewFilterContextCollection()
    {
      FilterContextCollection contexts = base.NewFilterContextCollection();
      
      // Search only applies with exactly one filter context. That context is swapped for SQL
      // matching the text or IsChecked, with the text escaped so it stays inside the LIKE literal
      // and its wildcard and bracket characters match themselves.
      if (!String.IsNullOrEmpty(SearchText) && contexts.Count == 1)
      {
        IFilterContext lfc = contexts[0];
        // Both field names used in the SQL below are registered in the map before the SQL is set.
        contexts.AdditionalFilterStringToFieldsMap.Add(lfc.Field.Name, lfc.Field);
        contexts.AdditionalFilterStringToFieldsMap.Add("IsChecked", ((UniqueValuesDataTableManager)ElementManager).Field("IsChecked"));
        // With SearchText ab on a field named Value, the result is Value LIKE '%ab%' OR IsChecked
        // = true.
        contexts.AdditionalFilterSQL = lfc.Field.Name + " LIKE '%" + SearchText.MakeStringSQLValid() + "%'";
        contexts.AdditionalFilterSQL += " OR IsChecked = true";
        // The original context is removed, so only the additional SQL filters the rows.
        contexts.Clear();
      }

      return contexts;
    }

    protected override void InitializeFieldDefinitions()
    {
        // One definition is created per supported manager field, in manager order. The first
        // becomes the column and the row-label source.
        FieldCollection flds = ElementManager.SupportedFields();

        for(int i = 0; i < flds.Count; i++)
        {
            IField lfld = flds[i];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));
        }
    }
    protected override void InitializeColumnDefinitions()
    {
        // A single column, width 20, shows the first field.
        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitions[0] as IFieldDefinition, 20));
    }

    /// <summary>
    /// Rows are not backed by element objects, so no element is returned for any index.
    /// </summary>
    protected override object ElementAt(int aiIndex)
    {
      return null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Raised only when at least one handler is attached.
    /// </summary>
    private void OnSortFilterStarted()
    {
      if (SortFilterStarted != null)
      {
        SortFilterStarted(this, EventArgs.Empty);
      }
    }

    private void OnSortFilterCompleted()
    {
      if (SortFilterCompleted != null)
      {
        SortFilterCompleted(this, EventArgs.Empty);
      }
    }

    #endregion
  }
}
