/*
 * Returns valve link results over time from a scenario's pressure results reader. These are flow
 * and its magnitude, velocity, headloss, a pressure loss derived from headloss, grades and
 * pressures at the directed from and to nodes, and integer control status codes. GetValuesOverTime
 * requires the element to exist as a link, formats IDs with the invariant culture and picks the
 * series by field name. A missing reader or link, or an unrecognised field name, gives the NaN
 * array.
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
    /// This is used for ids that return results for a water valve.
    /// </remarks>
    // *****************************************************************
    public sealed class WaterValveRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Constructor
        // ***********************************************************************
        public WaterValveRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoValveResults")
        {
        }
        #endregion

        #region PublicOverrideMethods
        // ***********************************************************************
        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null)
            {
                // The element must exist as a link in this reader; otherwise, as with a missing
                // reader, the result is the NaN array.
                if (reader.LinkIDExists(elementID.ToString(CultureInfo.InvariantCulture)))
                {
                    if (fieldTypeName.Equals("IdahoValveResults_ValveDischarge"))
                    {
                        return reader.GetFlowsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValveVelocity"))
                    {
                        return reader.GetVelocitiesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValveHeadloss"))
                    {
                        return reader.GetHeadlossesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValvePressureLoss"))
                    {
                        // Pressure loss is headloss times the liquid's specific gravity times a
                        // fixed factor, the product being named psiPerFootOfWater; doubling the
                        // specific gravity doubles every loss.
                        double psiPerFootOfWater = (reader.LiquidSpecificGravity * 0.43352750395833334);
                        double[] pressureLoss = reader.GetHeadlossesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                        for (int i = 0; i < pressureLoss.Length; ++i)
                        {
                            // The headloss array from the reader is scaled in place and returned,
                            // so it becomes the pressure loss series itself.
                            pressureLoss[i] = pressureLoss[i] * psiPerFootOfWater;
                        }
                        return pressureLoss;
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_FromHydraulicGrade"))
                    {
                        // Grades and pressures for the valve's ends are read at the from and to
                        // nodes given by the base class's directed lookup.
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ToHydraulicGrade"))
                    {
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeToID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValveFromPressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValveToPressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeToID(elementID).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (fieldTypeName.Equals("IdahoValveResults_ValveAbsoluteFlow"))
                    {
                        double[] discharge = reader.GetFlowsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                        for (int i = 0; i < discharge.Length; ++i)
                        {
                            // Magnitudes only: a reverse flow of -3 and a forward flow of 3 both
                            // report 3.
                            discharge[i] = Math.Abs(discharge[i]);
                        }
                        return discharge;
                    }
                    else if (String.Equals(fieldTypeName, "ValveResultControlStatus"))
                    {
                        double[] flowStatusReports = reader.GetStatusesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                        int[] output = new int[flowStatusReports.Length];
                        // The link type is read once and passed with every status so
                        // GetValveStatusFrom can map the raw value according to that type.
                        int linkType = reader.GetLinkType(elementID.ToString(CultureInfo.InvariantCulture));

                        for (int count = 0; count < flowStatusReports.Length; count++)
                        {
                            output[count] = GetValveStatusFrom(linkType, flowStatusReports[count]);
                        }
                        return output;
                    }
                    else
                    {
                        // An unrecognised field name returns the NaN array rather than throwing.
                        return NaNDoubleArray(scenarioID);
                    }
                }
            }
            return NaNDoubleArray(scenarioID);
        }
        #endregion
    }
}
