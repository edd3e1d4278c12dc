/*
 * Builds a read-only, sortable summary table with one row per element of the given manager whose
 * active-topology flag is true. The columns show label, element type, subnetwork outfall, total
 * flow in and out, ground and invert elevation, and energy grade line in and out. The invert
 * column gets its values from GetInvertValue, which chooses a field by element type for each row.
 * The outfall column is a pick-only list filled by HandleSubNetworkID. The constructor turns every
 * field definition into a read-only column 15 wide.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewer.Support.Results;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  public class NodeSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase,
                                             IMelrevikResultSelectableTableEditorModel, ITableEditorModel
  {
    /// <summary>
    /// InitializeColumnDefinitions only walks FieldDefinitions, so the definitions must be present
    /// before this body runs, or the table gets no columns.
    /// </summary>
    public NodeSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, Syrofen.Framework.Support.DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
      : base("NodeSummaryTableEditorModel", 20, manager, npm, channel, aundoManager, project)
    {
      InitializeColumnDefinitions();
    }

    #region IMelrevikResultSelectableTableEditorModel Members

    public HmIDCollection AlternativeSelectedIds()
    {
      return new HmIDCollection();
    }

    /// <summary>
    /// An empty collection falls back to ApplySortFilter. Otherwise the given IDs are kept and
    /// listeners get an ItemsReset notice with an empty item list.
    /// </summary>
    public void UpdateElementIDs(HmIDCollection ids)
    {
      ElementIds = ids;
      if (ElementIds.Count == 0)
      {
        ApplySortFilter();
      }
      else
      {
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }
    }

    public string GetRowLabelAt(int aindex)
    {
      return string.Empty;
    }

    #endregion

    #region ITableEditorModel Members
    public override bool AllowNew
    {
      get { return false; }
    }

    public override bool AllowEdit
    {
      get { return false; }
    }

    public override bool AllowRemove
    {
      get { return false; }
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
      get { return true; }
    }

    /// <summary>
    /// The list is created on first access, so it is never null and always the same instance.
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


    #region Field initialization methods
    /// <summary>
    /// Keeps only IDs whose HMIActiveTopologyIsActive field equals true. SelectedIds then refers to
    /// the same collection object as ElementIds.
    /// </summary>
    protected override void InitializeElementIds()
    {
      IField activeField = ((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      FilterContextCollection allFilters = new FilterContextCollection();
      allFilters.Add(activeField, ComparisonOperator.EqualTo, true);
      allFilters.AdditionalFilterStringToFieldsMap["HMIActiveTopologyIsActive"] = activeField;

      ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), allFilters);
      SelectedIds = ElementIds;
    }

    /// <summary>
    /// The order of the Add calls here sets the column order. Each follow-up call uses
    /// FieldDefinitions[Count - 1], so it must follow its own Add directly.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField desiredField = null;
      IResultField desiredResultField = null;

      // label 
      desiredField = Manager.ModelingElementField("Label");
      FieldDefinitions.Add(new DomainFieldDefinition(this, desiredField, desiredField.Name, ((IEditField)desiredField).DefaultValue));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // element type 
      desiredField = new SummaryElementTypeField(Manager.DomainDataSet);
      // The element type column uses a computed field with an empty-string default rather than a
      // stored default value.
      FieldDefinitions.Add(new DomainFieldDefinition(this, desiredField, desiredField.Name, string.Empty));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // outfallID
      desiredResultField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
      // Each entry shows its Key and stores its Value, only listed entries can be picked, and
      // HandleSubNetworkID supplies the entries for each row.
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, desiredResultField, desiredResultField.Name, 0));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleSubNetworkID);

      // TotalFlowIn
      desiredResultField = ResultField("FlowInResults_TotalFlowIn", "FlowInResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

      // TotalFlowOut
      desiredResultField = ResultField("FlowOutResults_TotalFlowOut", "FlowOutResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

      // ground elevation
      desiredField = DomainElementField("Physical_GroundElevation", "Physical");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, desiredField, desiredField.Name, ((IEditField)desiredField).DefaultValue, NumericPresentationManager[((IDomainField)desiredField).FieldType.NumericFormatterName]));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // Invert elevation
      desiredField = DomainElementField("Physical_InvertElevation", "Physical");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, desiredField, desiredField.Name, ((IEditField)desiredField).DefaultValue, NumericPresentationManager[((IDomainField)desiredField).FieldType.NumericFormatterName]));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(GetInvertValue);
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // EGL IN
      desiredResultField = ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0d, this, (IDomainElementManager)Manager));

      // EGL OUT
      desiredResultField = ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0d, this, (IDomainElementManager)Manager));

    }

    private IResultField ResultField(string resultFieldName, string resultRecordTypeName)
    {
      return (IResultField)((IDomainElementManager)Manager).ResultField(resultFieldName, resultRecordTypeName);
    }

    private void InitializeColumnDefinitions()
    {
      for (int i = 0; i < FieldDefinitions.Count; i++)
      {
        IFieldDefinition fd = ((IFieldDefinition) FieldDefinitions[i]);
        ((FieldDefinitionBase)fd).ReadOnly = true;
        ColumnDefinitions.Add(new ColumnDefinition(fd, 15));
      }
    }

    private IField DomainElementField(string fieldName, string alternativeTypeName)
    {
      return ((IDomainElementManager)Manager).DomainElementField(fieldName, alternativeTypeName);
    }

    #endregion
    #region Dynamic placeholder initialization methods

    /// <summary>
    /// Finds the row's element type and reads the invert elevation from the field that matches it.
    /// A cross-section node uses the CrossSectionNode variant. The four other listed types share a
    /// single field.
    /// </summary>
    private object GetInvertValue(IFieldDefinition fd, int id)
    {
      IUnitizedField invertField = null;
      switch ((DomainElementType)Manager.DomainDataSet.DomainElementTypeID(id))
      {
        case DomainElementType.CrossSectionNodeElementManager:
          invertField = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "CrossSectionNode") as IUnitizedField;
          break;
        case DomainElementType.Junction:
        case DomainElementType.CatchBasinElementManager:
        case DomainElementType.ManholeElementManager:
        case DomainElementType.JunctionElement:
          invertField = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 204) as IUnitizedField;
          break;
        default:
          // Any unlisted element type shows NaN instead of an elevation.
          return Double.NaN;
      }

      return invertField.GetDoubleValue(id);
    }

    /// <summary>
    /// Offers the row's subnetwork outfall as the only choice when it names an existing element.
    /// Otherwise it returns one not-applicable entry that carries the stored value.
    /// </summary>
    private IList HandleSubNetworkID(IFieldDefinition fd, int id)
    {
      IResultField subnetworkOutfall = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");

      object v = subnetworkOutfall.GetValue(id);

      IList choices = new ArrayList();

      if (v != null && v is int)
      {
        int outfallId = (int)v;
        // For example, outfall 12 that exists gives the ID collection {12} and the manager for
        // element 12's type. Unlike the bypass target lookup, an ID that no longer exists is not
        // looked up here.
        if (outfallId > 0 && Project.DomainDataSet.Exists(outfallId))
        {
          HmIDCollection ids = new HmIDCollection(new int[] { outfallId });
          IModelingElementManager em = Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(outfallId));
          ModelingElementManagerWrapper choicesManager =
            new ModelingElementManagerWrapper(ids, em, true, null, Project.Options.ElementIdentifierFormat);

          return choicesManager.AvailableChoices(fd, id);
        }

        // A non-positive or missing ID, for example -1, gets an entry with that same value, so the
        // cell still matches a choice and shows the not-applicable text.
        choices.Add(new DictionaryEntryEx(
          TextManager.Current["notApplicableWithParentheses"],
          outfallId,
          DictionaryEntryExStringType.Key));

        return choices;
      }

      // A null or non-int result gets a NaN entry with the not-applicable text.
      choices.Add(new DictionaryEntryEx(
        TextManager.Current["notApplicableWithParentheses"],
        Double.NaN,
        DictionaryEntryExStringType.Key));

      return choices;
    }

    #endregion

    #region Attributes
    /// <summary>
    /// Backing list for ColumnDefinitions; it stays null until first read.
    /// </summary>
    private IList m_listColumnDefinitions;
    #endregion

  }
}
