/*
 * Computes the "LandaVioion" field for every link at one time step and passes every other field to
 * the base broker. The time step index is first mapped to seconds and link flows are read at that
 * time. Each flow is then turned into a string keyed by the link's numeric ID. The
 * WaterDataConnection property casts the shared result connection, so this field works only when
 * that connection is a WaterResultDataConnection.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System;
    using System.Collections;
    using System.Globalization;
	using System.Windows.Forms;
	using Syrofen.Calculations;
	using Syrofen.Calculations.Pressure;
	using Syrofen.Calculations.Pressure.NumericalEngine;
    using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Support;

	#region WaterStandardResultRecordDataBroker

	/// <summary>
	/// Record broker for standard water results; only the "LandaVioion" field is computed here,
	/// every other field falls through to the base broker.
	/// </summary>
	public sealed class WaterStandardResultRecordDataBroker
			: StandardResultRecordDataBrokerBase {

		public WaterStandardResultRecordDataBroker(IResultDataConnection resultDataConnection)
				: base(resultDataConnection) {
		}

	    public sealed override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep) {
	        if (fieldTypeName.Equals("LandaVioion")) {
	            // Element ID 0 is passed to get the reader. A null reader gives an empty map
	            // rather than a call to the base broker.
	            PressureResultsReader resultsReader = WaterDataConnection.OutputReader(scenarioID, 0);
                if (resultsReader == null) {
                    return new HmIDToObjectHashtable();
                }

                int timeStepInSeconds = TimeStepInSecondsForIndex(scenarioID, timeStep);
                string[] linkIDs = resultsReader.LinkIDs;
                // The flows are indexed with the same i as linkIDs, so the two arrays must line up
                // one to one.
                double[] flowQuantities = resultsReader.GetFlowsForAllLinks(timeStepInSeconds);
                int linkCount = linkIDs.Length;

                IHmIDToObjectDictionary hmIDToObjectHashtable;
                // Above ChunkyHmIDToObjectHashtable's item threshold a chunked table is built;
                // otherwise a plain hashtable sized to the link count is used.
                if (linkCount > ChunkyHmIDToObjectHashtable.LargeObjectHeapItemsThreshold) {
                    hmIDToObjectHashtable = new ChunkyHmIDToObjectHashtable(linkCount);
                    
                } else {
                    hmIDToObjectHashtable = new HmIDToObjectHashtable(linkCount);
                }
                for (int i = 0; i < linkIDs.Length; i++) {
                    int linkInt = 0;
                    try {
                        // An ID that fails to parse as an invariant-culture integer, or that
                        // parses to 0, is left out of the map. A repeated ID keeps the value from
                        // its last flow.
                        linkInt = int.Parse(linkIDs[i], CultureInfo.InvariantCulture.NumberFormat);
                    } catch (Exception) {
                        linkInt = 0;
                    }

                    if ((linkInt) != 0) {
                        string flowDir = WaterDataConnection.GetLandaVioionBasic(flowQuantities[i]).ToString();
                        hmIDToObjectHashtable[linkInt] = flowDir;
                    }
                }
	            return hmIDToObjectHashtable;
	        }
	        return base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
	    }

	    protected int TimeStepInSecondsForIndex(int scenarioID, int timeStepIndex) {
            // The -1 argument asks for this scenario's step times. An index at or past the end
            // gives 0 seconds, and the cast truncates, so 3600.9 becomes 3600.
            double[] resStepsInSec = ((IPressureResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID, -1);
            if (timeStepIndex >= resStepsInSec.Length) {
                return 0;
            }

            return (int)resStepsInSec[timeStepIndex];
        }

        protected WaterResultDataConnection WaterDataConnection {
    		get { return (WaterResultDataConnection)ResultDataConnection; }
	    }
	}

	#endregion
}
