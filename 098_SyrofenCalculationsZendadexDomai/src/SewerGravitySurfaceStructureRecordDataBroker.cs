/*
 * Reports whether a gravity structure overflows, at a given step or at any time, from integer
 * flags in the gravity sewer output, where 1 means true. Open readers and known gravity nodes are
 * handled here; anything else returns NaN, and unknown field names throw.
 */
using System;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravitySurfaceStructureRecordDataBroker : GravitySurfaceStructureRecordDataBroker
    {
        //**********************************************************************
        // Constructors
        //**********************************************************************

        public SewerGravitySurfaceStructureRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                // A node without a gravity pipe connection reports false for every field, before
                // the field name is even checked.
                if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                {
                    return false;
                }
                switch (fieldTypeName)
                {
                    case "BasicOverflowingResults_IsOverflowing":
                        // The instantaneous flag is read at the translated hydraulic step; an
                        // unmapped step gives NaN rather than a boolean.
                        int timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

                        if (timeStepIndex == -1)
                        {
                            return double.NaN;
                        }

                        return (outputReader.GetInt32Result(timeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName) == 1);

                    case "BasicOverflowingResults_EverOverflowing":
                        // The ever-overflowing flag is read from a single record: step 0 for
                        // steady-state and the last hydraulic step for EPS, so 25 steps give index
                        // 24.
                        int firstTimeStep = 0;
                        if(outputReader is SewerGravityEPSOutputReader)
                        {
                            int count = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
                            firstTimeStep = count - 1;
                        }
                        return (outputReader.GetInt32Result(firstTimeStep, ElementResultType.GravityNode, elementID, fieldTypeName) == 1);

                    default:
                        // Any other field name is rejected with an exception carrying the name.
                        throw new IndexOutOfRangeException(fieldTypeName);
                }
            }

            return double.NaN;
        }
    }
}
