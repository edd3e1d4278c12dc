/*
 * Returns turbine link results over time, picked by field name from a scenario's pressure results
 * reader. These are flow, absolute flow, headloss, grades and pressures at the directed from and
 * to nodes, and integer control status codes. IDs are formatted with the invariant culture before
 * lookup. A missing reader, an ID absent from the links, or any unrecognised field name gives the
 * NaN array instead of an exception.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Retriever stuff
    /// </summary>
    /// <remarks>
    /// This is used for ids that return results for a water turbine.
    /// </remarks>
    // *****************************************************************
    public sealed class WaterTurbineRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Constructor
        // ***********************************************************************
        public WaterTurbineRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoTurbineResults")
        {
        }
        #endregion

        #region PublicOverrideMethods
        // ***********************************************************************
        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // The reader is chosen per scenario and element; when none is available the NaN array
            // sized for the scenario is returned.
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null)
            {
                // Invariant formatting keeps the ID string the same whatever the current thread's
                // culture.
                if (reader.LinkIDExists(elementID.ToString(CultureInfo.InvariantCulture)))
                {
                    if (fieldTypeName.Equals("IdahoTurbineResults_Discharge"))
                    {
                        return reader.GetFlowsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_Headloss"))
                    {
                        return reader.GetHeadlossesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_FromHydraulicGrade"))
                    {
                        // From and to nodes come from the base class's directed node lookup, so
                        // the ends follow the link direction it reports.
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_ToHydraulicGrade"))
                    {
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeToID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_FromPressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_ToPressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeToID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoTurbineResults_AbsoluteFlow"))
                    {
                        // The reader's signed flows are replaced in place by their magnitudes, so
                        // -7.5 becomes 7.5.
                        double[] discharge = reader.GetFlowsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                        for (int i = 0; i < discharge.Length; ++i)
                        {
                            discharge[i] = Math.Abs(discharge[i]);
                        }
                        return discharge;
                    }
                    else if (String.Equals(fieldTypeName, "ValveResultControlStatus"))
                    {
                        // This field uses the valve control status name; each raw status is mapped
                        // to an integer code by GetValveStatusFrom together with the link type
                        // read once before the loop.
                        double[] flowStatusReports = reader.GetStatusesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                        int[] output = new int[flowStatusReports.Length];

                        int linkType = reader.GetLinkType(elementID.ToString(CultureInfo.InvariantCulture));

                        for (int count = 0; count < flowStatusReports.Length; count++)
                        {
                            output[count] = GetValveStatusFrom(linkType, flowStatusReports[count]);
                        }
                        return output;

                    }
                    else
                    {
                        // An unrecognised field name returns the NaN array rather than throwing
                        // IndexOutOfRangeException.
                        return NaNDoubleArray(scenarioID);
                    }
                }
            }
            return NaNDoubleArray(scenarioID);
        }
        #endregion
    }
}
