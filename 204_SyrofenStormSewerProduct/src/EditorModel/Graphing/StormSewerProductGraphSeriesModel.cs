/*
 * Supplies the X and Y arrays for one plotted result series in a scenario, reading both through
 * the graph field definitions with this series as the source. When the two arrays differ in length
 * and the scenario's active result connection is a Zendadex one, the X array is re-read under
 * changed time-step flags on that connection, and each flag is restored afterwards. Any mismatch
 * that remains is written to the trace log. The result connection and unitized field come in
 * through the constructor and are not changed later.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Zendadex.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
	public class StormSewerProductGraphSeriesModel : ScenarioGraphSeriesModelBase, IGraphSeriesModelEx
	{
		private IUnitizedField m_field;
		private ICompositeResultDataConnection m_compositeResultDataConnection;

		#region Constructors

		/// <summary>
		/// Delegates to the full constructor with an empty non-unitized label.
		/// </summary>
		public StormSewerProductGraphSeriesModel
				(
				ICompositeResultDataConnection resultDataConnection, int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, 
				IUnitizedField field)
			:
			this(resultDataConnection, id, label, string.Empty, chartType, fieldDefinitions, scenarioID, field)
		{
		}

		public StormSewerProductGraphSeriesModel
				(
				ICompositeResultDataConnection resultDataConnection, int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, 
				IUnitizedField field)
			:
			base(id, label, nonUnitizedLabel, chartType, fieldDefinitions, scenarioID)
		{
			m_field = field;
			m_compositeResultDataConnection = resultDataConnection;
		}

		#endregion

		#region IGraphSeriesModelEx Members

		public void GetGraphSeriesValues(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY, out double[] xValues, out double[] yValues)
		{
			// Both reads pass this series as the source, so values come for its ScenarioID; their
			// lengths are compared below.
			xValues = (double[])fdX.GetValues(this);
			yValues = (double[])fdY.GetValues(this);

			// Pressure and Gravity have slightly different datasets
			IResultDataConnection ardc = CompositeResultDataConnection.GetActiveResultDataConnection(this.ScenarioID);
			// Retries run only for an Zendadex result connection; any other connection keeps the
			// first, possibly mismatched, arrays.
			if (xValues.Length != yValues.Length && ardc is ZendadexResultDataConnection)
			{
				// Apparantly we're trying to plot outside of the hydrograph span....
				if (xValues.Length != yValues.Length)
				{				
					// Export on the time steps required for the hydrographs and hydrographs plot
					bool useHydrographTimeSteps = ((ZendadexResultDataConnection)ardc).UseHydrographTimeSteps;
					((ZendadexResultDataConnection)ardc).UseHydrographTimeSteps = true;
					// The flag belongs to the connection rather than to this series, so the
					// finally block puts the earlier value back even if the read throws.
					try
					{
						xValues = (double[])fdX.GetValues(this);
					}
					finally
					{
						((ZendadexResultDataConnection)ardc).UseHydrographTimeSteps = useHydrographTimeSteps;
					}

					// Great; we fixed the problem
					if (xValues.Length == yValues.Length)
					{
						// A match here skips the second retry and the trace.
						return;
					}
				}

				// Export on the time steps required for the HMIStandardResults... Time field
				bool cachedUseHydrologicTimeSteps = ((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps;
				// Second retry: both flags are switched off for one X read and restored in
				// finally. Y is kept as first read, so the lengths may still differ.
				bool cachedUseReportingHydraulicTimeSteps = ((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps;
				((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps = false;
				((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps = false;
				try
				{
					xValues = (double[])fdX.GetValues(this);
				}
				finally
				{
					((ZendadexResultDataConnection)ardc).UseHydrologicTimeSteps = cachedUseHydrologicTimeSteps;
					((ZendadexResultDataConnection)ardc).UseReportingHydraulicTimeSteps = cachedUseReportingHydraulicTimeSteps;
				}
			}

			// Help resolve error.
			if (xValues.Length != yValues.Length)
			{
				// Reached whenever the lengths still differ, with or without retries. The
				// mismatched arrays are returned unchanged and only a trace line is written.
				int id = this.Id;
				int scenarioId = 0;
				if (this != null)
				{
					scenarioId = this.ScenarioID;
				}

				TraceLibrary.WriteLine(HmTraceLevel.Error, this, "Graphing Error", "Jdoe to debug result time steps for field: " + fdY.Name + " for scenario: " + scenarioId + " for element ID: " + id);
			}
		}

		#endregion

		public IUnitizedField Field
		{
			get
			{
				return m_field;
			}
		}

		
		#region PROPERTIES
		 
		private ICompositeResultDataConnection CompositeResultDataConnection
		{
			get { return m_compositeResultDataConnection; }
		}

		#endregion
	}
}
