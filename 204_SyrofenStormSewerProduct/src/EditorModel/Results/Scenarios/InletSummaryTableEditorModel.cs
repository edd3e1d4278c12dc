/*
 * Builds a read-only, sortable results table for the catch basin element manager, with one row per
 * element whose active-topology flag is true. InitializeElementIds picks the rows.
 * InitializeFieldDefinitions defines the columns in display order, and the constructor turns each
 * definition into a read-only column 15 wide. Two columns are pick-only choice lists that
 * HandleInletList and HandleBypassTarget fill for each row. UpdateElementIDs lets a caller replace
 * the row set later.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewer.Support.Results;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewerProduct.Support.Results.Scenarios;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  public class InletSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase,
                                              IMelrevikResultSelectableTableEditorModel, ITableEditorModel
  {
    /// <summary>
    /// FieldDefinitions must already hold the field definitions when this body runs.
    /// InitializeColumnDefinitions only walks that list, so an empty list here leaves the table
    /// with no columns.
    /// </summary>
    public InletSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
      : base("InletSummaryTableEditorModel", (int)DomainElementType.CatchBasinElementManager, manager, npm, channel, aundoManager, project)
    {
      InitializeColumnDefinitions();
    }

    #region IMelrevikResultSelectableTableEditorModel Members

    public HmIDCollection AlternativeSelectedIds()
    {
      return new HmIDCollection();
    }

    /// <summary>
    /// An empty collection falls back to ApplySortFilter. Any other collection is kept as given,
    /// and listeners get an ItemsReset notice whose item list is empty, so they must re-read the
    /// rows themselves.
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
    /// <summary>
    /// Rows cannot be added, edited or removed, and every column is also marked ReadOnly, so the
    /// table only shows values.
    /// </summary>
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
    /// The list is created on first access, so this getter never returns null and
    /// InitializeColumnDefinitions and callers share one instance.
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
    /// Selects the IDs whose HMIActiveTopologyIsActive field equals true, with an empty sort
    /// context. The same field is also registered by name in AdditionalFilterStringToFieldsMap.
    /// SelectedIds then refers to the same collection object as ElementIds.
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
    /// Each follow-up call reaches the definition just added through FieldDefinitions[Count - 1],
    /// so it must come directly after its Add. Flow columns use a fixed three-decimal formatter.
    /// The other numeric results use their field type's own formatter, and every result column
    /// defaults to 0.0.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField desiredField = null;
      IResultField desiredResultField = null;

      // label 
      desiredField = Manager.ModelingElementField("Label");
      FieldDefinitions.Add(new DomainFieldDefinition(this, desiredField, desiredField.Name, ((IEditField)desiredField).DefaultValue));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // inletType
      desiredField = DomainElementField("InletType", "Physical");
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(desiredField.Name, this, (IEnumeratedField)desiredField));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // inlet inlet type
      desiredField = new InletInletTypeField(Manager.DomainDataSet);
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(desiredField.Name, this, (IEnumeratedField)desiredField));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // CatchbasinInletIDField
      desiredField = new CatchbasinInletIDField(Manager.DomainDataSet);
      // This choice column defaults to -1, while the bypass target column defaults to 0. Each
      // entry shows its Key and stores its Value, and only listed entries can be picked.
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, desiredField, desiredField.Name, -1));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleInletList);
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // InterceptedFlow
      desiredResultField = ResultField("CatchbasinNodeResults_CapturedFlow", "CatchbasinNodeResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)], 0.0, this, (IDomainElementManager)Manager));

      // BypassedFlow
      desiredResultField = ResultField("GVFBypassedFlowResults_BypassedTotalFlow", "GVFBypassedFlowResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)], 0.0, this, (IDomainElementManager)Manager));

      // target inlet ID
      desiredResultField = ResultField("GVFBypassedFlowResults_BypassedTargetID", "GVFBypassedFlowResults");
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, desiredResultField, desiredResultField.Name, 0));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleBypassTarget);
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

      // CaptureEfficiency
      desiredResultField = ResultField("CatchbasinNodeResults_CaptureEfficiency", "CatchbasinNodeResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

      // depth
      desiredResultField = ResultField("CatchBasinGutterResults_Depth", "CatchBasinGutterResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

      // spread
      desiredResultField = ResultField("CatchBasinGutterResults_Spread", "CatchBasinGutterResults");
      FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(desiredResultField, NumericPresentationManager[((IDomainField)desiredResultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));
    }

    /// <summary>
    /// The cast throws if the manager returns a non-null field that is not an IResultField.
    /// </summary>
    private IResultField ResultField(string resultFieldName, string resultRecordTypeName)
    {
      return (IResultField)((IDomainElementManager)Manager).ResultField(resultFieldName, resultRecordTypeName);
    }

    /// <summary>
    /// Walks FieldDefinitions in index order, so the column order follows the order of the Add
    /// calls in InitializeFieldDefinitions. Each definition is set ReadOnly before it is wrapped in
    /// a column, and a second call would add every column again.
    /// </summary>
    private void InitializeColumnDefinitions()
    {
      for (int i = 0; i < FieldDefinitions.Count; i++)
      {
        IFieldDefinition fd = ((IFieldDefinition)FieldDefinitions[i]);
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
    /// Builds the inlet choices from the inlet support element manager. It adds an entry with value
    /// 0 whose key is the localized not-applicable text and uses the project's
    /// ElementIdentifierFormat. A new wrapper is created on each call, so every row gets the
    /// current inlet list.
    /// </summary>
    private IList HandleInletList(IFieldDefinition fd, int id)
    {
      ModelingElementManagerWrapper choicesManager = new ModelingElementManagerWrapper(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager),
        true,
        new DictionaryEntryEx(TextManager.Current["notApplicableWithParentheses"], 0, DictionaryEntryExStringType.Key),
        Project.Options.ElementIdentifierFormat);

      return choicesManager.AvailableChoices(fd, id);
    }

    /// <summary>
    /// Offers only the element stored as this row's bypass target. For example, a stored value of
    /// 37 gives the ID collection {37} and the manager for element 37's type, so the list holds
    /// just that element.
    /// </summary>
    private IList HandleBypassTarget( IFieldDefinition fd, int id )
    {
      IResultField subnetworkOutfall = ResultField("GVFBypassedFlowResults_BypassedTargetID", "GVFBypassedFlowResults");

      object v = subnetworkOutfall.GetValue( id );

      // Only a positive int counts as an element ID. The type test runs before the unboxing casts,
      // so null or non-int values go to the else branch without throwing.
      if ( v != null && v is int && (int)v > 0 )
      {
        HmIDCollection ids = new HmIDCollection( new int[] {(int)v} );
        IModelingElementManager em = Manager.DomainDataSet.DomainElementManager(
          Manager.DomainDataSet.DomainElementTypeID( (int)v ) );
        ModelingElementManagerWrapper choicesManager = new ModelingElementManagerWrapper( ids,
          em,
          true,
          null,
          Project.Options.ElementIdentifierFormat);

        return choicesManager.AvailableChoices( fd, id );
      }
      else
      {
        // NaN and 0 each get an entry with the not-applicable text, so either stored value finds a
        // matching choice to display.
        IList choices = new ArrayList();

        choices.Add( new DictionaryEntryEx(
          TextManager.Current["notApplicableWithParentheses"], Double.NaN, DictionaryEntryExStringType.Key ) );

        choices.Add( new DictionaryEntryEx(
          TextManager.Current["notApplicableWithParentheses"], 0, DictionaryEntryExStringType.Key ) );

        return choices;
      }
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
