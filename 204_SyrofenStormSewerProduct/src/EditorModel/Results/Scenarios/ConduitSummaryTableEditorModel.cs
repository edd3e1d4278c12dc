/*
 * Shows a read-only table of link elements, with label, conduit shape, branch and subnetwork
 * outfall ids, flow, velocity, and hydraulic grade and depth at both ends. The starting rows are
 * the elements whose active-topology flag is true, and UpdateElementIDs can later replace them.
 * Columns are created in the constructor from the field definitions, one width-15 column for each,
 * in the same order. Conduit shape and outfall id are choice fields whose lists come from
 * GetLinkShape and HandleSubNetworkID for each row.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  using System.Collections;

  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.StormSewer.Support.Results;
  using Syrofen.Support.Support;

  public class ConduitSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase, IMelrevikResultSelectableTableEditorModel, ITableEditorModel
  {
    /// <summary>
    /// Created lazily by the ColumnDefinitions getter.
    /// </summary>
    private IList m_listColumnDefinitions;

    public ConduitSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel,
                                          UndoManager aundoManager, IDomainProject project)
      : base("ConduitSummaryTableEditorModel", (int)DomainElementType.BaseLinkElementManager, manager, npm, channel, aundoManager, project)
    {
      // Expects FieldDefinitions to be filled already, and marks each one read-only as its column
      // is added.
      InitializeColumnDefinitions();
    }

    /// <summary>
    /// Always an empty collection.
    /// </summary>
    public HmIDCollection AlternativeSelectedIds()
    {
      return new HmIDCollection();
    }

    /// <summary>
    /// An empty id collection re-runs the sort and filter, while any other collection raises an
    /// ItemsAdded change that carries an empty item list.
    /// </summary>
    public void UpdateElementIDs(HmIDCollection ids)
    {
      base.ElementIds = ids;

      if (base.ElementIds.Count == 0)
      {
        ApplySortFilter();
      }
      else
      {
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList()));
      }
    }

    public override void ApplySortFilter()
    {
      base.ApplySortFilter();
    }

    /// <summary>
    /// Every row label is empty.
    /// </summary>
    public string GetRowLabelAt(int aindex)
    {
      return string.Empty;
    }

    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsSorting
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Never returns null, because the list is created on first access.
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
      get
      {
        return true;
      }
    }

    public bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Selects, without sorting, only the ids whose HMIActiveTopologyIsActive field equals true,
    /// and makes the selected ids that same collection object.
    /// </summary>
    protected override void InitializeElementIds()
    {
      IField activeTopologyField = ((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      var filterContextCollection = new FilterContextCollection();
      filterContextCollection.Add(
        activeTopologyField, ComparisonOperator.EqualTo, true);
      filterContextCollection.AdditionalFilterStringToFieldsMap["HMIActiveTopologyIsActive"] = activeTopologyField;
      base.ElementIds =
        (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
      base.SelectedIds = base.ElementIds;
    }

    /// <summary>
    /// The order of the Add calls fixes the column order, and each cast on Count - 1 configures the
    /// definition that was just added.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField field = null;
      IResultField resultField = null;

      field = Manager.ModelingElementField("Label");
      FieldDefinitions.Add(
        new Syrofen.Framework.Adapting.DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // Conduit shape is shown as a choice field whose list comes from GetLinkShape for each row,
      // and it cannot be set through the table.
      field = Manager.DomainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit");
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
                             field.Name, this, (IEnumeratedField)field, true));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
        GetLinkShape;
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      resultField = ResultField("GVFConduitResults_BranchID", "GVFConduitResults");
      FieldDefinitions.Add(
        FieldDefinitionFactory.NewResultsFieldDefinition(resultField, this, (IDomainElementManager)Manager));

      // The outfall id is shown as a pick-only choice whose Key is displayed and whose Value is
      // stored, with the choices built by HandleSubNetworkID.
      resultField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, resultField, resultField.Name, 0));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
        HandleSubNetworkID;

      // Numeric results are formatted with the formatter named by the field's type and default to
      // 0.0, and the same pattern repeats for the fields below.
      resultField = ResultField("BasicFlowResults_Flow", "BasicFlowResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));

      resultField = ResultField("BasicVelocityResults_Velocity", "BasicVelocityResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));

      resultField = ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
        "BoundingHydraulicGradeResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));

      resultField = ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
        "BoundingHydraulicGradeResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));

      resultField = ResultField("BoundingDepthResults_DepthIn", "BoundingDepthResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));

      resultField = ResultField("BoundingDepthResults_DepthOut", "BoundingDepthResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
                             resultField, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                             (IDomainElementManager)Manager));
    }

    private IResultField ResultField(string resultFieldName, string resultRecordTypeName)
    {
      return (IResultField)((IDomainElementManager)Manager).ResultField(resultFieldName, resultRecordTypeName);
    }

    private void InitializeColumnDefinitions()
    {
      for (int i = 0; i < FieldDefinitions.Count; i++)
      {
        IFieldDefinition fieldDefinition = (IFieldDefinition)FieldDefinitions[i];

        ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
        ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));
      }
    }

    private IField DomainElementField(string fieldName, string alternativeTypeName)
    {
      return ((IDomainElementManager)Manager).DomainElementField(fieldName, alternativeTypeName);
    }

    private IField NewConduitShapeResultField(IField attribute)
    {
      return null;
    }

    /// <summary>
    /// If the row's outfall id is an int above 0 that exists in the data set, returns the choices
    /// of a wrapper over just that element. An int of 0 or below, or a missing element, gives one
    /// "not applicable" entry carrying that id, so for example 0 maps to 0. Null or a value that is
    /// not an int gives a "not applicable" entry carrying NaN.
    /// </summary>
    private IList HandleSubNetworkID(IFieldDefinition fd, int id)
    {
      IResultField resultIDField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
      object objOutfallID = resultIDField.GetValue(id);
      IList list = new ArrayList();

      if ((objOutfallID != null) && (objOutfallID is int))
      {
        var outfallID = (int)objOutfallID;

        if ((outfallID > 0) && Project.DomainDataSet.Exists(outfallID))
        {
          var outfallIDs = new HmIDCollection(outfallID);
          var outfallLookup =
            Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(outfallID));
          var outfallMmw = new ModelingElementManagerWrapper(outfallIDs, outfallLookup, true, null, Project.Options.ElementIdentifierFormat);

          return outfallMmw.AvailableChoices(fd, id);
        }
        list.Add(new DictionaryEntryEx(TextManager.Current["notApplicableWithParentheses"], outfallID));
        return list;
      }

      list.Add(new DictionaryEntryEx(TextManager.Current["notApplicableWithParentheses"], double.NaN));
      return list;
    }

    /// <summary>
    /// Weirs and orifices get one "not applicable" entry with value -1, conduits get the full
    /// enumerated shape list, and every other element type gets an empty list.
    /// </summary>
    private IList GetLinkShape(IFieldDefinition fd, int id)
    {
      int typeIndex = Manager.DomainDataSet.DomainElementTypeID(id);
      IList tmp = new ArrayList();

      switch ((DomainElementType)typeIndex)
      {
        case DomainElementType.Weir:
        case DomainElementType.BaseOrifice:
          tmp.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], -1));
          break;

        case DomainElementType.ConduitElementManager:
            tmp = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)((DomainFieldDefinition)fd).GetAttribute());
          break;
      }

      return tmp;
    }
  }
}
