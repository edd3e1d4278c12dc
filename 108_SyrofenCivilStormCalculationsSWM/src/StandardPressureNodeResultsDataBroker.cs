/*
 * Serves pressure-junction results: pressure head reported as the node depth in the SWMM output,
 * and pressure converted from that depth to pounds per square inch. Both methods require the
 * scenario's output to be open and the element to be a mapped node, and they translate the element
 * ID into a node index. Otherwise, or for an unknown field name, they return NaN or a NaN array.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardPressureNodeResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public StandardPressureNodeResultsDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "PressureJunctionResults")
        {
        }
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

                float depth;
                float flooding;
                float lateralInflow;
                float hydraulicGrade;
                float totalInflow;
                float velocity;
                float[] nodeResults;
                // Fills every node output for the step; only the depth is used by the cases below.
                outputReader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out depth, out lateralInflow, out totalInflow, out flooding, out hydraulicGrade, out velocity, out nodeResults);

                switch (fieldTypeName)
                {
                    case "PressureJunctionResults_PressureHead":
                        // Pressure head is the raw depth value from the output, widened to double.
                        return (double)depth;
                    case "PressureJunctionResults_Pressure":
                        return GetPressure(depth);
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                float[] depths = outputReader.DynamicResults.NodeResult.GetDepthOverTime(nodeIndex);
                switch (fieldTypeName)
                {
                    case "PressureJunctionResults_PressureHead":
                        // Uses the base class conversion so the head series comes back as doubles,
                        // like the pressure series.
                        return FloatArrayToDoubleArray(depths);
                    case "PressureJunctionResults_Pressure":
                        return GetPressures(depths);
                    default:
                        // An unknown field name gives the NaN array here rather than an exception.
                        return NaNDoubleArray(scenarioID);
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Multiplying depth by 62.4, the unit weight of water in lb/ft³, gives lb/ft², and
        /// dividing by 144 in² per ft² gives psi. For example, 10 ft becomes 624 psf, which is
        /// about 4.33 psi.
        /// </summary>
        private double GetPressure(float depth)
        {
            double p =(double)depth * 62.4;  // lbs per square foot
            return p / 144; // lbs per square inch
        }

        /// <summary>
        /// Converts each depth with GetPressure, so the output array has the same length as the
        /// input.
        /// </summary>
        private double[] GetPressures(float[] depths)
        {
            double[] pressures = new double[depths.Length];
            for (int i = 0; i < depths.Length; i++)
            {
                pressures[i] = GetPressure(depths[i]);
            }
            return pressures;
        }
    }
}
