/*
 * Supplies AASHTO headloss results over time for one gravity node, reading through the scenario's
 * gravity output reader. GetValuesOverTime gets that reader from the result data connection. It
 * sends extended-period readers to GetValuesOverTimeEPS and any other reader to
 * GetValuesOverTimeSS, while a closed reader or an unknown node gets NaNDoubleArray. The
 * steady-state path returns one-element arrays from GetValue at time step 0. The EPS path expands
 * stored hydraulic series onto the connection's uber time steps. Controlling pipe fields come back
 * as int arrays and the remaining headloss quantities as double arrays.
 */
using System;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerAashtoHeadlossNodeRecordDataBroker : StormSewer.Domain.AashtoHeadlossNodeRecordDataBroker
    {
        #region Constructors
        public SewerAashtoHeadlossNodeRecordDataBroker(StormSewer.Domain.GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns an array of field values (across all time steps) for one given element of the element type associated with a class that derives from this class.
        /// </summary>
        /// <param name="elementID">The ID of the element for which results are desired.</param>
        /// <param name="scenarioID">The ID of the scenario for which results are desired.</param>
        /// <param name="fieldTypeName">The result field type for which results are desired.</param>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // The cast expects the connection to hand back an IGravityOutputReaderWrapper; any
            // other type throws InvalidCastException. The wrapper then yields the reader for the
            // same scenario.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            // A closed reader, or a node the reader does not recognise, falls through to
            // NaNDoubleArray rather than throwing.
            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                // Any reader that is not a SewerGravityEPSOutputReader is treated as steady-state,
                // with one value per field.
                if (outputReader is SewerGravityEPSOutputReader)
                    return GetValuesOverTimeEPS(elementID, scenarioID, fieldTypeName, outputReader);
                else
                    return GetValuesOverTimeSS(elementID, scenarioID, fieldTypeName, outputReader);
            }
            return NaNDoubleArray(scenarioID);
        }
        /// <summary>
        /// Each value comes from the inherited GetValue at time step 0 and is wrapped as a
        /// one-element array, so the caller receives the single steady-state result in the same
        /// array shape as a time series.
        /// </summary>
        public System.Array GetValuesOverTimeSS(int elementID, int scenarioID, string fieldTypeName, GravityOutputReaderBase outputReader)
        {
            switch (fieldTypeName)
            {

                // we should not store the data over the time. so we just call the value to get it.
                case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
                case "GVFAashtoHeadlossResults_ContractionLoss":
                case "GVFAashtoHeadlossResults_BendLossPipeAngle":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_BendLossCoefficient":
                case "GVFAashtoHeadlossResults_BendLoss":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
                case "GVFAashtoHeadlossResults_ExpansionLoss":
                case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
                case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
                case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
                case "GVFAashtoHeadlossResults_AdjustedHeadloss":
                case "GVFAashtoHeadlossResults_BendLossConduitFlow":
                    // The double cast requires GetValue to return a boxed double for these names;
                    // any other boxed type throws InvalidCastException.
                    return new double[] { (double)this.GetValue(elementID, scenarioID, fieldTypeName, 0) };
                case "GVFAashtoHeadlossResults_BendLossControllingPipe":
                case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
                    // Controlling pipe fields hold integer values, so they are unboxed as int.
                    return new int[] { (int)this.GetValue(elementID, scenarioID, fieldTypeName, 0) };
                case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
                    // GetValue returns this flag as a bool, as the EPS series holds it.
                    return new bool[] { (bool)this.GetValue(elementID, scenarioID, fieldTypeName, 0 )};
                default:
                    {
                        // Unrecognised field names yield a single NaN instead of throwing.
                        return new double[] { Double.NaN };
                    }
            }
        }
        public System.Array GetValuesOverTimeEPS(int elementID, int scenarioID, string fieldTypeName, GravityOutputReaderBase outputReader)
        {
            // Only the length of the uber time step series is used here, and it fixes the output
            // length at one entry per uber step. The cast requires the connection to be a
            // ZendadexResultDataConnection.
            double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
            int uberTimeStepsCount = uberTimeSteps.Length;
            int hydTimeStepsCount = 1;
            if (outputReader is SewerGravityEPSOutputReader)
                hydTimeStepsCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;


            switch (fieldTypeName)
            {
                case "GVFAashtoHeadlossResults_BendLossControllingPipe":
                case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
                    {
                        // The stored hydraulic series is read once per call and then remapped by
                        // index below, since an uber step may have no hydraulic step or share one
                        // with neighbouring steps.
                        int[] hydRes = outputReader.GetInt32sOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
                        int[] res = new int[uberTimeStepsCount];
                        if (hydRes == null)
                        {
                            // A missing series gives an all-zero array of the uber step length.
                            return new int[uberTimeStepsCount];
                        }
                        for (int i = 0; i < uberTimeStepsCount; i++)
                        {
                            // The mapping is asked afresh for every uber step. Example: if uber
                            // steps 0 to 3 map to -1, 0, 0, 1, the result is {0, hydRes[0],
                            // hydRes[0], hydRes[1]}, so one hydraulic value can fill several uber
                            // steps.
                            int index = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                            if (index == -1)
                            {
                                // -1 means no hydraulic step corresponds to this uber step, and 0
                                // fills that slot.
                                res[i] = 0;
                            }
                            else
                            {
                                res[i] = hydRes[index];
                            }
                        }
                        return res;
                    }
                case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
                    {
                        int[] hydRes = outputReader.GetInt32sOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
                        bool[] res = new bool[uberTimeStepsCount];
                        if (hydRes == null)
                        {
                            return new int[uberTimeStepsCount];
                        }
                        for (int i = 0; i < uberTimeStepsCount; i++)
                        {
                            int index = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                            if (index == -1)
                            {
                                // Uber steps with no matching hydraulic step read as false.
                                res[i] = false;
                            }
                            else
                            {
                                res[i] = hydRes[index]==0;
                            }
                        }
                        return res;
                    }
                case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
                case "GVFAashtoHeadlossResults_ContractionLoss":
                case "GVFAashtoHeadlossResults_BendLossPipeAngle":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_BendLossCoefficient":
                case "GVFAashtoHeadlossResults_BendLoss":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
                case "GVFAashtoHeadlossResults_ExpansionLoss":
                case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
                case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
                case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
                case "GVFAashtoHeadlossResults_AdjustedHeadloss":
                case "GVFAashtoHeadlossResults_BendLossConduitFlow":
                // Every named double field, and any unrecognised name, shares this path and reads
                // doubles over time.
                default:
                    {
                        double[] hydRes = outputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
                        double[] res = new double[uberTimeStepsCount];
                        if (hydRes == null)
                        {
                            // A missing series falls back to NaNDoubleArray for the scenario, the
                            // same result as a closed reader.
                            return NaNDoubleArray(scenarioID);
                        }
                        for (int i = 0; i < uberTimeStepsCount; i++)
                        {
                            int index = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                            if (index == -1)
                            {
                                res[i] = Double.NaN; // not a number, should be handled in the UI.
                            }
                            else
                            {
                                // Hydraulic values are copied as stored, with no interpolation
                                // between steps.
                                res[i] = hydRes[index];
                            }
                        }
                        return res;
                    }
            }
        }
        #endregion
    }
}
