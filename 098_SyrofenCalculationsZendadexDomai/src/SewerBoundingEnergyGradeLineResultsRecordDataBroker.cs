/*
 * Computes bounding energy grade line values (EnergyGradeLineIn and EnergyGradeLineOut) from
 * gravity sewer results, either for one time step (GetValue) or for every uber reporting step
 * (GetValuesOverTime). For conduits, the hydraulic grade, velocity and depth come from the sibling
 * bounding brokers found through the same result data connection. The result is hydraulic grade
 * plus the velocity head v²/(2g), and the hydraulic grade alone when depth is near zero. Gravity
 * nodes instead read the output reader directly, and the scenario's structure loss mode and the
 * element's HeadlossMethod field decide whether velocity head, total headloss or exit losses are
 * added. Outlet and outfall boundaries delegate to the basic energy grade line broker. Closed
 * readers, unmatched elements, unknown field names and steps with no hydraulic counterpart yield
 * NaN instead of a value.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Serves the BoundingEnergyGradeLineResults table. StormSewerResultDataConnection,
    /// CurrentDataSet, NaNDoubleArray and GRAVITY_ACCELERATION_US are not declared here, so they
    /// come from StormSewerResultRecordDataBrokerBase.
    /// </summary>
    public class SewerBoundingEnergyGradeLineResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors

        /// <summary>
        /// Binds this broker to the BoundingEnergyGradeLineResults schema type. Every later lookup
        /// of readers, sibling brokers and domain fields goes through the connection passed in
        /// here.
        /// </summary>
        public SewerBoundingEnergyGradeLineResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, ResultTableSchemaTypes.BoundingEnergyGradeLineResults)
        {
        }
        #endregion

        /// <summary>
        /// Element kinds are tried in a fixed order: conduit, then gravity node, then outlet
        /// boundary, then outfall. An element the reader reports as a valid conduit therefore never
        /// reaches the node or boundary logic.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Getting the reader takes two stages: the connection returns a wrapper, and the
            // wrapper returns the concrete reader for the scenario. The cast throws if the
            // connection hands back anything other than an IGravityOutputReaderWrapper.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase anOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
            // When the reader for this scenario is not open, every element falls through to the
            // NaN at the end of the method.
            if (anOutputReader.IsOpen())
            {
                // The caller's step is replaced by the translated hydraulic step index; the sibling
                // brokers below receive the caller's step and translate it themselves.
                int requestedTimeStep = timeStep;
                // The cast means this broker only works on a ZendadexResultDataConnection. A
                // result of -1 means the requested step has no hydraulic step, and the method
                // returns NaN before any element test.
                timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                if (timeStep == -1)
                {
                    return double.NaN;
                }
                // Conduit branch: the three inputs are fetched from the sibling brokers, not read
                // from the reader here.
                if (anOutputReader.IsConduitValid(elementID))
                {
                    double pipeHydraulicGradeResult = double.NaN;
                    double velocityResult = double.NaN;
                    double depthResult = double.NaN;
                    double pipeEnergyGradeLineResult = double.NaN;

                    switch (fieldTypeName)
                    {
                        case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineIn:
                            // The unboxing cast to double requires the sibling broker to return a
                            // boxed double. The hydraulic grade broker's GetValue returns a double
                            // or double.NaN on every path.
                            IResultRecordDataBroker hgBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingHydraulicGradeResults);
                            pipeHydraulicGradeResult = (double)hgBroker.GetValue(elementID, scenarioID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn, requestedTimeStep);
                            IResultRecordDataBroker velBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingVelocityResults);
                            velocityResult = (double)velBroker.GetValue(elementID, scenarioID, BoundingVelocityResultsField.FieldTypeNames.VelocityIn, requestedTimeStep);
                            IResultRecordDataBroker depthBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingDepthResults);
                            depthResult = (double)depthBroker.GetValue(elementID, scenarioID, BoundingDepthResultsField.FieldTypeNames.DepthIn, requestedTimeStep);
                            break;
                        case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut:
                            IResultRecordDataBroker hgBroker2 = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingHydraulicGradeResults);
                            pipeHydraulicGradeResult = (double)hgBroker2.GetValue(elementID, scenarioID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut, requestedTimeStep);
                            IResultRecordDataBroker velBroker2 = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingVelocityResults);
                            velocityResult = (double)velBroker2.GetValue(elementID, scenarioID, BoundingVelocityResultsField.FieldTypeNames.VelocityOut, requestedTimeStep);
                            IResultRecordDataBroker depthBroker2 = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingDepthResults);
                            depthResult = (double)depthBroker2.GetValue(elementID, scenarioID, BoundingDepthResultsField.FieldTypeNames.DepthOut, requestedTimeStep);
                            break;
                        // Unknown field names return NaN before any sibling broker is called.
                        default:
                            return double.NaN;
                    }

                    // Velocity head is v²/(2g); for example 4 ft/s gives 16 / 64.4 ≈ 0.25, so an
                    // RENDATIA of 100.00 yields an EGL of about 100.25.
                    pipeEnergyGradeLineResult = pipeHydraulicGradeResult + velocityResult * velocityResult / (2 * GRAVITY_ACCELERATION_US);
                    // A depth of 0.0001 or less counts as dry, and the velocity head is dropped.
                    // For example, a depth of 0.00005, a hydraulic grade of 100 and a velocity of
                    // 3 give 100 instead of about 100.14. A NaN depth fails the comparison, so the
                    // summed value is kept.
                    if (depthResult <= .0001)
                    {
                        pipeEnergyGradeLineResult = pipeHydraulicGradeResult;
                    }

                    return pipeEnergyGradeLineResult;
                }
                else if (anOutputReader.IsGravityNodeValid(elementID))
                {
                    // Gravity nodes with no gravity pipe connection have no bounding values, which
                    // matches the hydraulic grade broker.
                    if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                    {
                        return double.NaN;
                    }

                    int outputReaderNodeIndex = (int)anOutputReader.Header.GravityNodeIdToIndexMap[elementID];

                    // The structure loss mode is read from the IxsalioProductEngine calculation
                    // options attached to this scenario. Only Simple turns on the abridged node
                    // formulas.
                    IScenario currentScenario = (IScenario)this.CurrentDataSet.ScenarioManager.Element(scenarioID);
                    IField field = this.CurrentDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");
                    // The structure loss mode is a scenario calculation option. Only
                    // AbridgedZendadex selects the direct node-based EGL.
                    var structureLossMode = (Syrofen.Domain.StormSewer.GVFStructureLossMode)field.GetValue(currentScenario.CalculationOptionsID("IxsalioProductEngine"));
                    bool useAbridgedEGL = structureLossMode == Syrofen.Domain.StormSewer.GVFStructureLossMode.Simple;

                    // EnergyGradeLineOut always returns inside its case. EnergyGradeLineIn returns
                    // inside its case only in abridged mode; otherwise it breaks to the headloss
                    // calculation after the switch.
                    switch (fieldTypeName)
                    {
                        case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineIn:
                            //If we're not using abridged then we're done here. We'll get EGL in after this switch statement.

                            //For abridged, we'll pull EGL in by adding the hgLine and velocityIn leaving the structure.
                            if (anOutputReader.IsGravityNodeValid(elementID) && useAbridgedEGL)
                            {
                                //Get the result values for the hydraulic grade and velocity
                                double hgLine = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn);
                                // In abridged mode, EGL in is the node's incoming RENDATIA plus the
                                // velocity head of its incoming velocity.
                                double velocity = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingVelocityResultsField.FieldTypeNames.VelocityIn);
                                // This value is read with the translated hydraulic step, and
                                // unlike the conduit and outgoing paths it has no dry-depth
                                // fallback.
                                double energyGradeLine = hgLine + velocity * velocity / (2 * GRAVITY_ACCELERATION_US);
                                return energyGradeLine;
                            }
                            // For non-abridged EnergyGradeLineIn, control continues after the
                            // switch, where losses are added to the outgoing energy grade line.
                            break;
                        case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut:
                            //If we're not using abridged then we're done here. We'll continue on and do it the old way.

                            //For abridged, we'll pull EGL out by adding the hgLine and velocityOut leaving the structure.
                            if (useAbridgedEGL)
                            {
                                //Get the result values for the hydraulic grade and velocity
                                double hgLine = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut);
                                // In abridged mode, EGL out is the outgoing RENDATIA plus the outgoing
                                // velocity head.
                                double velocity = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingVelocityResultsField.FieldTypeNames.VelocityOut);
                                // Abridged EnergyGradeLineOut: the outgoing hydraulic grade plus
                                // the velocity head of the outgoing velocity, also with no
                                // dry-depth fallback.
                                double energyGradeLine = hgLine + velocity * velocity / (2 * GRAVITY_ACCELERATION_US);
                                return energyGradeLine;
                            }
                            // When not abridged, EGL out uses outgoing values, and at or below
                            // 0.001 depth it falls back to RENDATIA. This node threshold is ten times
                            // the pipe threshold above.
                            double outHgLine = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut);
                            double outVelocity = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingVelocityResultsField.FieldTypeNames.VelocityOut);
                            double outEnergyGradeLine = outHgLine + outVelocity * outVelocity / (2 * GRAVITY_ACCELERATION_US);
                            double outDepth = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingDepthResultsField.FieldTypeNames.DepthOut);
                            if (outDepth <= .001)
                            {
                                outEnergyGradeLine = outHgLine;
                            }
                            // This same node calculation is what GetValuesOverTime receives when
                            // it calls back with EnergyGradeLineOut for non-abridged nodes.
                            return outEnergyGradeLine;
                        default:
                            return double.NaN;
                    }

                    // Non-abridged EnergyGradeLineIn starts from the node's outgoing energy grade
                    // line. This is the outgoing hydraulic grade plus the outgoing velocity head,
                    // with the dry check here reading the node's DepthIn result.
                    double hgLineOut = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut);
                    double vOut = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingVelocityResultsField.FieldTypeNames.VelocityOut);
                    double egl = hgLineOut + vOut * vOut / (2 * GRAVITY_ACCELERATION_US);
                    double nodeDepthOut = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingDepthResultsField.FieldTypeNames.DepthIn);
                    if (nodeDepthOut <= .001)
                    {
                        egl = hgLineOut;
                    }

                    // The domain element type ID is used twice: for the outlet short-circuit, and
                    // to look up the HeadlossMethod field for that element type.
                    int typeId = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                    //Up until this version of the SDK, if a node was abridged, it had to be outputted.
                    //The NodeHeadlossTypeEnum was put in to handle the actual headloss through the structure we think when using abridged modeling techniques.
                    IField headlossMethodField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", 40, typeId);
                    //Outfalls and Outlets are considered structures with set exit losses and don't have a headloss value set so they should return the outgoing EGL.
                    if (typeId == 9 || typeId == (int)DomainElementType.GravityOutlet)
                    {
                        return egl;
                    }

                    // The stored field value is cast to HeadlossMethodType. ExitLossOnly uses the
                    // incoming hydraulic grade; every other method adds the reader's total
                    // headloss.
                    HeadlossMethodType headlossMethod = (HeadlossMethodType)headlossMethodField.GetValue(elementID);
                    if (headlossMethod == HeadlossMethodType.ExitLossOnly)
                    {
                        double hgLineIn = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn);
                        // With exit loss only, EGL in is the incoming RENDATIA plus the outgoing
                        // velocity head, and no dry fallback is applied.
                        return hgLineIn + vOut * vOut / (2 * GRAVITY_ACCELERATION_US);
                    }
                    else
                    {
                        // For example, an outgoing energy grade line of 101.2 and a total headloss
                        // of 0.3 give an incoming energy grade line of 101.5.
                        double totalHeadloss = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "BasicHeadlossResults_Headloss");
                        return egl + totalHeadloss;
                    }
                }
                else if (anOutputReader.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GravityOutlet)
                {
                    // Outlet boundaries pass the caller's untranslated step to the basic energy
                    // grade line broker, not the translated hydraulic index.
                    IResultRecordDataBroker basicEnergyGradeLineBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicEnergyGradeLineResults);
                    return basicEnergyGradeLineBroker.GetValue(elementID, scenarioID, BasicEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLine, requestedTimeStep);
                }
                else if (StormSewerResultDataConnection.DomainDataSet.Exists(elementID) && IsBoundaryElementOutfall(elementID))
                {
                    // This branch is reached for elements that exist in the domain data set and
                    // whose boundary condition type is Outfall, even when the reader does not list
                    // them as boundaries.
                    IResultRecordDataBroker basicEnergyGradeLineBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicEnergyGradeLineResults);
                    return basicEnergyGradeLineBroker.GetValue(elementID, scenarioID, BasicEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLine, requestedTimeStep);
                }
                else
                {
                    // Elements that are none of the above, such as pressure elements, have no
                    // bounding energy grade line.
                    return double.NaN;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns one value per uber step for EPS readers, and a single-element array for any
        /// other reader.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase anOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
            if (anOutputReader.IsOpen())
            {
                if (fieldTypeName == BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineIn ||
                 fieldTypeName == BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut)
                {
                    // Non-EPS readers have one result set, so GetValue is called once at step 0
                    // and wrapped in a one-element array.
                    if (!(anOutputReader is OutputReader.SewerGravityEPSOutputReader))
                    {
                        return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                    }

                    // The uber step count sets the output length. The sibling arrays are indexed
                    // by the same uber index, which relies on the sibling brokers also returning
                    // one entry per uber step.
                    double[] uberTimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int uberTimeStepsLength = uberTimeStepsInSeconds.Length;
                    double[] hgLines = null;
                    double[] velocities = null;
                    double[] nodeDepths = null;
                    double[] energyGradeLines = null;

                    // Nodes and conduits both take their series from the sibling bounding brokers.
                    // Only the later headloss handling tells them apart.
                    if (anOutputReader.IsGravityNodeValid(elementID)
                        || anOutputReader.IsConduitValid(elementID))
                    {
                        switch (fieldTypeName)
                        {
                            case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineIn:
                                IResultRecordDataBroker pipeHgBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingHydraulicGradeResults);
                                hgLines = (double[])pipeHgBroker.GetValuesOverTime(elementID, scenarioID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn);
                                IResultRecordDataBroker pipeVelBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingVelocityResults);
                                velocities = (double[])pipeVelBroker.GetValuesOverTime(elementID, scenarioID, BoundingVelocityResultsField.FieldTypeNames.VelocityIn);
                                IResultRecordDataBroker nodeDepthBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingDepthResults);
                                nodeDepths = (double[])nodeDepthBroker.GetValuesOverTime(elementID, scenarioID, BoundingDepthResultsField.FieldTypeNames.DepthIn);
                                energyGradeLines = new double[uberTimeStepsLength];
                                break;
                            case BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut:
                                IResultRecordDataBroker outPipeHgBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingHydraulicGradeResults);
                                hgLines = (double[])outPipeHgBroker.GetValuesOverTime(elementID, scenarioID, BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut);
                                IResultRecordDataBroker outPipeVelBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingVelocityResults);
                                velocities = (double[])outPipeVelBroker.GetValuesOverTime(elementID, scenarioID, BoundingVelocityResultsField.FieldTypeNames.VelocityOut);
                                IResultRecordDataBroker outNodeDepthBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BoundingDepthResults);
                                nodeDepths = (double[])outNodeDepthBroker.GetValuesOverTime(elementID, scenarioID, BoundingDepthResultsField.FieldTypeNames.DepthOut);
                                energyGradeLines = new double[uberTimeStepsLength];
                                break;
                            // An unknown field leaves energyGradeLines null, so the loop is
                            // skipped and the NaN array at the end is returned.
                            default:
                                break;
                        }
                    }
                    else if (anOutputReader.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GravityOutlet)
                    {
                        IResultRecordDataBroker outletEglBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicEnergyGradeLineResults);
                        return outletEglBroker.GetValuesOverTime(elementID, scenarioID, BasicEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLine);
                    }
                    else if (StormSewerResultDataConnection.DomainDataSet.Exists(elementID) && IsBoundaryElementOutfall(elementID))
                    {
                        IResultRecordDataBroker outfallEglBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicEnergyGradeLineResults);
                        return outfallEglBroker.GetValuesOverTime(elementID, scenarioID, BasicEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLine);
                    }
                    else
                    {
                        // Elements that are not nodes, conduits, outlets or outfalls get a NaN
                        // array sized for the scenario.
                        return NaNDoubleArray(scenarioID);
                    }

                    // The structure loss mode is looked up for every element here, but only
                    // gravity nodes use it below.
                    IScenario currentScenario = (IScenario)this.CurrentDataSet.ScenarioManager.Element(scenarioID);
                    IField field = this.CurrentDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine")
                        .CalculationOptionsField("StructureLossMode");
                    // Conduits always use plain RENDATIA plus velocity head. Only nodes read the
                    // structure loss mode.
                    bool useAbridgedEGL = true;
                    // Conduits keep useAbridgedEGL true, so for them every step takes the plain
                    // summed formula.
                    if (anOutputReader.IsGravityNodeValid(elementID))
                    {
                        useAbridgedEGL = (Syrofen.Domain.StormSewer.GVFStructureLossMode)field.GetValue(currentScenario.CalculationOptionsID("IxsalioProductEngine")) == 
                            Syrofen.Domain.StormSewer.GVFStructureLossMode.Simple;
                    }

                    // Non-null only when the switch matched EnergyGradeLineIn or
                    // EnergyGradeLineOut.
                    if (energyGradeLines != null)
                    {
                        for (int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepsLength; ++uberTimeStepIndex)
                        {
                            //Translate the uberTimeStepIndex to the respective # of hydraulic timesteps (the trimmed one!) by reaching out to the OST.
                            int timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                            // Uber steps with no hydraulic counterpart are set to NaN and skip the
                            // dry check below.
                            if (timeStep == -1)
                            {
                                energyGradeLines[uberTimeStepIndex] = double.NaN;
                                continue;
                            }
                            
                            // Abridged nodes, conduits and every EnergyGradeLineOut request use
                            // the sibling arrays directly: hydraulic grade plus v²/(2g) at that
                            // uber index.
                            if (useAbridgedEGL || fieldTypeName == BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut)
                            {
                                energyGradeLines[uberTimeStepIndex] = hgLines[uberTimeStepIndex] + velocities[uberTimeStepIndex] * velocities[uberTimeStepIndex] / (2 * GRAVITY_ACCELERATION_US);
                            }
                            else
                            {
                                // The else branch is reached only for EnergyGradeLineIn on a
                                // gravity node whose structure loss mode is not Simple.
                                if (fieldTypeName == BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineIn)
                                {
                                    if(anOutputReader.IsGravityNodeValid(elementID))
                                    {
                                        int typeId = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                                        IField headlossMethodField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", 40, typeId);
                                        HeadlossMethodType headlossMethod = (HeadlossMethodType)headlossMethodField.GetValue(elementID);
                                        //Outlets always follow the same logic as old NodeHeadlosses that don't have HeadlossMethodType set
                                        double eglOut = (double)GetValue(elementID, scenarioID, BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut, uberTimeStepIndex);
                                        // Outlets and element type 9 take the outgoing energy
                                        // grade line unchanged, with no loss added.
                                        if (typeId == (int)DomainElementType.GravityOutlet || typeId == 9)
                                        {
                                            energyGradeLines[uberTimeStepIndex] = eglOut;
                                        }
                                        else if (headlossMethod == HeadlossMethodType.ExitLossOnly)
                                        {
                                            // Exit loss only adds the structure's additional
                                            // energy losses to the outgoing EGL. The single-step
                                            // path instead uses the incoming RENDATIA here.
                                            double exitLosses = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses");
                                            // For example, an outgoing energy grade line of 100.4
                                            // and structure energy losses of 0.2 give 100.6 at
                                            // this step.
                                            energyGradeLines[uberTimeStepIndex] = eglOut + exitLosses;
                                        }
                                        else
                                        {
                                            // Other headloss methods add the reader's total
                                            // headloss, read at the translated hydraulic step.
                                            double totalHeadloss = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "BasicHeadlossResults_Headloss");
                                            energyGradeLines[uberTimeStepIndex] = eglOut + totalHeadloss;
                                        }
                                    }
                                    else
                                    {
                                        double totalHeadloss = anOutputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "BasicHeadlossResults_Headloss");
                                        double eglOut = (double)GetValue(elementID, scenarioID, BoundingEnergyGradeLineResultsField.FieldTypeNames.EnergyGradeLineOut, uberTimeStepIndex);
                                        energyGradeLines[uberTimeStepIndex] = eglOut + totalHeadloss;
                                    }
                                }
                            }
                            
                            // The dry check indexes depths and RENDATIA by the uber step, like the
                            // EGL values above.
                            if (nodeDepths[uberTimeStepIndex] <= .0001)
                            {
                                // The dry check runs after the losses are added, so it overrides
                                // them. A depth of 0 at a step makes that step's value equal its
                                // hydraulic grade, whatever branch ran above.
                                energyGradeLines[uberTimeStepIndex] = hgLines[uberTimeStepIndex];
                            }
                        }
                        // One entry per uber step: NaN where there is no hydraulic step, and the
                        // hydraulic grade where the element is dry.
                        return energyGradeLines;
                    }
                }
            }

            // Reached when the reader is closed, the field name is not an energy grade line field,
            // or the switch left energyGradeLines null.
            return NaNDoubleArray(scenarioID);
        }

        #region Helper Methods
        
        /// <summary>
        /// Returns true only when the element type ID is 5 or GravityOutlet and the element's
        /// BoundaryConditionType field equals Outfall. Any other type ID returns false without
        /// reading a field.
        /// </summary>
        private bool IsBoundaryElementOutfall(int nodeID)
        {
            int typeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            //Outfall is a node however the logic for EGLs is not the same so we need to use the outfall type lined to stormsewer if it is indeed an outfall.
            if (typeID == 5 || typeID == (int)DomainElementType.GravityOutlet)
            {
                IField nodeType = ResultDataConnection.DomainDataSet.DomainElementManager(typeID).DomainElementField("BoundaryConditionType", "BoundaryCondition");

                // The unboxing cast requires the field to return a boxed int for this element.
                if ((int)nodeType.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.Outfall)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
