/*
 * Serves calculated results for one domain data set, scenario by scenario, to callers that ask for
 * readers, record brokers, files, notifications or flow directions. Output readers are created on
 * first request and kept in base-class dictionaries keyed by scenario ID, so later calls for the
 * same scenario get the same instance. Result record type names are turned into data broker
 * objects that receive this connection, and some of them also receive EngineTypeName.
 * GetLandaVioion reads each element's active flag and start node from the domain data set, then
 * reads a flow value through those brokers and sorts it into Positive, Negative or NoFlow. Results
 * hold a single time step, so the notification calls always ask their broker for step 0.
 */
using System;
using Syrofen.Calculations.HandH.OutputReader.Hydraulics;
using Syrofen.Calculations.HandH.OutputReader.Hydrology;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Overrides the shared gravity result connection for GVF engine output, and falls back to the
    /// base class for any case it does not handle.
    /// </summary>
    public class MelrevikResultDataConnection : GravityResultDataConnectionBase
    {
        /// <summary>
        /// Returned by ResultFileExtension, which ResultPathAndFileNamesFor passes to GetFileName
        /// when it builds the result file name for each scenario.
        /// </summary>
        private const string GVF_ENGINE_RESULT_FILE_EXTENSION = "OUT";
        /// <summary>
        /// Dead band for conduit flow direction. Flows with an absolute value up to this are
        /// reported as LandaVioion.NoFlow.
        /// </summary>
        private const double FuzzyFlow = 5.0E-04;

        /// <summary>
        /// Adds no state of its own; the domain data set and engine are handed to the base class,
        /// and the members below read them back through DomainDataSet.
        /// </summary>
        public MelrevikResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
               : base(domainDataSet, numericalEngine)
        {
        }

        /// <summary>
        /// The reader is built from DomainDataSet alone, so scenarioID only chooses the cache slot.
        /// The first call for a scenario creates the reader, and every later call returns that same
        /// instance until the dictionary entry is removed.
        /// </summary>
        public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID)
        {
            if (!DMWHydrographOutputReaders.ContainsKey(scenarioID))
            {
                DMWHydrographOutputReaders.Add(scenarioID, new CatchmentOutputReader(DomainDataSet));
            }

            return DMWHydrographOutputReaders[scenarioID];
        }

        /// <summary>
        /// Follows the same create-once-then-reuse pattern as the hydrograph reader, using a
        /// composite structure reader stored in DMWEQTOutputReaders.
        /// </summary>
        public override IEqtOutputReader DMWEQTOutputReader(int scenarioID)
        {
            if (!DMWEQTOutputReaders.ContainsKey(scenarioID))
            {
                DMWEQTOutputReaders.Add(scenarioID, new Calculations.HandH.OutputReader.Hydraulics.OutletStructures.CompositeStructureEqtOutputReader(DomainDataSet));
            }

            return DMWEQTOutputReaders[scenarioID];
        }

        /// <summary>
        /// Works the same way with a culvert reader, kept in its own dictionary so that it never
        /// shares a slot with the composite structure reader for the same scenario.
        /// </summary>
        public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID)
        {
            if (!CulvertEQTOutputReaders.ContainsKey(scenarioID))
            {
                CulvertEQTOutputReaders.Add(scenarioID, new Calculations.HandH.OutputReader.Hydraulics.OutletStructures.CulvertEqtOutputReader(DomainDataSet));
            }

            return CulvertEQTOutputReaders[scenarioID];
        }

        /// <summary>
        /// Collects the result files of every result connection ID, appended in the order the IDs
        /// are returned. The built name is split into a directory and a file part, and the file
        /// part is used as the Directory.GetFiles search pattern, so one scenario can add zero, one
        /// or several matching files.
        /// </summary>
        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            Syrofen.Support.Support.HmIDCollection scenarioIds = ResultConnectionIDs();

            // Starting from an empty array means that with no scenario IDs, or with no matching
            // files, the caller gets an empty array and not null.
            string[] pathAndFileNames = new string[0];

            for (int i = 0; i < scenarioIds.Count; i++)
            {
                int scenarioId = scenarioIds[i];

                string fileName = GetFileName(databasePathAndFileName, DomainDataSet.Id, GetConnectionType(), scenarioId, ResultFileExtension, true);

                string[] fileNames = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(fileName), System.IO.Path.GetFileName(fileName));

                pathAndFileNames = ArrayLibrary.Combine(pathAndFileNames, fileNames);
            }

            return pathAndFileNames;

        }

        /// <summary>
        /// Reports results only when the base class has them and the scenario's active engine is
        /// the GVF engine. For example, base true with another engine selected gives false.
        /// </summary>
        public override bool HasResults(int scenarioID)
        {
            bool gvfActive = true;
            // If the engine name cannot be read, the exception is swallowed and GVF is assumed
            // active, so the base check alone decides.
            try
            {
                gvfActive = GetActiveNumericalEngineName(scenarioID) == StandardCalculationOptionFieldName.GVFEngine;
            }
            catch (Exception)
            {
                gvfActive = true;
            }

            return base.HasResults(scenarioID) && gvfActive;
        }

        public override void Close(int scenarioID)
        {

            // The reader is closed only when OutputReaders already holds an entry for this
            // scenario. It is closed before base.Close runs, while the base class still holds it.
            if (OutputReaders.Contains(scenarioID))
            {
                base.GetOutputReaderFor(scenarioID).Close();
            }

            base.Close(scenarioID);
        }

        /// <summary>
        /// Results are treated as one steady state at time zero. This is why the notification
        /// methods below ignore timeStepIndex and pass 0.
        /// </summary>
        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            return new double[] { 0 };
        }

        public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
        {
            // For an active scenario, a new notification broker is built on each call and asked
            // for the summary of step 0. Otherwise the base class answers with the given index.
            if (IsActive(scenarioID))
            {
                MelrevikNotificationDataBroker dataBroker = new MelrevikNotificationDataBroker(this);

                return dataBroker.GetTimeStepSummaryUserNotifications(scenarioID, 0);
            }

            return base.GetTimeStepUserNotificationsSummary(scenarioID, timeStepIndex);
        }

        
        public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            // Uses the same active check as the summary method, but asks for the sub-notifications
            // of one element. The broker's argument order here is element ID, then scenario ID.
            if (IsActive(scenarioID))
            {
                MelrevikNotificationDataBroker dataBroker = new MelrevikNotificationDataBroker(this);

                return dataBroker.GetSubNotifications(elementID, scenarioID, 0);
            }

            return base.GetUserNotifications(scenarioID, elementID, timeStepIndex);
        }

        /// <summary>
        /// Supplies the scenario-specific reader that the base class keeps in OutputReaders. Close
        /// relies on that collection to find the reader.
        /// </summary>
        protected override IGravityOutputReader NewOutputReader(int scenarioID)
        {
            return new OutputReader.MelrevikOutputReaderWrapper(scenarioID, DomainDataSet);
        }

        public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
        {
            try
            {
                // The element type decides which tables and brokers are consulted. Types not
                // matched below are left to the base implementation.
                int elementType = DomainDataSet.DomainElementTypeID(elementID);
                bool isActive = false;

                switch (elementType)
                {
                    case (int)DomainElementType.PumpElementManager:
                        // The flow comes from the BasicFlowResults broker through a cast to the
                        // storm basic flow broker type. The stored value must unbox as a double
                        // for the cast to succeed.
                        double result = (double)((StormBasicFlowResultsRecordDataBroker)ResultRecordDataBroker(StormCalculationResultRecordRegistry.BasicFlowResultsTypeName)).GetValue(elementID, scenarioID, "BasicFlowResults_Flow", timeStep);
                        // A pump counts as flowing only when it is active in the active topology
                        // and its flow is nonzero. An inactive pump with flow 3.0 still gives
                        // NoFlow.
                        isActive = (bool)(DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).DomainElementField(DomainElementFieldConstants.HMIActiveTopologyIsActive, DomainElementTableNameConstants.HMIActiveTopology).GetValue(elementID));
                        // Pumps only ever report Positive or NoFlow. Any nonzero flow counts here,
                        // there is no FuzzyFlow band, and the sign is ignored.
                        if (Math.Abs(result) > 0 && isActive)
                            return LandaVioion.Positive;
                        return LandaVioion.NoFlow;

                    case (int)DomainElementType.ConduitElementManager:
                        // An inactive GVF conduit reports NoFlow without any result lookup.
                        isActive = (bool)(DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField(DomainElementFieldConstants.HMIActiveTopologyIsActive, DomainElementTableNameConstants.HMIActiveTopology).GetValue(elementID));
                        if (isActive)
                        {
                            // The start node ID is read from the data set topology table rather
                            // than the active topology table, and is passed to the broker so it
                            // can give the flow's sign relative to that node.
                            int startNodeId = (int)(DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField(DomainElementFieldConstants.HMITopologyStartNodeID, DomainElementTableNameConstants.HMIDataSetTopology).GetValue(elementID));

                            // The flow is directed relative to the start node read above, so a
                            // negative value maps to Negative and a positive one to Positive.
                            double flowResult = (double)((GVFConduitRecordDataBroker)ResultRecordDataBroker(GVFConduitReporterRegistry.TypeName)).GetDirectedFlow(elementID, startNodeId, scenarioID, timeStep);

                            // Flows within FuzzyFlow of zero in either direction count as no flow.
                            // With FuzzyFlow at 5.0E-04, a flow of -0.0003 gives NoFlow and -0.0006
                            // gives Negative.
                            if (flowResult < -FuzzyFlow)
                                return LandaVioion.Negative;

                            if (flowResult > FuzzyFlow)
                                return LandaVioion.Positive;

                            return LandaVioion.NoFlow;
                        }
                        else
                            return LandaVioion.NoFlow;

                    // Storm conduits, culverts and weirs share one branch. For all three, the
                    // active flag and start node are read through the StormConduit element
                    // manager, whatever the actual type is.
                    case (int)DomainElementTypeConstants.StormConduit:
                    case (int)DomainElementTypeConstants.Culvert:
                    case (int)DomainElementTypeConstants.Weir:
                        isActive = (bool)(DomainDataSet.DomainElementManager((int)DomainElementTypeConstants.StormConduit).DomainElementField(DomainElementFieldConstants.HMIActiveTopologyIsActive, DomainElementTableNameConstants.HMIActiveTopology).GetValue(elementID));
                        if (isActive)
                        {
                            int startNodeId = (int)(DomainDataSet.DomainElementManager((int)DomainElementTypeConstants.StormConduit).DomainElementField(DomainElementFieldConstants.HMITopologyStartNodeID, DomainElementTableNameConstants.HMIDataSetTopology).GetValue(elementID));

                            // Uses the same GVF conduit broker and directed flow lookup as the
                            // conduit branch above, so both branches judge direction the same way.
                            double flowResult = (double)((GVFConduitRecordDataBroker)ResultRecordDataBroker(GVFConduitReporterRegistry.TypeName)).GetDirectedFlow(elementID, startNodeId, scenarioID, timeStep);

                            // The comparisons are strict, so a flow of exactly 5.0E-04 is neither
                            // above nor below the band. It falls through to NoFlow, and only
                            // 0.00051 or more gives Positive.
                            if (flowResult < -FuzzyFlow)
                                return LandaVioion.Negative;

                            if (flowResult > FuzzyFlow)
                                return LandaVioion.Positive;

                            return LandaVioion.NoFlow;
                        }
                        else
                            return LandaVioion.NoFlow;

                    // Every element type not listed above, including any that has no flow
                    // direction here, is decided by the base class.
                    default:
                        return base.GetLandaVioion(elementID, scenarioID, timeStep);
                }
            }
            finally
            { }
        }

        /// <summary>
        /// Maps a result record type name to a new broker bound to this connection. Names not
        /// listed go to the base class, so a type handled here replaces any base handling of the
        /// same name.
        /// </summary>
        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            switch (resultRecordTypeName)
            {
                case StormCalculationResultRecordRegistry.GVFSystemFlowResultsTypeName:
                    return new GVFSystemFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFLocalFlowResultsTypeName:
                    return new GVFLocalFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFCarryoverFlowResultsTypeName:
                    return new GVFCarryoverFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFTotalInletFlowResultsTypeName:
                    return new GVFTotalInletFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFBypassedFlowResultsTypeName:
                    return new GVFBypassFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFLostSurfaceFlowResultsTypeName:
                    return new GVFLostSurfaceFlowResults(this);
                case StormCalculationResultRecordRegistry.GVFUpstreamFlowResultsTypeName:
                    return new GVFUpstreamFlowRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFCatchmentResultsTypeName:
                    return new GVFCatchmentRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFGutterResultsTypeName:
                    return new GVFGutterRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GVFInterceptedFlowResultsTypeName:
                    return new GVFInterceptedFlowRecordDataBroker(this);
                case "RatConduitResults":
                    return new StormConduitUpstreamResultsRecordDataBroker(this);
                case "UpstreamVelocityHeadResults":
                    return new StormUpstreamVelocityHeadResultsRecordDataBroker(this);
                case "UpstreamElementResults":
                    return new StormUpstreamElementResultsRecordDataBroker(this);
                case "CulvertResults":
                    return new GVFCulvertResultsRecordDataBroker(this);
                case "CatchBasinGutterResults":
                    return new StormCatchbasinGutterResultsRecordDataBroker(this);
                case "BoundingTopWidthResults":
                    return new StormBoundingTopWidthResultsRecordDataBroker(this);
                case "GVFSubnetworkResults":
                    return new GVFSubnetworkRecordDataBroker(this);
                // This broker, like the GVFCombinedResults and BasicOverflowingResults brokers,
                // also receives EngineTypeName, so what it reads depends on the flag checked in
                // that property.
                case "GVFConduitResults":
                    {
                        return new GVFConduitRecordDataBroker(this, EngineTypeName);
                    }
                case "BasicEnergyGradeLineResults":
                    return new StormBasicEnergyGradeLineResultsRecordDataBroker(this);
                case "CatchbasinNodeResults":
                    return new StormCatchbasinNodeResultsRecordDataBroker(this);
                case "BoundingSpecificEnergyResults":
                    return new StormBoundingSpecificEnergyResultsRecordDataBroker(this);
                case "BoundingHydraulicGradeResults":
                    return new StormBoundingHydraulicGradeResultsRecordDataBroker(this);
                case "BasicHydraulicGradeResults":
                    return new StormBasicHydraulicGradeResultsRecordDataBroker(this);
                case "BoundingDepthResults":
                    return new StormBoundingDepthResultsRecordDataBroker(this);
                case "BasicDepthResults":
                    return new StormBasicDepthResultsRecordDataBroker(this);
                case "BasicVolumeResults":
                    return new StormBasicVolumeResultsRecordDataBroker(this);
                // Both names share one broker class, and the requested name is passed on so the
                // broker can tell which record it serves.
                case "BasicFlowResults":
                case "GutterFlowResults":
                    return new StormBasicFlowResultsRecordDataBroker(this, resultRecordTypeName);
                case "BoundingEnergyGradeLineResults":
                    return new StormBoundingEnergyGradeLineResultsRecordDataBroker(this);
                case "BasicHeadlossResults":
                    return new StormBasicHeadlossResultsRecordDataBroker(this);
                case "BoundingVelocityResults":
                    return new StormBoundingVelocityResultsRecordDataBroker(this);
                case "BasicVelocityResults":
                    return new StormBasicVelocityResultsRecordDataBroker(this);
                case "BasicPipeFlowTimeResults":
                    return new StormBasicPipeFlowTimeResultsRecordDataBroker(this);
                case "FlowInResults":
                    return new StormFlowInResultsRecordDataBroker(this);
                case "FlowOutResults":
                    return new StormFlowOutResultsRecordDataBroker(this);
                case "PumpResults":
                    return new StormPumpResultsRecordDataBroker(this);
                case "PressureJunctionResults":
                    return new StormPressureJunctionResultsRecordDataBroker(this);
                case "Hec22ThirdEditionNodeResults":
                    return new StormHec22ThirdEditionNodeResultsRecordDataBroker(this);
                case "Hec22ThirdEditionLinkResults":
                    return new StormHec22ThirdEditionLinkResultsRecordDataBroker(this);
                case "NodeInflowResults":
                    return new StormNodeInflowResultsRecordDataBroker(this);
                case "InflowNodeResults":
                    return new StormInflowNodeResultsRecordDataBroker(this);
                case "StandardCatchmentResults":
                    return new StormStandardCatchmentResultsRecordDataBroker(this);
                case "SUDAInletResults":
                    return new StormSUDAInletResultsRecordDataBroker(this);
                case "GVFCombinedResults":
                    return new GVFCombinedResultsRecordDataBroker(this, EngineTypeName);
                case "GVFCatchBasinResults":
                    return new GVFCatchbasinRecordDataBroker(this);
                case "BasicOverflowingResults":
                    return new GVFGravitySurfaceStructureRecordDataBroker(this, EngineTypeName);
                case "UKCatchmentResults":
                    return new GVFUKCatchmentResultsRecordDataBroker(this);
                case "GVFUKSystemFlowResults":
                    return new GVFUKSystemFlowResultsRecordDataBroker(this);
                case "SurfaceInflowNodeResult":
                    return new StormSurfaceInflowNodeResultRecordDataBroker(this);
                case "LateralInflowResults":
                    return new StormLateralInflowResultsDataBroker(this);
                case StormCalculationResultRecordRegistry.StandardLinkDepthResultsTypeName:
                    return new StormStandardLinkDepthResultsRecordDataBroker(this);
                case StormCalculationResultRecordRegistry.GutterSectionalLinkResultsTypeName:
                    return new GVFGutterSectionalLinkRecordDataBroker(this);

                default:
                    return base.NewResultRecordDataBroker(resultRecordTypeName);

            }
        }

        /// <summary>
        /// Gives GetFileName a fixed extension, so result file lookups match only files with that
        /// extension.
        /// </summary>
        protected override string ResultFileExtension
        {
            get { return GVF_ENGINE_RESULT_FILE_EXTENSION; }
        }

        /// <summary>
        /// Picks which engine name the engine-aware brokers receive. It returns a fixed engine name
        /// when IsRunningSewerGEMS is true and the standard GVF engine field name otherwise, and it
        /// is re-evaluated each time a broker is created.
        /// </summary>
        protected string EngineTypeName
        {
            get
            {
                if (IsRunningSewerGEMS)
                    return "IxsalioProductEngine";
                else
                    return StandardCalculationOptionFieldName.GVFEngine;
            }
        }
    }
}
