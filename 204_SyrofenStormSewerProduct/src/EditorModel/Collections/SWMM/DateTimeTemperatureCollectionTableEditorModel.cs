/*
 * Builds the editable table and graph for a time series of date-time and temperature pairs. The
 * base class calls InitializeFieldDefinitions to wrap each collection field in a field definition,
 * InitializeColumnDefinitions to lay those out as columns, and GraphFieldDefinitions to plot them.
 * Columns look up field definitions by the same strings used to fetch the fields, so the field
 * definitions have to exist first. A new row gets the current time written into its date field
 * after the base has added it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
  public class DateTimeTemperatureCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
  {
    public DateTimeTemperatureCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, 
      NumericPresentationManager anpm, CollectionEventArgs arguments)
      : base(aicflm, stringName, anpm, arguments)
    { 
    }

    /// <summary>
    /// Lets the user sort the rows of this table.
    /// </summary>
    public override bool SupportsSorting
    {
      get
      {
        return true;
      }
    }

    protected override void ItemAdded(int newIndex)
    {
      // The base handles the new row first, so the row at newIndex exists before its date field is
      // written.
      base.ItemAdded(newIndex);

      IEditField editfield = (IEditField)CollectionFieldListManager.Field(
        "TemperatureTimeSeries_DateTime");
      // Stamps the local time of the moment the row is added, which the user can then edit.
      editfield.SetValue(newIndex, DateTime.Now);
    }
    
    protected override void InitializeFieldDefinitions()
    {
      IEditField editfield = null;
      editfield = (IEditField)CollectionFieldListManager.Field(
        "TemperatureTimeSeries_DateTime");
      DomainDateTimeFieldDefinition dateTimeFieldDefinition = new DomainDateTimeFieldDefinition(this, editfield, editfield.Name, editfield.DefaultValue);
      // Joins the culture's short date and long time patterns with a space, so under en-US the
      // column uses "M/d/yyyy h:mm:ss tt" and shows seconds as well as the date.
      dateTimeFieldDefinition.Format = DateTimeFormat.Custom;
      dateTimeFieldDefinition.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
      FieldDefinitions.Add(dateTimeFieldDefinition);
      editfield = (IEditField)CollectionFieldListManager.Field(
        "TemperatureTimeSeries_Temperature");
      // Temperature uses the Scalar formatter, the same one the graph below uses, so the table and
      // the plot format values alike.
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
          this,
          editfield,
          editfield.Name,
          editfield.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Scalar)]));
    }

    protected override void InitializeColumnDefinitions()
    {
      // Widths 30 and 15 give the date column twice the room of the temperature column, since the
      // full date-time text is longer.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(
        "TemperatureTimeSeries_DateTime"), 30));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(
        "TemperatureTimeSeries_Temperature"), 15));
    }

    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] graph = new IGraphFieldDefinition[2];
      IGraphFieldDefinition tempvalue = null;
      // Date-time on the bottom axis and temperature on the left axis plot temperature against
      // time.
      tempvalue = new GraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), 
        CollectionFieldListManager.Field("TemperatureTimeSeries_DateTime"));
      graph[0] = tempvalue;

      tempvalue = new UnitizedGraphFieldDefinition(
          AxisType.LeftAxis, NewGenericCollectionGraphModel(),
          (IUnitizedField)CollectionFieldListManager.Field("TemperatureTimeSeries_Temperature"),
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.Scalar)]);
      graph[1] = tempvalue;
      return graph;
    }

  }
}
