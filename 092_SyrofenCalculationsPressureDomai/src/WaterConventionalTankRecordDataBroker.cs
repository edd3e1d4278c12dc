/*
 * Classifies a tank's state at each time step from pressure engine results. GetValuesOverTime
 * reads the tank's minimum and maximum elevations from the domain element manager picked by
 * GetTankDomainElementType, pairs each step's demand with its hydraulic grade, and passes both to
 * GetTankStatus. Any other field name, a missing reader or an unknown node returns a NaN array.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Pressure.Domain
{
	public class WaterConventionalTankRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		/// <summary>
		/// Lets subclasses register under their own broker name.
		/// </summary>
		public WaterConventionalTankRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{
		}

		public WaterConventionalTankRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoConventionalTankResults")
		{
		}
		
		/// <summary>
		/// Returns a fixed type here; overriding it changes which manager supplies the elevation
		/// fields.
		/// </summary>
		protected virtual int GetTankDomainElementType(int elementID)
		{
			return 52;
		}

		/// <summary>
		/// The flow tests come first, so a tank at its maximum elevation with a demand of -0.5
		/// still reports Filling. The grade tests run only when demand lies within 0.0001 of zero,
		/// with Full checked before Empty at a 1e-05 tolerance, and anything else is Balanced.
		/// </summary>
		private int GetTankStatus(double inflow, double hydraulicGrade, double minElevation, double maxElevation)
		{
			// filling
			if (inflow < -0.0001)
				return (int)TankReveresAnalyzeOptions.Filling;
			// emptying
			if (inflow > 0.0001)
				return (int)TankReveresAnalyzeOptions.Emptying;
			// full
			if (Math.Abs(hydraulicGrade - maxElevation) < 1e-05)
				return (int)TankReveresAnalyzeOptions.Full;
			// empty
			if (Math.Abs(hydraulicGrade - minElevation) < 1e-05)
				return (int)TankReveresAnalyzeOptions.Empty;
			// balanced
			return (int)TankReveresAnalyzeOptions.Balanced;
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			string tankId = elementID.ToString();

			if (reader != null && reader.NodeIDExists(tankId) && fieldTypeName.Equals("IdahoConventionalTankResults_TankStatus"))
			{
				IDomainElementManager tanks = ResultDataConnection.DomainDataSet.DomainElementManager(GetTankDomainElementType(elementID));
				double minElevation = Convert.ToDouble(tanks.DomainElementField("Physical_TankMinimumElevation", "Physical").GetValue(elementID));
				double maxElevation = Convert.ToDouble(tanks.DomainElementField("Physical_TankMaximumElevation", "Physical").GetValue(elementID));
				double[] demands = reader.GetDemandsForAllTimeSteps(tankId);
				double[] grades = reader.GetHydraulicGradesForAllTimeSteps(tankId);
				int[] statuses = new int[grades.Length];
				for (int i = 0; i < grades.Length; i++)
					statuses[i] = GetTankStatus(demands[i], grades[i], minElevation, maxElevation);
				return statuses;
			}
			return NaNDoubleArray(scenarioID);
		}
	}
}
