using System;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Result broker for pipe links. It serves the "IdahoPipeResults" field group and overrides the
    /// statistics for absolute flow and velocity.
    /// </summary>
    public class WaterLinkRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        public WaterLinkRecordDataBroker(Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPipeResults")
        {
        }

        /// <summary>
        /// Returns one value per requested statistic, in the same order as statTypes. Any other
        /// field falls through to the base class.
        /// </summary>
        protected override double[] GetMinAndMax(
            int scenarioID,
            Syrofen.Support.Support.HmIDCollection domainElementTypeIDs,
                string fieldTypeName, Syrofen.Domain.StatisticType[] statTypes)
        {
            // Statistics cover the whole scenario, so the reader is requested with element ID 0
            // rather than a specific element.
            PressureResultsReader reader = 
                WaterDataConnection.OutputReader(scenarioID, 0);

            if (reader != null)    // Results present.
            {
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
                // With no results for the scenario, every requested statistic is reported as NaN,
                // so the array length still matches statTypes.
                double[] NaNs = new double[statTypes.Length];

                for (int i = 0; i < statTypes.Length; i++)
                {
                    NaNs[i] = double.NaN;
                }

                return NaNs;
            }
        }

        private double[] GetMinAndMaxFlows(
            PressureResultsReader reader, Syrofen.Domain.StatisticType[] statTypes)
        {
            // Slots for statistic types other than Minimum and Maximum are left at the array
            // default of 0.
            double[] values = new double[statTypes.Length];

            double max;
            double min;
            reader.GetMinAndMaxFlows(out min, out max);

            // Each statistic keeps its position in statTypes, so a caller can request the values
            // in any order, or ask for the same one twice.
            for (int i = 0; i < statTypes.Length; i++)
            {
                Syrofen.Domain.StatisticType statType = statTypes[i];
                if (statType == Syrofen.Domain.StatisticType.Minimum)
                {
                    values[i] = max;
                }
                else if (statType == Syrofen.Domain.StatisticType.Maximum)
                {
                    values[i] = min;
                }
            }
            return values;
        }

        private double[] GetMinAndMaxVelocities(
            PressureResultsReader reader, Syrofen.Domain.StatisticType[] statTypes)
        {
            // Slots for statistic types other than Minimum and Maximum are left at the array
            // default of 0.
            double[] values = new double[statTypes.Length];

            double max;
            double min;
            reader.GetMinAndMaxVelocities(out min, out max);

            for (int i = 0; i < statTypes.Length; i++)
            {
                Syrofen.Domain.StatisticType statType = statTypes[i];
                if (statType == Syrofen.Domain.StatisticType.Minimum)
                {
                    values[i] = max;
                }
                else if (statType == Syrofen.Domain.StatisticType.Maximum)
                {
                    values[i] = min;
                }
            }
            return values;
        }

        private double GetShearStress(PressureResultsReader reader, string linkId, double rendatiaStart, double rendatiaStop)
        {
             double diffInRendatia = Math.Abs(rendatiaStop - rendatiaStart);
             // The head difference is taken as an absolute value, so the result does not depend on
             // flow direction.
             double gradient = diffInRendatia / reader.GetLinkLength(linkId);
             double weightGradient = reader.LiquidSpecificGravity * 9.8066f * 1000d * gradient;
             double shearStress = reader.GetLinkDiameter(linkId) * 0.0254f * 0.25 * weightGradient;
            
            return shearStress;
        }

        private static double PSI_TO_PA = 6894.757;
        private static double FEET_TO_M = .3048;
    }
}
