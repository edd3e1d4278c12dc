/*
 * Returns node demand results, either for many nodes at one time step or for one node over time.
 * The batch path compares the scenario's cached node ID map with the request size to choose
 * between looping per element in the base class and reading all node demands at once to look up
 * each ID. An empty request or a missing reader gives NaN values, and any field other than node
 * demand throws IndexOutOfRangeException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class WaterDemandNodeRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterDemandNodeRecordDataBroker(IResultDataConnection resultDataConnection) 
			: base(resultDataConnection,"IdahoDemandNodeResults")
		{
		}

		public sealed override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID,
			string fieldTypeName, int timeStep)
		{
			if(elementIDs.Count > 0)
			{
				// The first ID picks the output reader, so every ID in the request is read through
				// that one reader.
				PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementIDs[0]);
				if (reader != null)
				{
					IHmIDToObjectDictionary cachedNodeIDMap =
						WaterDataConnection.CachedNodeIDMap(scenarioID);

					if (ShouldGetValuesIndividually(cachedNodeIDMap.Count, elementIDs.Count))
					{
						return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
					}
					else
					{
						// Converts the step index to seconds, because the reader call here takes
						// time in seconds.
						int timeStepInSeconds = TimeStepInSecondsForIndex(scenarioID, 0, timeStep);
						if (fieldTypeName.Equals("IdahoDemandNodeResults_NodeDemand"))
						{
							double[] valuesOverTime =
								reader.GetDemandsForAllNodes(timeStepInSeconds);
							return LookupValuesForElementIDs(elementIDs, timeStepInSeconds,
							                                 cachedNodeIDMap, valuesOverTime);
						}
					}
					throw new IndexOutOfRangeException();
				}
			}
			return NaNDoubleHashtable(elementIDs);
		}
		public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if (reader != null)
			{
				if (reader.NodeIDExists(elementID.ToString()))
				{
					if (fieldTypeName.Equals("IdahoDemandNodeResults_NodeDemand"))
					{
						return 
                            reader.GetDemandsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
					throw new IndexOutOfRangeException();
				}
			}
			return NaNDoubleArray(scenarioID);
		}
	}
}
