using System;
using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Gives each service area's node the demand of the people living in it: for each population
	/// polygon that the service area overlaps, the overlapping area times the polygon's population
	/// density times the per-capita demand of the polygon's density type.
	/// </summary>
	public class ProjectionByPopulationEngine : LoadBuildDemandEngineMethodBase
	{
		private IDataLayer m_serviceAreaLayer;
		private IDataLayer m_populationLayer;
		private string m_nodeField;
		private string m_populationDensityTypeField;
		private string m_populationDensityField;
		private UnitConversionManager.UnitIndex m_populationDensityUnit;
		private UnitConversionManager.UnitIndex m_demandDensityPerCapitaUnit;
		private UnitConversionManager.UnitIndex m_flowUnit;
		/// <summary>
		/// One per-capita demand per density type, in the order PopulationTypes gives.
		/// </summary>
		private double[] m_densities;
		private string[] m_uniqueTypes;
		private bool m_isSI;

		public void InitializePopulationLayer(IDataLayer populationLayer, string populationDensityTypeField)
		{
			m_populationLayer = populationLayer;
			m_populationDensityTypeField = populationDensityTypeField;
		}

		public void InitializeServiceAreaLayer(IDataLayer serviceAreaLayer, string nodeField)
		{
			m_serviceAreaLayer = serviceAreaLayer;
			m_nodeField = nodeField;
		}

		public void InitializeDensityPerCapita(string populationDensityField, UnitConversionManager.UnitIndex populationDensityUnit,
			UnitConversionManager.UnitIndex demandDensityPerCapitaUnit, UnitConversionManager.UnitIndex flowUnit, double[] densities)
		{
			m_populationDensityField = populationDensityField;
			m_populationDensityUnit = populationDensityUnit;
			m_demandDensityPerCapitaUnit = demandDensityPerCapitaUnit;
			m_flowUnit = flowUnit;
			m_densities = densities;
		}

		public void InitializeUnitSystem(bool isSI)
		{
			m_isSI = isSI;
		}

		/// <summary>
		/// Distinct density types; callers size the densities array from this order.
		/// </summary>
		public string[] PopulationTypes()
		{
			if (m_uniqueTypes == null)
				m_uniqueTypes = GetUniqueTypes(m_populationLayer, m_populationDensityTypeField);
			return m_uniqueTypes;
		}

		public override void Dispose()
		{
			if (m_serviceAreaLayer != null)
			{
				m_serviceAreaLayer.Dispose();
				m_serviceAreaLayer = null;
			}
			if (m_populationLayer != null)
			{
				m_populationLayer.Dispose();
				m_populationLayer = null;
			}
		}

		/// <summary>
		/// Returns false at once if the user cancels; the result is then left untouched.
		/// </summary>
		protected override bool Run(LoadBuildDemandResult pResult)
		{
			CalculationStarted(m_serviceAreaLayer.FeatureCount);
			string[] uniqueTypes = PopulationTypes();

			// Area in the project's unit times density times per-capita demand, turned into the
			// flow unit through square metres, persons per square metre and litres per day.
			double squareMetersPerArea = Unit.SquareMeters.ConvertFrom(1.0, m_isSI ? Unit.SquareMeters : Unit.SquareFeet);
			double personsPerSquareMeter = Unit.PersonsPerSquareMeter.ConvertFrom(1.0, Unit.FromIndex(m_populationDensityUnit));
			double litersPerDayPerCapita = Unit.LitersPerCapitaPerDay.ConvertFrom(1.0, Unit.FromIndex(m_demandDensityPerCapitaUnit));
			double scaleFactor = Unit.FromIndex(m_flowUnit).ConvertFrom(1.0, Unit.LitersPerDay) * squareMetersPerArea * personsPerSquareMeter * litersPerDayPerCapita;

			IDictionary resultCache = new Hashtable();
			while (m_serviceAreaLayer.MoveNext())
			{
				bool cancel = false;
				CalculationUpdateStep(ref cancel);
				if (cancel)
					return false;

				int nodeID = m_serviceAreaLayer.GetInt32Value(m_nodeField);
				m_populationLayer.BeginFilter(new SpatialFilterContext(m_serviceAreaLayer, SpatialFilterRelationType.Intersects), true);
				try
				{
					while (m_populationLayer.MoveNext())
					{
						// Types not in the list, and null, are counted under the first type.
						int typeIndex = Math.Max(0, Array.IndexOf(uniqueTypes, Convert.ToString(m_populationLayer.GetObjectValue(m_populationDensityTypeField))));
						double population = m_populationLayer.GetIntersectionAreaWith(m_serviceAreaLayer) * m_populationLayer.GetDoubleValue(m_populationDensityField);
						AddNodeDemand(resultCache, nodeID, typeIndex, uniqueTypes.Length, population * m_densities[typeIndex] * scaleFactor, pResult);
					}
				}
				finally
				{
					m_populationLayer.EndFilter();
				}
			}

			SetNodeResults(pResult, uniqueTypes, resultCache);
			CalculationFinished();
			return true;
		}

		protected override void InitializeEngineImp()
		{
			m_serviceAreaLayer.InitializeDataLater(m_nodeField);
			m_populationLayer.InitializeDataLater(m_populationDensityTypeField);
		}
	}
}
