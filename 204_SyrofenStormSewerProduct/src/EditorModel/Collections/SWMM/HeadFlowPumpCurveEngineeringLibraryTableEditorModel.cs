/*
 * Edits a pump curve as pairs of head and flow in a library table, with a graph of head on the
 * left axis against flow on the bottom axis. The field definitions bind head to the Length
 * formatter and flow to the Flow formatter, and the columns and graph reuse the same fields and
 * formatters. Sorting is enabled, with GetFieldToSort naming head as the key. ApplySort reads both
 * values for each ID in a given list, clears the collection and adds the rows back in the order of
 * that list.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
  public class HeadFlowPumpCurveEngineeringLibraryTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
  {
    public HeadFlowPumpCurveEngineeringLibraryTableEditorModel(
      ICollectionFieldListManager aicflm, 
      string stringName,
      NumericPresentationManager anpm, 
      CollectionEventArgs arguments)
      : base(aicflm, stringName, anpm, arguments)
    { 
    }

    public override bool SupportsSorting
    {
      get
      {
        return true;
      }
    }
    
    /// <summary>
    /// Head takes the Length formatter and flow the Flow formatter from the numeric presentation
    /// manager, and the graph below uses the same two.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IEditField editfield = null;
      editfield = (IEditField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHead");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
          this,
          editfield,
          editfield.Name,
          editfield.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Length)]));
      editfield = (IEditField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHeadFlow");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
          this,
          editfield,
          editfield.Name,
          editfield.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Flow)]));
    }

    protected override void InitializeColumnDefinitions()
    {
      // Both columns get the same width of 10.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_PumpHead"), 10));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_PumpHeadFlow"), 10));      
    }

    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] graph = new IGraphFieldDefinition[2];
      // Head is plotted on the vertical left axis and flow on the bottom axis, so the curve reads
      // as head for a given flow.
      graph[0] = new UnitizedGraphFieldDefinition(
          AxisType.LeftAxis, NewGenericCollectionGraphModel(),
          (IUnitizedField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHead"),
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Length)]);
      graph[1] = new UnitizedGraphFieldDefinition(
          AxisType.BottomAxis, NewGenericCollectionGraphModel(),
          (IUnitizedField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHeadFlow"),
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Flow)]);

      return graph;
    }

    /// <summary>
    /// Names the head field as the key for sorting.
    /// </summary>
    protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
    {
      return acollectionmanager.Field(
        "HeadFlowCurve_PumpHead");
    }

    protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager,
      HmIDCollection ahmidcollection)
    {
      // Both arrays are sized from the ID list, so index i in each lines up with
      // ahmidcollection[i].
      double[] dependentvaluesnotsorted = new double[ahmidcollection.Count];
      double[] valuesnotsorted = new double[ahmidcollection.Count];
      //Gets the unsorted values
      IEditField dependentvaluesfield = (IEditField)acollectionmanager.Field(
        "HeadFlowCurve_PumpHead");
      IEditField indepedentvaluesfield = (IEditField)acollectionmanager.Field(
        "HeadFlowCurve_PumpHeadFlow");
      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        // Unboxing to double needs each stored value to be a boxed double; any other type throws
        // InvalidCastException here.
        dependentvaluesnotsorted[i] = (double)dependentvaluesfield.GetValue(ahmidcollection[i]);
        valuesnotsorted[i] = (double)indepedentvaluesfield.GetValue(ahmidcollection[i]);
      }

      // All values are copied into the arrays first, because Clear removes the rows the fields
      // read from.
      acollectionmanager.Clear();

      //Writes the sorted values.
      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        // Each pass adds one row and then writes index i, so with three IDs rows 0, 1 and 2 get
        // the values read for ahmidcollection[0], [1] and [2]; an empty list leaves the collection
        // empty.
        acollectionmanager.Add();
        dependentvaluesfield.SetValue(i, dependentvaluesnotsorted[i]);
        indepedentvaluesfield.SetValue(i, valuesnotsorted[i]);
      }

      // Returns the same manager, now refilled.
      return acollectionmanager;
    }

    protected override bool SortPoints
    {
      get
      {
        return false;
      }
    }
  }
}
