/*
 * Serves scenario-wide run summary values from a scenario's dynamic output reader, ignoring the
 * element ID and time step. An open reader maps each known field name to a summary value. A closed
 * reader gives NaN for every name except the run-completed time, which gets a fixed DateTime.
 */
using System;
using System.IO;
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public sealed class ScenarioResultRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var reader = FLDResultDataConnection.OutputReader(scenarioID);
			if (reader.IsOpen())
			{
				switch (fieldTypeName)
				{
					case "HmiScenarioResultRecord_ContinuityError":
						return reader.Summary.ContinuityError;
					case "HmiScenarioResultRecord_TotalNRIterations":
						return reader.Summary.TotalNRIterations;
					case "HmiScenarioResultRecord_TotalSystemOutflowVolume":
						return reader.Summary.TotalOutflowVolume;
					case "HmiScenarioResultRecord_TotalSystemVolumeChange":
						return reader.Summary.TotalVolumeChange;
					case "HmiScenarioResultRecord_TotalSystemOverflowVolume":
						return reader.Summary.TotalOverflowVolume;
					case "HmiScenarioResultRecord_TotalInflowVolume":
						return reader.Summary.TotalInflowVolume;
					case "HmiScenarioResultRecord_TotalGutterVolumeChange":
					// These two names have no summary value behind them and give NaN even when the
					// reader is open.
					case "HmiScenarioResultRecord_ElapsedTime":
						return Double.NaN;
					case "HmiScenarioResultRecord_RunCompleted":
						// The run completion time is taken as the output file's last write time.
						var fi = new FileInfo(reader.FileName);
						return fi.LastWriteTime;
					case "HmiScenarioResultRecord_TotalInfiltrationVolume":
						return reader.Summary.TotalInfiltrationVolume;
					// Unknown names throw only while the reader is open; a closed reader returns
					// NaN for them.
					default:
						throw new IndexOutOfRangeException();
				}
			}
			else
			{
				if (fieldTypeName == "HmiScenarioResultRecord_RunCompleted")
				{
					return new DateTime(2000, 1, 1);
				}
				else
				{
					return double.NaN;
				}
			}
		}

		/// <summary>
		/// No summary value varies over time, so every field gets the scenario's NaN array.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			return NaNDoubleArray(scenarioID);
		}

		public ScenarioResultRecordDataBroker(FLDResultDataConnection resultDataConnection)
			: base(resultDataConnection, "HmiScenarioResultRecord")
		{
		}
	}
}
