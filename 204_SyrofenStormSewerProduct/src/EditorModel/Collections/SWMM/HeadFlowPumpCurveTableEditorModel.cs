/*
 * Edits a pump head-flow curve as a table and a graph, binding head to the Length formatter and
 * flow to the Flow formatter. The model enables sorting, reports a descending sort order and names
 * head as the sort key. ApplySort reads both values for each ID in the list it is given, clears
 * the collection, then adds one row per ID and writes the values back in the order of that list.
 * The graph plots head on the left axis, explicitly not inverted, against flow on the bottom axis.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using System.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
  public class HeadFlowPumpCurveTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
  {
    public HeadFlowPumpCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, 
      NumericPresentationManager anpm, CollectionEventArgs arguments)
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
    /// Descending on the head key means a curve with heads 10, 20 and 30 is ordered 30, 20, 10.
    /// </summary>
    public override SortOrder SortOrder
    {
      get
      {
        return SortOrder.Descending;
      }
    }
    
    protected override void InitializeFieldDefinitions()
    {
      IEditField editfield = null;
      // Head takes the Length formatter, and flow takes the Flow formatter below; the graph uses
      // the same pair.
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
      // Both columns get the same width of 20.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_PumpHead"), 20));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_PumpHeadFlow"), 20));
    }

    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] graph = new IGraphFieldDefinition[2];
      // The cast on the next statement needs UnitizedGraphFieldDefinition to derive from
      // GraphFieldDefinitionBase, or it throws InvalidCastException; it sets Inverted to false on
      // the head axis.
      graph[0] = new UnitizedGraphFieldDefinition(
          AxisType.LeftAxis, NewGenericCollectionGraphModel(),
          (IUnitizedField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHead"),
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Length)]);
      ((GraphFieldDefinitionBase)graph[0]).Inverted = false; 
      graph[1] = new UnitizedGraphFieldDefinition(
          AxisType.BottomAxis, NewGenericCollectionGraphModel(),
          (IUnitizedField)CollectionFieldListManager.Field("HeadFlowCurve_PumpHeadFlow"),
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Flow)]);

      return graph;
    }

    protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager,
      HmIDCollection ahmidcollection)
    {
      // ArrayList holds values as objects, so whatever type GetValue returns is handed back to
      // SetValue with no cast to double.
      IList dependentvaluesnotsorted = new ArrayList(ahmidcollection.Count);
      IList valuesnotsorted = new ArrayList(ahmidcollection.Count);

      IEditField dependentvaluesfield = (IEditField)acollectionmanager.Field(
        "HeadFlowCurve_PumpHead");
      IEditField indepedentvaluesfield = (IEditField)acollectionmanager.Field(
        "HeadFlowCurve_PumpHeadFlow");
      // Reads both fields for every ID before Clear, because Clear removes the rows they come
      // from.
      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        dependentvaluesnotsorted.Add(dependentvaluesfield.GetValue(ahmidcollection[i]));
        valuesnotsorted.Add(indepedentvaluesfield.GetValue(ahmidcollection[i]));
      }

      acollectionmanager.Clear();

      // Adds one row per ID and writes index i, so row i gets the values read for
      // ahmidcollection[i]; an empty ID list leaves the collection empty.
      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        acollectionmanager.Add();
        dependentvaluesfield.SetValue(i, dependentvaluesnotsorted[i]);
        indepedentvaluesfield.SetValue(i, valuesnotsorted[i]);
      }

      return acollectionmanager;
    }

    /// <summary>
    /// Head is the sort key that the descending order applies to.
    /// </summary>
    protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
    {
      return acollectionmanager.Field(
        "HeadFlowCurve_PumpHead");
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
