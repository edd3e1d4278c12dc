/*
 * Reports alert status results for elements. Every time series query answers with an array holding
 * AlertStatus.None at each of the scenario's time steps, sized from the result connection's time
 * step list.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public class WaterAlertsRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterAlertsRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoAlertsResults")
		{
		}
		/// <summary>
		/// The length equals the scenario's time step count, and elements start at 0, the int
		/// default.
		/// </summary>
		private int[] EmptyIntArray(int scenarioID)
		{
			return new int[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
		}
		/// <summary>
		/// Overwrites each slot of that array with AlertStatus.None, so a scenario with 24 time
		/// steps yields 24 None values and one with zero time steps yields an empty array.
		/// </summary>
		private int[] NoneIntArray(int scenarioID)
		{
			int[] noAlertStatus = EmptyIntArray(scenarioID);
			int i = 0;
			for (; i < noAlertStatus.Length; i++)
			{
				noAlertStatus[i] = (int)AlertStatus.None;
			}
			return noAlertStatus;
		}
		private int GetAlertStatusFrom(Object status)
		{
			switch ((AlertStatus)status)
			{
				case AlertStatus.High:
					return (int)AlertStatus.High;
				case AlertStatus.Low:
					return (int)AlertStatus.Low;
				case AlertStatus.NoData:
					return (int)AlertStatus.NoData;
				case AlertStatus.None:
				default:
					return (int)AlertStatus.None;
			}
		}

		private int GetAlertStatusFrom(int status)
		{
			switch (status)
			{
				case (int)AlertStatus.High:
					return (int)AlertStatus.High;
				case (int)AlertStatus.Low:
					return (int)AlertStatus.Low;
				case (int)AlertStatus.NoData:
					return (int)AlertStatus.NoData;
				case (int)AlertStatus.None:
				default:
					return (int)AlertStatus.None;
			}
		}

		// No alert is defined for the engine here (see the alert manager's stand-in), so no element
		// ever has an alert status over time.
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			return NoneIntArray(scenarioID);
		}
	}
}
