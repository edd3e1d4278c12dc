/*
 * Graph series for SCADA data. For the historical signal-value field it returns the x and y arrays
 * given at construction, converting the x date values from the days unit into the display unit for
 * "datetime" when those units differ. For any other field it asks the field definitions for
 * values. The sparkline variant fills y with NaN when reading y values fails, so the series keeps
 * the length of x.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
  public class SCADAGraphSeriesModel : ScenarioGraphSeriesModelBase, ISCADAGraphSeriesModel
  {
    private IField m_atField;
    private IUnitizedField m_field;
    private NumericFormatter m_formatter;
    private int m_scenarioId = 0;
    private int m_Id = 0;
    private double[] m_xValues;
    private double[] m_yValues;
    private IPresentationUnitsManager m_presentationUnitsManager;

    public SCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection,
      int id,
      string label,
      ChartType chartType,
      IGraphFieldDefinition[] fieldDefinitions,
      int scenarioID,
      IUnitizedField field,
      NumericFormatter nf,
      IField atField)
      : this(resultDataConnection, id, label, string.Empty, chartType, fieldDefinitions, scenarioID, field, nf, atField)
    {
    }

    public SCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection,
      int id,
      string label,
      string nonUnitizedLabel,
      ChartType chartType,
      IGraphFieldDefinition[] fieldDefinitions,
      int scenarioID,
      IUnitizedField field,
      NumericFormatter nf,
      IField atField)
      : this(resultDataConnection,
      null,
      null,
      id,
      label,
      nonUnitizedLabel,
      chartType,
      fieldDefinitions,
      scenarioID,
      field,
      nf,
      atField,
      null)
    {
    }

    public SCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection,
        ArrayList xVal,
        ArrayList yVal,
      int id,
      string label,
      string nonUnitizedLabel,
      ChartType chartType,
      IGraphFieldDefinition[] fieldDefinitions,
      int scenarioID,
      IUnitizedField field,
      NumericFormatter nf,
      IField atField,
        IPresentationUnitsManager presentationUnitsManager)
      : base(id, label, nonUnitizedLabel, chartType, fieldDefinitions, scenarioID)
    {
      m_atField = atField;
      m_formatter = nf;
      m_field = field;

      // The stored arrays are set only when both lists are given; otherwise they stay null.
      if (xVal != null && yVal != null)
      {
          // ArrayList.ToArray(typeof(double)) throws InvalidCastException when an element is not a
          // double.
          m_xValues = (double[]) xVal.ToArray(typeof (double));
          m_yValues = yVal.ToArray(typeof (double)) as double[];

      }

      m_scenarioId = scenarioID;
      m_Id = id;
      m_presentationUnitsManager = presentationUnitsManager;
    }

    public void GetGraphSeriesValues(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY,
      out double[] xValues, out double[] yValues)
    {
        // Just used to get the date. It is already stored in the correct units.
        if(this.Field.Name == "ScadaElementData_SignalValueHistorical")
        {
            yValues = m_yValues;
            var unit = m_presentationUnitsManager.GetDisplayUnitFor("datetime");

            //Checks to see if the Dimension units are the same but not the samething.
            Syrofen.Support.Units.Unit modelUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Days);
            // Converts only when the display unit shares the days unit's dimension but is a
            // different unit; otherwise the stored x values are returned as they are.
            if(unit.Dimension == modelUnit.Dimension && unit != modelUnit)
            {
                double[] tempX = new double[m_xValues.Length];
                for(int i=0;i<m_xValues.Length;i++)
                {
                    tempX[i] = unit.ConvertFrom(m_xValues[i],modelUnit);
                }

                xValues = tempX;
            }
            else
                xValues = m_xValues;
        }
        else
        {
            // For every other field, values come from the field definitions for this series.
            xValues = (double[])fdX.GetValues(this);
            yValues = (double[])fdY.GetValues(this);
        }

    }

    public void GetGraphSeriesValuesSparkline(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY,
       out double[] xValues, out double[] yValues)
    {
        xValues = (double[])fdX.GetValues(this);
        try
        {
             yValues = (double[])fdY.GetValues(this);
        }
        catch
        {
          // Any failure reading y values yields one NaN per x value, so the chart shows gaps
          // instead of failing.
          double[] temp = new double[xValues.Length];
          for (int i = 0; i < xValues.Length; i++)
          {
            temp[i] = double.NaN;
          }
          yValues = temp;
        }
    }

    public IUnitizedField Field
    {
      get
      {
        return m_field;
      }
    }

    public NumericFormatter Formatter
    {
      get
      {
        return m_formatter;
      }
    }

    public IField AtField
    {
      get
      {
        return m_atField;
      }
    }
  }
}
