using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Result broker for the "BasicHeadlossResults" record: headloss for gravity nodes, conduits
    /// and pressure pipes. Diversion links always give NaN.
    /// </summary>
    [Serializable]
    public class SewerBasicHeadlossResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public SewerBasicHeadlossResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "BasicHeadlossResults")
        {
        }

        /// <summary>
        /// Unlike the flow broker, this method does not open the results, so a closed reader
        /// returns NaN. The time step is translated to a hydraulic index, not a hydrologic one.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

                if (fieldTypeName == "BasicHeadlossResults_Headloss")
                {
                    if (outputReader.IsGravityNodeValid(elementID))
                    {
                        if(hydraulicTimeStepIndex == -1)
                            return double.NaN;

                        // A gravity node reports headloss only when it has a gravity pipe
                        // connection. Otherwise it returns NaN.
                        if(!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                            return double.NaN;
                        
                        return outputReader.GetDoubleResult(hydraulicTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
                    }
                    else if (outputReader.IsConduitValid(elementID))
                    {
                        if (hydraulicTimeStepIndex == -1)
                            return double.NaN;

                        // The untranslated timeStep is passed along too, because the grade line
                        // brokers take caller time steps.
                        return this.GetLinkHeadloss(elementID, timeStep, hydraulicTimeStepIndex, scenarioID, outputReader);
                    }
                    else if (outputReader.IsDiversionLinkValid(elementID))
                    {
                        return double.NaN;
                    }
                    else
                    {
                        //we check pressure results
                        PressureResultsReader presResults = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                        // A pressure link that is not found falls through to NaN at the end.
                        if (presResults != null && presResults.LinkIDExists(elementID.ToString()))
                        {
                            //so the pressure results are the only option left right now, so ask these:
                            IResultRecordDataBroker idaoPipeBroker = ResultDataConnection.ResultRecordDataBroker("IdahoPipeResults");
                            return (double)idaoPipeBroker.GetValue(elementID, scenarioID, "IdahoPipeResults_PipeHeadloss", timeStep);
                        }
                    }
                }
                else
                {
                    return double.NaN;
                }
            }

            return Double.NaN;
        }

        /// <summary>
        /// Headloss is the bounding inflow grade minus the outflow grade. StructureLossMode 0
        /// selects hydraulic grade lines, and any other value selects energy grade lines. For
        /// example, an in grade of 102.5 and an out grade of 101.8 give a headloss of 0.7.
        /// </summary>
        private double GetLinkHeadloss(int elementID, int timeStep, int hydraulicTimeStep, int scenarioID, GravityOutputReaderBase outputReader)
        {
            //we need to calculate headloss based on the structure loss mode - pull up what option we have....
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            IField structureLossMode = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");
            bool loadHydraulicGradeLine = (int)structureLossMode.GetValue(scenario.CalculationOptionsID("IxsalioProductEngine")) == 0;

            //boundingin and boundingout can be our way to specify hydraulic/energy grade lines
            double hgOut = 0.0;
            double hgIn = 0.0;

            if (loadHydraulicGradeLine)
            {
                IResultRecordDataBroker hgLineRecordBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");

                hgOut = (double)hgLineRecordBroker.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
                hgIn = (double)hgLineRecordBroker.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
            }
            else
            {
                IResultRecordDataBroker egLineRecordBroker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");

                hgOut = (double)egLineRecordBroker.GetValue(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", timeStep);
                hgIn = (double)egLineRecordBroker.GetValue(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn", timeStep);
            }

            //compute the bounding headloss
            return hgIn - hgOut;
        }

        /// <summary>
        /// Time series version of GetLinkHeadloss. The result length follows the "in" series, and
        /// the "out" series must be at least as long.
        /// </summary>
        private double[] GetLinkHeadlossOverTime(int elementID, int scenarioID)
        {
            double[] hgIn = null;
            double[] hgOut = null;

            //we need to calculate headloss based on the structure loss mode - pull up what option we have....
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            IField structureLossMode = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");
            bool loadHydraulicGradeLine = (int)structureLossMode.GetValue(scenario.CalculationOptionsID("IxsalioProductEngine")) == 0;

            if (loadHydraulicGradeLine)
            {
                IResultRecordDataBroker hgLineRecordBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
 
                //boundingin and boundingout can be our way to specify hydraulic/energy grade lines
                hgOut = (double[])hgLineRecordBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
                hgIn = (double[])hgLineRecordBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            }
            else
            {
                IResultRecordDataBroker egLineRecordBroker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");

                //boundingin and boundingout can be our way to specify hydraulic/energy grade lines
                hgOut = (double[])egLineRecordBroker.GetValuesOverTime(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
                hgIn = (double[])egLineRecordBroker.GetValuesOverTime(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn");
            }

            //compute the bounding headloss
            double[] retValue = new double[hgIn.Length];
            for (int i = 0; i < hgIn.Length; i++)
            {
                // Only NaN on the "in" side is tested. A NaN on the "out" side still carries
                // through the subtraction.
                if (Double.IsNaN(hgIn[i]))
                    retValue[i] = double.NaN;
                else
                    retValue[i] = hgIn[i] - hgOut[i];
            }
            return retValue;
        }

        /// <summary>
        /// Returns one value per uber time step for EPS readers. Non-EPS readers give a
        /// single-element array taken from step 0.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                //if we aren't the zendadex EPS - then we have no TS to actually try and look these values up in now, so just use the approach in resultRecordDataBrokerBase
                if (!(outputReader is SewerGravityEPSOutputReader))
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };

                if (fieldTypeName == "BasicHeadlossResults_Headloss" && outputReader is SewerGravityEPSOutputReader)
                {
                    //we need the output times to build the return array appropriately
                    double[] outputTimesInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int numberSteps = outputTimesInSeconds.Length;

                    //and build this to return
                    double[] values = NewValuesOverTimeArray(numberSteps);

                    int numberHydraulicSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

                    double[] hydraulicConduitHydrographs = null;
                    if (outputReader.IsGravityNodeValid(elementID))
                    {
                        if (outputReader.IsGravityNodeValid(elementID))
                        {
                            if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                                return NaNDoubleArray(scenarioID);

                            hydraulicConduitHydrographs = outputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
                        }

                        if (hydraulicConduitHydrographs == null)
                            return NaNDoubleArray(scenarioID);

                        // Gravity node values are remapped from hydraulic steps to uber steps, and
                        // steps with no hydraulic counterpart become NaN.
                        for (int i = 0; i < numberSteps; i++)
                        {
                            //we want to move things to the correct location, since the uber-timestep information may not be the same as the local hydraulic timesteps - so look it up
                            int correctIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                            if (correctIndex == -1)
                                values[i] = double.NaN;
                            else
                                values[i] = hydraulicConduitHydrographs[correctIndex];
                        }
                    }
                    else
                    {
                        if (outputReader.IsConduitValid(elementID))
                        {
                            //time to get the link headloss - which is absolutely foul.
                            values = this.GetLinkHeadlossOverTime(elementID, scenarioID);
                        }
                        else
                        {
                            //so the pressure results are the only option left right now, so ask these:
                            PressureResultsReader presResults = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                            if (presResults != null && presResults.LinkIDExists(elementID.ToString()))
                            {
                                // Pressure headlosses are per local pressure step and are remapped
                                // to uber steps here. This differs from the flow path, which takes
                                // the pressure broker's series as already aligned.
                                double[] lhs = presResults.GetHeadlossesForAllTimeSteps(elementID.ToString());

                                //we need to slow down the output to match the other output
                                for (int i = 0; i < numberSteps; i++)
                                {
                                    //we want to move things to the correct location, since the uber-timestep information may not be the same as the local hydraulic timesteps - so look it up
                                    int correctIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(scenarioID, elementID, i);
                                    if (correctIndex == -1)
                                        values[i] = double.NaN;
                                    else
                                        values[i] = lhs[correctIndex];
                                }
                            }
                            else
                                return NaNDoubleArray(scenarioID);
                        }
                    }

                    return values;
                }
                else
                    return NaNDoubleArray(scenarioID);
            }
            else
                return NaNDoubleArray(scenarioID);
        }

        
    }
}
