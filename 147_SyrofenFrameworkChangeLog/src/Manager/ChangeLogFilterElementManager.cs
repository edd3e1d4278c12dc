/*
 * Owns the ordered list of the eleven change log filters and exposes Label, Enabled and
 * WhereClause as bindable fields. LoadDefaultFilters passes one-item arrays holding a FilterType
 * to Add, and NewElement reads that same form to pick the element class. Filters find each other
 * through FilterAt(FilterType), which uses the enum value as a list position, so the load order
 * must follow the enum order. SetRequiresRefresh and ResetUniqueValuesState touch only
 * unique-values filters, which leaves the time-stamp filter out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.ChangeLog.Manager
{
   /// <summary>
  /// This class manages the current filter list.
  /// </summary>
  public class ChangeLogFilterElementManager : ObjectListManagerBase, IChangeLogFilterManager
  {
    #region Constructors (1) 

    /// <summary>
    /// DomainDataSet must be set before LoadDefaultFilters, because NewElement hands it to the
    /// ElementID filter.
    /// </summary>
    public ChangeLogFilterElementManager(IDomainDataSet domainDataSet)
    {
      DomainDataSet = domainDataSet;
      InitializeFields();
      LoadDefaultFilters();
    }

    #endregion Constructors 

    #region Properties (3) 

    private FieldCollection Fields { get; set; }

    private IDomainDataSet DomainDataSet { get; set; }

    public override FieldCollection SupportedFields()
    {
      return Fields;
    }

    #endregion Properties 

    #region Methods (7) 

    // Public Methods (5) 

    public event ItemsChangedEventHandler ItemsChanged;

    /// <summary>
    /// Sets the flag on every unique-values filter; when ignoreEnabled is true, enabled filters
    /// keep their current flag. For example, (true, true) marks only the disabled filters for
    /// refresh.
    /// </summary>
    public void SetRequiresRefresh(bool requiresRefresh, bool ignoreEnabled)
    {
      for (int i = 0; i < Count; i++)
      {
        IChangeLogUniqueValuesElement filter = Elements()[i] as IChangeLogUniqueValuesElement;

        if (filter == null)
          continue;

        if (ignoreEnabled && filter.Enabled == true)
        {
          continue;
        }
        filter.RequiresRefresh = requiresRefresh;
      }
    }

    /// <summary>
    /// Clears selections on disabled unique-values filters that have a table, while enabled filters
    /// keep theirs. Element and ElementID lose all rows, which makes NeedsUniqueValuesUpdate true
    /// so their lists are reloaded. The other filters keep their rows but are left with nothing
    /// checked.
    /// </summary>
    public void ResetUniqueValuesState()
    {
      for (int i = 0; i < Count; i++)
      {
        IChangeLogUniqueValuesElement filter = Elements()[i] as IChangeLogUniqueValuesElement;

        if (filter == null || filter.Enabled || filter.UniqueValues == null)
          continue;

        if (filter.FilterType == FilterType.Element ||
              filter.FilterType == FilterType.ElementID)
        {
          // BeginLoadData and EndLoadData sit in try/finally so the table's notifications, indexes
          // and constraints are restored even if the clear fails.
          filter.UniqueValues.BeginLoadData();
          try
          {
            filter.UniqueValues.Rows.Clear();
          }
          finally
          {
            filter.UniqueValues.EndLoadData();
          }
        }
        else if (filter.UniqueValues.Columns["IsChecked"] != null)
        {
          filter.UniqueValues.BeginLoadData();

          try
          {
            // Replacing the column clears every check at once, because the existing rows take the
            // new column's DefaultValue of false.
            filter.UniqueValues.Columns.Remove("IsChecked");
            filter.UniqueValues.Columns.Add(new DataColumn("IsChecked", typeof(bool))
            {
              DefaultValue = false
            });
          }
          finally
          {
            filter.UniqueValues.EndLoadData();
            // Commits the table so the rebuild leaves no pending row changes behind.
            filter.UniqueValues.AcceptChanges();
          }
        }
      }
    }

    /// <summary>
    /// Raises a reset with an empty item list, telling listeners that the whole list may have
    /// changed.
    /// </summary>
    public void NotifyItemsChanged()
    {
      OnItemsChanged(ItemChangeType.ItemsReset);
    }

    /// <summary>
    /// Returns null if the element at that position does not implement IChangeLogFilterElement.
    /// </summary>
    public IChangeLogFilterElement FilterAt(int position)
    {
      return Elements()[position] as IChangeLogFilterElement;
    }

    /// <summary>
    /// Looks the filter up by position (int)filter, so the result is correct only while the list
    /// order matches the enum.
    /// </summary>
    public IChangeLogFilterElement FilterAt(FilterType filter)
    {
      return FilterAt((int) filter);
    }

    // Protected Methods (4) 

    public override Type ElementType
    {
      // Elements are typed by the common filter base, so every entry can be cast to
      // ChangeLogFilterElementBase.
      get { return typeof (ChangeLogFilterElementBase); }
    }

    /// <summary>
    /// An unknown FilterType yields null instead of an element.
    /// </summary>
    protected override object NewElement(object[] aarrayArgs)
    {
      FilterType type = (FilterType) aarrayArgs[0];
      switch (type)
      {
        case FilterType.TimeStamp:
          return new ChangeLogTimeStampFilterElement(this);
        case FilterType.Action:
          return new ChangeLogActionFilterElement(this);
        case FilterType.User:
          return new ChangeLogUserFilterElement(this);
        case FilterType.Scenario:
          return new ChangeLogScenarioFilterElement(this);
        case FilterType.ElementType:
          return new ChangeLogElementTypeFilterElement(this);
        case FilterType.Element:
          return new ChangeLogElementFilterElement(this);
        case FilterType.ElementID:
          return new ChangeLogElementIDFilterElement(this, DomainDataSet);
        case FilterType.AlternativeType:
          return new ChangeLogAlternativeTypeFilterElement(this);
        case FilterType.Alternative:
          return new ChangeLogAlternativeFilterElement(this);
        case FilterType.Field:
          return new ChangeLogFieldFilterElement(this);
        case FilterType.Context:
          return new ChangeLogContextFilterElement(this);
        default:
          return null;
      }
    }

    protected override void SetDefaultValues(int aiPosition)
    {
    }

    // Private Methods (2) 

    private void InitializeFields()
    {
      // The null guard keeps repeated calls from adding the three fields twice.
      if (Fields == null)
      {
        Fields = new FieldCollection();

        IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("Label", typeof(string));
        IField field = new ObjectListAttributeModel(attributeDefinition, this, "Label");
        Fields.Add(field);

        attributeDefinition = new DisconnectedAttributeDefinition("Enabled", typeof(bool));
        field = new ObjectListAttributeModel(attributeDefinition, this, "Enabled");
        Fields.Add(field);

        attributeDefinition = new DisconnectedAttributeDefinition("WhereClause", typeof(string));
        field = new ObjectListAttributeModel(attributeDefinition, this, "WhereClause");
        Fields.Add(field);
      }
    }

    /// <summary>
    /// This order fixes the positions that FilterAt(FilterType) relies on; reordering these lines
    /// changes which filter each lookup returns.
    /// </summary>
    private void LoadDefaultFilters()
    {
      Add(new object[] {FilterType.TimeStamp});
      Add(new object[] { FilterType.ElementID });
      Add(new object[] { FilterType.ElementType });
      Add(new object[] { FilterType.Element});
      Add(new object[] { FilterType.Action });
      Add(new object[] { FilterType.Context });
      Add(new object[] { FilterType.Field });
      Add(new object[]{FilterType.Scenario});
      Add(new object[] { FilterType.AlternativeType });
      Add(new object[] { FilterType.Alternative });
      Add(new object[] { FilterType.User});
    }

    /// <summary>
    /// Does nothing when there are no subscribers.
    /// </summary>
    private void OnItemsChanged(ItemChangeType itemChangeType)
    {
      if (ItemsChanged != null)
      {
        ItemsChanged(this, new ItemsChangedEventArgs(itemChangeType, new ArrayList()));
      }
    }

    #endregion Methods 
  }
}
