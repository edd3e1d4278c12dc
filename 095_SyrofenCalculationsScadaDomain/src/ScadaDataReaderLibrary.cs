/*
 * Turns a scenario's time steps, stored as seconds from the scenario start, into absolute DateTime
 * values; the element record broker uses them to read historical SCADA series at every step.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using ScadaReader = Syrofen.Calculations.Scada.ScadaReader;
using System;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Scada.Domain
{
	internal static class ScadaDataReaderLibrary
	{
		// Public Methods (1) 

		public static DateTime[] GetTimeStepTimes(IResultDataConnection resultDataConnection, int scenarioId)
		{
			double[] timeStepsInSeconds = resultDataConnection.TimeStepsInSeconds(scenarioId);
			int length = timeStepsInSeconds.Length;
			DateTime[] result = new DateTime[length];
			DateTime scenarioStartDateTime = resultDataConnection.GetScenarioStartDateTime(scenarioId);
			for (int i = 0; i < length; i++)
			{
				// Each step is an offset from the start, e.g. steps [0, 900] give the start itself
				// and the start plus 15 minutes.
				result[i] = scenarioStartDateTime.AddSeconds(timeStepsInSeconds[i]);
			}
			return result;
		} // GetTimeStepTimes()
	} // class ScadaDataReaderLibrary
} // namespace Syrofen.Calculations.Scada.Domain
