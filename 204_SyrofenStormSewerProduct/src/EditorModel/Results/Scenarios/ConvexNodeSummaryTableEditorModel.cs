using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Calculations.Zendadex.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  /// <summary>
  /// This is the design model for the Zendadex Node Summary results table.
  /// </summary>
  /// <remarks>
  /// This model is a slightly modified version of PressureNodeEditorModel, this was done for speed in
  /// an effort to avoid onerous modification to the pressure editor model to accomodate the zendadex requirements.
  /// </remarks>
  public class ConvexNodeSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel, ICommitModel
  {
    #region constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="manager">The modeling element manager from which we get field information from.</param>
    /// <param name="npm">The numeric presentation mangaer for unit conversions, etc.</param>
    /// <param name="channel">This is the channel responsible for sending messages back the UI.</param>
    /// <param name="project">The IDomainProject, needed for field and filter definition commands.</param>
    public ConvexNodeSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, IDomainProject project)
      : base("ZendadexNodeSummaryTableEditorModel", 20, manager, npm, channel, new UndoManager(10), project)
    {
      InitializeColumnDefinitions();
      FilterContext = new TableEditorFilterContext[0];
    }

    #endregion

    #region ITableEditorModel members

    public string GetRowLabelAt(int aindex)
    {
      // Row label is the element id in invariant culture, so it never picks up locale digit
      // grouping.
      return ElementIdAt(aindex).ToString(CultureInfo.InvariantCulture);
    }

    #endregion

    #region INotifyingProjectEditorModel

    public void HandleProjectOpened(Syrofen.Framework.Application.ProjectEventArgs apea)
    {
      // The reset after rebuilding forces the grid to rebind to new field and column definitions.
      UpdateEditorModel(apea.Project);
      // RockyEditorModel has perpetual issue rebinding so throw event
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    public void HandleProjectChanged(Syrofen.Framework.Application.ProjectEventArgs apea)
    {
      if (apea.Project != null)
      {
        // Skips a rebuild when the project is already the active one or is not open.
        if (apea.Project.IsOpen && ActiveProject() != apea.Project)
        {
          UpdateEditorModel(apea.Project);
        }
      }
    }

    public void HandleProjectClosing(Syrofen.Framework.Application.ProjectEventArgs apea)
    {
      // Clears the manager, ids and definitions so nothing from the closing project stays bound.
      m_manager = null;
      ElementIds = new HmIDCollection();
      FieldDefinitions.Clear();

      // RockyEditorModel has perpetual issue rebinding so throw event
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    public void HandleScenarioChanged(Syrofen.Framework.Support.ScenarioChangedEventArgs e)
    {
      // Only a change of active scenario or cleared results reset the rows; other change types are
      // ignored.
      switch (e.ScenarioChangeType)
      {
        case ScenarioChangeType.SetCurrent:
        case ScenarioChangeType.ClearResults:
          // RockyEditorModel has perpetual issue rebinding so throw event
          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
          break;
      }
    }

    #endregion

    /// <summary>
    /// Resets filter and sort state before reloading ids, so a new subnetwork filter never stacks
    /// on a previous one; the upstream sort runs last so sorting does not undo it.
    /// </summary>
    public void Filter(int id)
    {
      m_intFilterID = id;
      FilterContext = new TableEditorFilterContext[0];
      SortContext = new TableEditorSortContext[0];
      SelectedIds = null;
      InitializeElementIds();
      ApplySortFilter();
      SortIDsUpstreamToDownstream();
    }

    #region base class overrides

    /// <summary>
    /// This is the managing class and will not allow adding.
    /// </summary>
    public override bool AllowNew
    {
      get { return false; }
    }

    /// <summary>
    /// Because this is a readonly table, edit and remove must be false.
    /// </summary>
    public override bool AllowEdit
    {
      get { return false; }
    }

    /// <summary>
    /// Because this is a readonly table, edit and remove must be false.
    /// </summary>
    public override bool AllowRemove
    {
      get { return false; }
    }

    /// <summary>
    /// No, rows are not reorderable.
    /// </summary>
    public bool SupportsRowReordering
    {
      get { return false; }
    }

    /// <summary>
    /// No, columns are not reorderable.
    /// </summary>
    public bool SupportsColumnReordering
    {
      get { return false; }
    }

    /// <summary>
    /// Yes, supports sorting.
    /// </summary>
    public bool SupportsSorting
    {
      get { return true; }
    }

    /// <summary>
    /// These are the top level column definitions that the UI should create a model for.
    /// As compared to FieldDefinitions, a collection containing FieldDefinition objects
    /// which define all fields available on the table.
    /// </summary>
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

    /// <summary>
    /// Allow the resizing of columns.
    /// </summary>
    public bool SupportsColumnWidthResizing
    {
      get { return true; }
    }

    /// <summary>
    /// Allow editing of the column title name.
    /// </summary>
    public bool SupportsColumnLabelEditing
    {
      get { return false; }
    }

    /// <summary>
    /// Whether of not editors can be changed by model.
    /// </summary>
    public bool SupportsRowHeightResizing
    {
      get { return false; }
    }

    #endregion

    protected override void InitializeFieldDefinitions()
    {
      IField field = null;
      IResultField resultField = null;

      field = Manager.ModelingElementField("Label");
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      //Element Results

      resultField = this.ResultField("StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", "GVFPressureEngine");
      // NaN is the default shown when a result value is absent.
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                                                                            NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName],
                                                                            double.NaN,
                                                                            this,
                                                                            Manager.DomainDataSet.ScenarioManager));

      resultField = this.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics", "GVFPressureEngine");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                                                                            NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName],
                                                                            double.NaN,
                                                                            this,
                                                                            Manager.DomainDataSet.ScenarioManager));

      resultField = this.ResultField("GravityNodeStatisticResults_MaximumDepthOut", "GravityNodeStatisticResults", "GVFPressureEngine");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                                                                            NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName],
                                                                            double.NaN,
                                                                            this,
                                                                            Manager.DomainDataSet.ScenarioManager));

      resultField = this.ResultField("PressureNodeStatisticResults_MaximumPressure", "PressureNodeStatisticResults", "GVFPressureEngine");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                                                                            NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName],
                                                                            double.NaN,
                                                                            this,
                                                                            Manager.DomainDataSet.ScenarioManager));

    } // end of InitializeFieldDefinitions


    /// <summary>
    /// Method that instatntiates a collection of <see cref="FilterContext"/>.
    /// </summary>
    protected override FilterContextCollection NewFilterContextCollection()
    {
      FilterContextCollection filters = base.NewFilterContextCollection();
      // Counted before the subnetwork and topology filters are added, so it reflects only filters
      // from the base class.
      bool hasFilters = filters.Count > 0;

      // Add filter by subnetwork id.
      object fieldValue = FilterID;
      // Rows are limited to results whose subnetwork id equals FilterID.
      IFilterContext subnetworkFilter = new FilterContext(ResultField("ElementResults_SubnetworkID", "ElementResults", "GVFPressureEngine"), ComparisonOperator.EqualTo, fieldValue);
      filters.Add(subnetworkFilter);

      // Add an added safety of only visible elements.
      filters.Add(((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology"), ComparisonOperator.EqualTo, true);

      // Filters don't work if the point context cache.  So we need to pass the cached data (id's to filter) through the IProperties of the filter.
      if (hasFilters || (SortContext != null &&  SortContext.Length > 0))
      {
        // Element ids are passed to the filter only when base filters exist or a sort is active;
        // otherwise the filter runs without this id list.
        filters.IdsToFilter =  ElementIds;
      }

      return filters;
    }

    protected override void InitializeElementIds()
    {
      base.InitializeElementIds();

    }

    public override System.Collections.IDictionary FieldIDToFieldMap
    {
      get
      {
        // Built once per project and cached; later changes to the base map do not rebuild it.
        if (m_fieldMap == null)
        {
          m_fieldMap = base.FieldIDToFieldMap;
          IField labelField = null;
          IResultField resultField = null;

          // an exception is made for the Label because we don't display the field name
          // in the table header.
          labelField = Manager.ModelingElementField("Label");
          // Entries are added only when missing, so names already in the base map keep their base
          // field.
          if (!m_fieldMap.Contains(labelField.Name))
          {
            m_fieldMap.Add(labelField.Name, labelField);
          }

          resultField = this.ResultField("StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", "GVFPressureEngine");
          if (!m_fieldMap.Contains(resultField.Name))
          {
            m_fieldMap.Add(resultField.Name, resultField);
          }

          resultField = this.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics", "GVFPressureEngine");
          if (!m_fieldMap.Contains(resultField.Name))
          {
            m_fieldMap.Add(resultField.Name, resultField);
          }

          resultField = this.ResultField("GravityNodeStatisticResults_MaximumDepthOut", "GravityNodeStatisticResults", "GVFPressureEngine");
          if (!m_fieldMap.Contains(resultField.Name))
          {
            m_fieldMap.Add(resultField.Name, resultField);
          }

          resultField = this.ResultField("PressureNodeStatisticResults_MaximumPressure", "PressureNodeStatisticResults", "GVFPressureEngine");
          if (!m_fieldMap.Contains(resultField.Name))
          {
            m_fieldMap.Add(resultField.Name, resultField);
          }
        }

        return m_fieldMap;
      }
    }

    /// <summary>
    /// Only runs when FilterID is -1 and the active scenario has results from GVFPressureEngine;
    /// otherwise the ids keep the order ApplySortFilter left.
    /// </summary>
    private void SortIDsUpstreamToDownstream()
    {
      if (FilterID == -1)
      {
        ZendadexNumericEngine engine = (ZendadexNumericEngine)Manager.DomainDataSet.NumericalEngine("GVFPressureEngine");
        if (engine.ResultDataConnection.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
        {
          HmiZendadexSubNetworks subNetworks = engine.SubNetworks;
          if (subNetworks != null)
          {
            // Selected ids, when set, take priority over the full element list as the set to
            // reorder.
            HmIDCollection ids = ElementIds;
            if (SelectedIds != null)
            {
              ids = SelectedIds;
            }

            // Ids that are zero or negative are skipped, as are nodes not in the current set, so
            // the result can be shorter than the input.
            HmIDCollection newListIds = new HmIDCollection(ids.Count);

            IHmIDToObjectDictionary idDictionary = new HmIDToObjectHashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
              if (ids[i] > 0)
              {
                idDictionary.Add(ids[i], true);
              }
            }

            // Only gravity subnetworks contribute; a node that appears in no such subnetwork
            // is dropped from the table entirely.
            for (int i = 0; i < subNetworks.NumberOfSubNetworks; i++)
            {
              HmiZendadexSubNetwork subnetwork = subNetworks.GetSubNetwork(i);
              if (subnetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
              {
                // Nodes are walked from last to first so rows read upstream to downstream; for
                // nodes stored as [7, 4, 9] the rows come out 9, 4, 7.
                for (int intNodeIndex = subnetwork.SubNetworkNodes.Count - 1; intNodeIndex > -1; intNodeIndex--)
                {
                  // A node present in several gravity subnetworks is added once for each, so
                  // it can appear as more than one row.
                  int id = subnetwork.SubNetworkNodes[intNodeIndex];
                  if (idDictionary.Contains(id))
                  {
                    newListIds.Add(id);
                  }
                }
              }
            }

            // Both SelectedIds and ElementIds become the reordered list, so a later call starts
            // from this subset.
            SelectedIds = newListIds;
            ElementIds = newListIds;

            // Rows are reset so the grid rebinds to the new order.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

          }
        }
      }
    }

    private void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardStatistics_TimeToMaximumRENDATIA"),15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardStatistics_MaximumRENDATIA"),15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GravityNodeStatisticResults_MaximumDepthOut"),15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PressureNodeStatisticResults_MaximumPressure"),15));
    }

    #region private methods

    private void UpdateEditorModel(IProject project)
    {
      Project = project as IDomainProject;
      // Element manager type 20 matches the type given to the base constructor.
      m_manager = (project as IDomainProject).DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
      m_fieldMap = null;
      ResetFieldMap();
      m_undomanager = project.UndoManager;
      this.SetNumericPresentationManager(project.NumericPresentationManager);
      InitializeElementIds();
      InitializePosition();
      // Definitions are cleared before being rebuilt; without this each project open would append
      // duplicate fields and columns.
      FieldDefinitions.Clear();
      ColumnDefinitions.Clear();
      InitializeFieldDefinitions();
      // Must follow InitializeFieldDefinitions, since columns look up field definitions by name.
      InitializeColumnDefinitions();

      // RockyEditorModel has perpetual issue rebinding so throw event
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    private IResultField ResultField(string fieldName, string resultRecordTypeName, string engineTypeName)
    {
      // The argument order differs from this method's own signature: engine type is passed before
      // record type.
      return (IResultField)((IDomainElementManager)Manager).ResultField(fieldName, engineTypeName, resultRecordTypeName);
    }

    #endregion

    private int FilterID
    {
      get { return m_intFilterID; }
    }

    private IList m_listColumnDefinitions;
    private int m_intFilterID;
    private IDictionary m_fieldMap;
  }
}
