/*
 * Supplies X and Y arrays for a SCADA signal series in a scenario, along with the field, numeric
 * formatter and additional IField it was built with. For the historical signal-value field, it
 * returns the arrays handed to the longest constructor, with X converted from seconds to the
 * display unit for date-time. For any other field, both arrays are read through the field
 * definitions, and X may be re-read once under changed time-step flags. Each read keeps its arrays
 * in the instance fields, which the returned arrays share.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Zendadex.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
	public class StormSewerProductSCADAGraphSeriesModel : ScenarioGraphSeriesModelBase, ISCADAGraphSeriesModel
	{
		private IField m_atField;
		private IUnitizedField m_field;
		private NumericFormatter m_formatter;
		private int m_scenarioId;
		private int m_Id;
		/// <summary>
		/// Last X and Y arrays, either copied from the constructor ArrayLists or overwritten by
		/// each non-historical read.
		/// </summary>
		double[] m_xValues;
		double[] m_yValues;
		IPresentationUnitsManager m_presentationUnitsManager;
		private ICompositeResultDataConnection m_compositeResultDataConnection;

		public StormSewerProductSCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection, int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, 
			IUnitizedField field, NumericFormatter nf, IField atField)
			:
			this(resultDataConnection, id, label, string.Empty, chartType, fieldDefinitions, scenarioID, field, nf, atField)
		{
		}

		/// <summary>
		/// Passes null for both value lists and for the presentation units manager, so a series
		/// built this way cannot take the historical-signal path, which needs all three.
		/// </summary>
		public StormSewerProductSCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection, int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, 
			IUnitizedField field, NumericFormatter nf, IField atField)
			:
			this(resultDataConnection, null, null, id, label, nonUnitizedLabel, chartType, fieldDefinitions, scenarioID, field, nf, atField, null)
		{
	
		}

		public StormSewerProductSCADAGraphSeriesModel(ICompositeResultDataConnection resultDataConnection, ArrayList xVal, ArrayList yVal, int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, 
			IUnitizedField field, NumericFormatter nf, IField atField, IPresentationUnitsManager presentationUnitsManager)
			:
			base(id, label, nonUnitizedLabel, chartType, fieldDefinitions, scenarioID)
		{
			m_atField = atField;
			m_formatter = nf;
			m_field = field;
			// The arrays are set only when both lists are given; otherwise they stay null until
			// the first read through field definitions.
			if (xVal != null && yVal != null)
			{
				// ToArray(typeof(double)) throws if any list item is not a boxed double.
				m_xValues = (double[])xVal.ToArray(typeof(double));
				m_yValues = (double[])yVal.ToArray(typeof(double));
			}
			m_scenarioId = scenarioID;
			m_Id = id;
			m_presentationUnitsManager = presentationUnitsManager;
			m_compositeResultDataConnection = resultDataConnection;
		}



		#region IGraphSeriesModelEx Members

		public void GetGraphSeriesValues(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY, out double[] xValues, out double[] yValues)
		{
			// UGLY WORKAROUND: Design Focus Building the time series on the fly.
			if (Field.Name.Equals("ScadaElementData_SignalValueHistorical"))
			{
				// Y is returned as stored; no field definition is read on this path.
				yValues = m_yValues;

				// Extracted from the result data connection.
				Unit resultTimeUnit = m_presentationUnitsManager.GetDisplayUnitFor("datetime");
				Unit resultUnitSeconds = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Seconds);

				// Adjust for the unit difference
				if (resultTimeUnit.Dimension == resultUnitSeconds.Dimension && resultTimeUnit != resultUnitSeconds)
				{
					double[] newXValues = new double[m_xValues.Length];
					for (int ii = 0; ii < m_xValues.Length; ii++)
					{
						newXValues[ii] = resultTimeUnit.ConvertFrom(m_xValues[ii], resultUnitSeconds);
					}

					xValues = newXValues;
				}
				else
				{
					xValues = m_xValues;
				}
			}
			else
			{
				m_xValues = (double[])fdX.GetValues(this);
				m_yValues = (double[])fdY.GetValues(this);

				// Must come after both reads, since it compares their lengths and may replace
				// m_xValues.
				CheckAllTimesteps(fdX);

				xValues = m_xValues;
				yValues = m_yValues;
			}
		}
		
		public void GetGraphSeriesValuesSparkline(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY, out double[] xValues, out double[] yValues)
		{
			// Same as the non-historical path of GetGraphSeriesValues, without the field-name
			// check.
			m_xValues = (double[])fdX.GetValues(this);
			m_yValues = (double[])fdY.GetValues(this);

			CheckAllTimesteps(fdX);

			xValues = m_xValues;
			yValues = m_yValues;

		}

		/// <summary>
		/// On a length mismatch with an Zendadex connection, X is re-read once with the hydrologic
		/// and reporting hydraulic time-step settings off and then restored. Y is never re-read,
		/// and lengths may still differ afterwards.
		/// </summary>
		private void CheckAllTimesteps(IGraphFieldDefinition fdX)
		{
			if (m_xValues.Length != m_yValues.Length)
			{
				IResultDataConnection ardc = m_compositeResultDataConnection.GetActiveResultDataConnection(this.ScenarioID);
				if (ardc is ZendadexResultDataConnection)
				{
					// Export on the time steps required for the HMIStandardResults... Time field
					bool cachedUseHydrologicTimeSteps = ((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps;
					bool cachedUseReportingHydraulicTimeSteps = ((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps;
					((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps = false;
					((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps = false;
					// The finally block puts the flags back even if the read throws, since they
					// belong to the connection, not to this series.
					try
					{
						m_xValues = (double[])fdX.GetValues(this);
					}
					finally
					{
						((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps = cachedUseHydrologicTimeSteps;
						((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps = cachedUseReportingHydraulicTimeSteps;
					}
				}
			}
		}

		#endregion

		#region ISCADAGraphSeriesModel Members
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
		#endregion
	}
}
