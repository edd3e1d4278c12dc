/*
 * Serves pipe results from a pressure results reader. It returns time series per pipe for
 * discharge, absolute flow, velocity, headloss, status and shear stress, and scenario-wide minimum
 * and maximum for flow and velocity. Each call gets a reader for the scenario from
 * WaterDataConnection, checks that it exists, then picks a branch by comparing the field type name
 * exactly. Names not handled here go to the base class for min and max, or to NaNDoubleArray for
 * time series. Shear stress is derived from the hydraulic grades at the pipe's two end nodes, its
 * length, its diameter and the liquid's specific gravity.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    public class WaterLinkRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        /// <summary>
        /// Registers under "IdahoPipeResults", the prefix that every field name matched below
        /// starts with.
        /// </summary>
        public WaterLinkRecordDataBroker(Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPipeResults")
        {
        }

        protected override double[] GetMinAndMax(
            int scenarioID,
            Syrofen.Support.Support.HmIDCollection domainElementTypeIDs,
                string fieldTypeName, Syrofen.Domain.StatisticType[] statTypes)
        {
            // Asks for the reader with element ID 0; the extremes come from the reader as a whole,
            // not from one pipe.
            PressureResultsReader reader = 
                WaterDataConnection.OutputReader(scenarioID, 0);

            if (reader != null)    // Results present.
            {
                // String.Equals here is an exact, case-sensitive match. Discharge, headloss and
                // any other pipe field go to the base implementation.
                if (fieldTypeName.Equals("IdahoPipeResults_PipeAbsoluteFlow"))
                {
                    return GetMinAndMaxFlows(reader, statTypes);
                }
                else if (fieldTypeName.Equals("IdahoPipeResults_PipeVelocity"))
                {
                    return GetMinAndMaxVelocities(reader, statTypes);
                }
                else
                {
                    return base.GetMinAndMax(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes);
                }
            }
            else                    // No results.
            {
                // Without results, every requested statistic is NaN, one slot per entry of
                // statTypes, so the result lines up index by index with the request.
                double[] NaNs = new double[statTypes.Length];

                for (int i = 0; i < statTypes.Length; i++)
                {
                    NaNs[i] = double.NaN;
                }

                return NaNs;
            }
        }

        /// <summary>
        /// Returns an array parallel to statTypes. Minimum slots get the reader's minimum flow and
        /// Maximum slots its maximum. Any other statistic type keeps 0, the array default; for
        /// example {Maximum, Minimum} gives {max, min}.
        /// </summary>
        private double[] GetMinAndMaxFlows(
            PressureResultsReader reader, Syrofen.Domain.StatisticType[] statTypes)
        {
            double[] values = new double[statTypes.Length];

            double max;
            double min;
            reader.GetMinAndMaxFlows(out min, out max);

            for (int i = 0; i < statTypes.Length; i++)
            {
                Syrofen.Domain.StatisticType statType = statTypes[i];
                if (statType == Syrofen.Domain.StatisticType.Minimum)
                {
                    values[i] = min;
                }
                else if (statType == Syrofen.Domain.StatisticType.Maximum)
                {
                    values[i] = max;
                }
            }
            return values;
        }

        /// <summary>
        /// Same slot mapping as GetMinAndMaxFlows, using the reader's velocity extremes.
        /// </summary>
        private double[] GetMinAndMaxVelocities(
            PressureResultsReader reader, Syrofen.Domain.StatisticType[] statTypes)
        {
            double[] values = new double[statTypes.Length];

            double max;
            double min;
            reader.GetMinAndMaxVelocities(out min, out max);

            for (int i = 0; i < statTypes.Length; i++)
            {
                Syrofen.Domain.StatisticType statType = statTypes[i];
                if (statType == Syrofen.Domain.StatisticType.Minimum)
                {
                    values[i] = min;
                }
                else if (statType == Syrofen.Domain.StatisticType.Maximum)
                {
                    values[i] = max;
                }
            }
            return values;
        }

        /// <summary>
        /// Stress = diameter × 0.0254 × 0.25 × (SG × 9.8066 × 1000 × gradient), where gradient is
        /// the absolute grade difference divided by link length. Math.Abs makes the direction
        /// between the ends irrelevant. Example: grades 10 and 8, length 100, SG 1 and diameter 10
        /// give gradient 0.02, weight gradient about 196.1 and stress about 12.45. A zero length
        /// gives infinity, or NaN when the grades are equal.
        /// </summary>
        private double GetShearStress(PressureResultsReader reader, string linkId, double rendatiaStart, double rendatiaStop)
        {
             double diffInRendatia = Math.Abs(rendatiaStop - rendatiaStart);
             double gradient = diffInRendatia / reader.GetLinkLength(linkId);
             double weightGradient = reader.LiquidSpecificGravity * 9.8066f * 1000d * gradient;
             double shearStress = reader.GetLinkDiameter(linkId) * 0.0254f * 0.25 * weightGradient;
            
            return shearStress;
        }

        /// <summary>
        /// GetValuesOverTime multiplies both end grades by FEET_TO_M before computing stress and
        /// divides the stress by PSI_TO_PA afterwards.
        /// </summary>
        private static double PSI_TO_PA = 6894.757;
        private static double FEET_TO_M = .3048;

        /// <summary>
        /// Returns NaNDoubleArray when there are no results, when the link ID is unknown to the
        /// reader, or when no branch matches the field name.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            string linkId = elementID.ToString();

            if (reader != null && reader.LinkIDExists(linkId))
            {
                if (fieldTypeName.Equals("IdahoPipeResults_PipeDischarge"))
                    return reader.GetFlowsForAllTimeSteps(linkId);
                if (fieldTypeName.Equals("IdahoPipeResults_PipeAbsoluteFlow"))
                {
                    // Takes the absolute value at every step, so the sign of each discharge is
                    // dropped.
                    double[] flows = reader.GetFlowsForAllTimeSteps(linkId);
                    for (int i = 0; i < flows.Length; i++)
                        flows[i] = Math.Abs(flows[i]);
                    return flows;
                }
                if (fieldTypeName.Equals("IdahoPipeResults_PipeVelocity"))
                    return reader.GetVelocitiesForAllTimeSteps(linkId);
                if (fieldTypeName.Equals("IdahoPipeResults_PipeHeadloss"))
                    return reader.GetHeadlossesForAllTimeSteps(linkId);
                if (fieldTypeName.Equals("IdahoPipeResults_PipeStatus"))
                {
                    // Statuses arrive as doubles and each goes through GetPipeStatusFrom, so this
                    // field returns an int array rather than a double array.
                    double[] statuses = reader.GetStatusesForAllTimeSteps(linkId);
                    int[] pipeStatuses = new int[statuses.Length];
                    for (int i = 0; i < statuses.Length; i++)
                        pipeStatuses[i] = GetPipeStatusFrom(statuses[i]);
                    return pipeStatuses;
                }
                if (fieldTypeName.Equals("IdahoPipeResults_PipeShearStress"))
                {
                    string startNode = null, stopNode = null;
                    // Both end nodes must resolve. If either lookup fails, control falls through
                    // to the NaN result.
                    if (GetLinkStartNode(elementID, reader, ref startNode) && GetLinkStopNode(elementID, reader, ref stopNode))
                    {
                        double[] starts = reader.GetHydraulicGradesForAllTimeSteps(startNode);
                        double[] stops = reader.GetHydraulicGradesForAllTimeSteps(stopNode);
                        // The output length follows the start node's series, so the stop node's
                        // series must be at least as long.
                        double[] stresses = new double[starts.Length];
                        for (int i = 0; i < starts.Length; i++)
                            stresses[i] = GetShearStress(reader, linkId, starts[i] * FEET_TO_M, stops[i] * FEET_TO_M) / PSI_TO_PA;
                        return stresses;
                    }
                }
            }
            return NaNDoubleArray(scenarioID);
        }
    }
}
