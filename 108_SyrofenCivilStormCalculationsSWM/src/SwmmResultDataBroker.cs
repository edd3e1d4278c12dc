/*
 * Turns the result readers held by a shared SWMMResultDataConnection into warnings and
 * result-field values for domain elements. Most lookups ask the connection for the scenario's
 * reader, check whether the element is mapped as a link, node or catchment, and turn the element
 * ID into that result index before reading. The time-step summary broker raises warnings for
 * surcharged conduits and flooding nodes. The three record brokers answer field-name lookups for
 * tractive stress, link velocity statistics and pollutant concentration curves. When a reader is
 * closed or an element is unmapped, the record brokers return NaN, arrays of NaN or false, a zero
 * count or an empty collection.
 */
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SWMM_EOW = Syrofen.Calculations.SWMMResultReader.SW2Results.SW2LinkResults;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Builds time-step warnings from the SW2 reader's link surcharge flags and the output reader's
    /// node flood values, either for the whole scenario or for one element.
    /// </summary>
    public class SwmmTimeStepSummaryResultDataBroker
    {
        /// <summary>
        /// Every method here gets its readers, index maps and domain data set from this connection,
        /// which the constructor sets once.
        /// </summary>
        private SWMMResultDataConnection _ResultDataConnection;

        public SwmmTimeStepSummaryResultDataBroker(SWMMResultDataConnection connection)
        {
            _ResultDataConnection = connection;
        }

        /// <summary>
        /// Returns zero, one or two warnings: a link surcharge summary comes first if any conduit
        /// link is surcharged at this step, then a node flood summary if any node floods. Neither
        /// warning names an element, so both carry -1 for element ID and type.
        /// </summary>
        public IUserNotification[] GetSummaryNotifsForTimeStep(int scenarioID, int timeStepIndex)
        {
            SW2ResultReader sw2Reader = _ResultDataConnection.SWOutputReader(scenarioID);
            // A capacity of 2 matches the most warnings this method can add.
            var results = new List<IUserNotification>(2);
            if (ALinkIsSurchargedAtTime(sw2Reader, scenarioID, timeStepIndex))
            {
                results.Add(GetNewNotif(MessageKeys.SWMMTimeStepLinkSurchargeSummaryWarning, scenarioID, timeStepIndex));
            }

            // Surcharge flags come from the SW2 reader, but flood values come from the other
            // output reader.
            if (ANodeIsFloodingAtTime(_ResultDataConnection.OutputReader(scenarioID), scenarioID , timeStepIndex))
            {
                results.Add(GetNewNotif(MessageKeys.SWMMTimeStepNodeFloodSummaryWarning, scenarioID, timeStepIndex));
            }

            return results.ToArray();
        }

        private bool ALinkIsSurchargedAtTime(ISW2ResultReader outputReader, int scenarioID, int timeStepIndex)
        {
            // Only links that the connection lists for the conduit element type are checked. Any
            // stops at the first surcharged link and returns false for an empty list.
            return _ResultDataConnection.LinkIndicesOfElementType
                (scenarioID, DomainElementType.ConduitElementManager).Any(linkIndex => LinkIsSurchargedAtTime(outputReader, linkIndex, timeStepIndex));
        }

        private bool LinkIsSurchargedAtTime(ISW2ResultReader outputReader, int linkIndex, int timeStepIndex)
        {
            // The flag is read as a number and cast to int before the test, so 1.0 (or 1.4, which
            // truncates to 1) counts as surcharged and 0.0 does not.
            return (int)outputReader.DynamicResults.GetLinkValueAtTime(timeStepIndex, linkIndex, SWMM_EOW.IsSurcharged) == 1;
        }

        private bool ConduitIsSurchargedAtTime(ISW2ResultReader outputReader, int scenId, int conduitId, int timeStepIndex)
        {
            // Maps the domain conduit ID to its link index in the scenario's results before the
            // flag is read.
            int linkIndex = _ResultDataConnection.LinkIndex(conduitId, scenId);
            return LinkIsSurchargedAtTime(outputReader, linkIndex, timeStepIndex);
        }

        private bool ANodeIsFloodingAtTime(SWMMResultReader outputReader, int scenarioID, int timeStepIndex)
        {
            // A node counts as flooding only when its flood value is strictly above zero; values
            // of exactly 0, or an empty list, give false.
            return outputReader.DynamicResults.NodeResult.GetAllFloodings(timeStepIndex).Any(floodVal => floodVal > 0);
        }

        /// <summary>
        /// Each notification here is a Warning in the HydraulicResults category with no message
        /// arguments, units or strings. The -1 defaults mark a notification that names no element.
        /// </summary>
        private IUserNotification GetNewNotif(MessageKeys messageKey, int scenarioId, int timeStep, int elementId = -1, int elementType = -1)
        {
            return new CalculationUserNotification(elementType,NotificationLevel.Warning,messageKey.ToString(),
                "HydraulicResults", elementId, "", scenarioId,new object[0],new Unit[0], new string[0],timeStep);
        }

        /// <summary>
        /// Returns at most one warning for a single element. The conduit surcharge check runs first
        /// and wins; the node flood check runs only when it did not match, and otherwise an empty
        /// array is returned.
        /// </summary>
        public IUserNotification[] GetSubNotifications(int elementID, int scenarioID, int timeStepIndex)
        {
            SW2ResultReader sw2Reader = _ResultDataConnection.SWOutputReader(scenarioID);
            //conduit
            if (_ResultDataConnection.IsMappedLink(elementID, scenarioID) 
                && IsConduit(elementID) 
                && ConduitIsSurchargedAtTime(sw2Reader, scenarioID, elementID, timeStepIndex))
            {
                // The conduit element type can be passed as a constant here because IsConduit has
                // already confirmed it.
                return new IUserNotification[]{GetNewNotif(MessageKeys.SWMMTimeStepLinkSurchargeWarning, scenarioID, timeStepIndex, elementID, (int)(DomainElementType.ConduitElementManager))};
            }

            if (_ResultDataConnection.IsMappedNode(elementID, scenarioID) &&
                NodeIsFloodingAtTime(_ResultDataConnection.OutputReader(scenarioID), elementID, scenarioID, timeStepIndex))
            {
                // The node's element type is read from the domain data set rather than fixed, so
                // the warning carries whatever type the element actually has.
                return new IUserNotification[]{GetNewNotif(MessageKeys.SWMMTimeStepNodeFloodWarning, scenarioID, timeStepIndex, elementID,
                    _ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))};
            }

            return new IUserNotification[0];
        }

        private bool IsConduit(int elementID)
        {
            // Compares the element's domain type ID with the conduit element manager type. Only
            // mapped links of this type can get the surcharge warning.
            return DataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ConduitElementManager;
        }

        private bool NodeIsFloodingAtTime(SWMMResultReader reader, int nodeID, int scenarioID, int timeStepIndex)
        {
            int nodeIndex = _ResultDataConnection.NodeIndex(nodeID, scenarioID);

            float depth, head, crownElevation, inv, cellElevation, floodVal;
            float[] otherValues;
            // GetValues fills every node quantity for the step, but only the flood value is used.
            reader.DynamicResults.NodeResult.GetValues(
                nodeIndex, timeStepIndex, out depth, out head, out crownElevation, out inv,
                out cellElevation, out floodVal, out otherValues);

            return floodVal > 0;
        }

        private IDomainDataSet DataSet
        {
            get { return _ResultDataConnection.DomainDataSet; }
        }
    }



    /// <summary>
    /// Reads per-time-step tractive stress, tractive hydraulic radius and the two tractive stress
    /// exceedance flags for mapped links from the SW2 reader.
    /// </summary>
    public class TractiveStressResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public TractiveStressResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GVFTractiveStressResults")
        { }
                
        /// <summary>
        /// Reads a single time step. A closed reader or an unmapped element gives NaN, and an
        /// unknown field also ends as NaN through GetLinkValue.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (sw2Reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                return GetLinkValue(elementID, scenarioID, fieldTypeName,timeStep, sw2Reader);
            }

            return double.NaN;
        }

        /// <summary>
        /// The switch only handles the fallback for a closed reader or an unmapped link, and unknown
        /// fields. Open-reader reads happen after it. Array length follows the scenario's time step
        /// count from NaNDoubleArray.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            bool hasResults = sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID);

            switch (fieldTypeName)
            {
                case "GVFTractiveStressResults_CalculatedTractiveStress":
                case "GVFTractiveStressResults_TractiveHydraulicRadius":
                    if (!hasResults)
                    {
                        return NaNDoubleArray(scenarioID);
                    }
                    break;
                case "GVFTractiveStressResults_TractiveStressTargetExceeded":
                case "GVFTractiveStressResults_TractiveStressEverExceeded":
                    // On the fallback path, the two flag fields return an all-false bool array of
                    // the time-step length instead of NaNs.
                    var metNonExceedanceArray = new bool[NaNDoubleArray(scenarioID).Length];
                    if (!hasResults)
                    {
                        return metNonExceedanceArray;
                    }
                    break;
                default:
                    return NaNDoubleArray(scenarioID);
            }

            // Reached only with an open reader, a mapped link and one of the four known fields.
            // For example, with a time-step count of 3, steps 0, 1 and 2 are read, and each boxed
            // result is unboxed to bool or double to fill the array.
            if ((fieldTypeName.Equals("GVFTractiveStressResults_TractiveStressTargetExceeded")
                || fieldTypeName.Equals("GVFTractiveStressResults_TractiveStressEverExceeded")))
            {
                var logicalArray = new bool[NaNDoubleArray(scenarioID).Length];
                for (int timeStep = 0; timeStep < logicalArray.Length; timeStep++)
                {
                    var toAdd = (bool)GetLinkValue(elementID, scenarioID, fieldTypeName, timeStep, sw2reader);
                    logicalArray[timeStep] = toAdd;
                }
                return logicalArray;
            }
            else
            {
                var numericalArray = new double[NaNDoubleArray(scenarioID).Length];
                for (int timeStep = 0; timeStep < numericalArray.Length; timeStep++)
                {
                    // Unboxing as double works because both numeric fields return a boxed double
                    // from GetLinkValue.
                    var toAdd = (double)GetLinkValue(elementID, scenarioID, fieldTypeName, timeStep, sw2reader);
                    numericalArray[timeStep] = toAdd;
                }

                return numericalArray;
            }
        }

        private object GetLinkValue(int elementID, int scenarioID, string fieldTypeName, int timeStep, ISW2ResultReader sw2reader)
        {
            // The link index is looked up on every call, so building a full series repeats the
            // lookup once per time step.
            int elementIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

            switch (fieldTypeName)
            {
                case "GVFTractiveStressResults_CalculatedTractiveStress":
                    return TractiveStress(timeStep, elementIndex, sw2reader);
                case "GVFTractiveStressResults_TractiveHydraulicRadius":
                    return HydraulicRadius(timeStep, elementIndex, sw2reader);
                case "GVFTractiveStressResults_TractiveStressTargetExceeded":
                    return IsTSExceeded(timeStep, elementIndex, sw2reader);
                case "GVFTractiveStressResults_TractiveStressEverExceeded":
                    return IsTSEverExceeded(timeStep, elementIndex, sw2reader);
                default:
                    return double.NaN;
            }
        }

        private double TractiveStress(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
        {
            return sw2reader.DynamicResults.GetLinkValueAtTime(timeStep, elementIndex, SW2LinkResults.TractiveStress);
        }

        private double HydraulicRadius(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
        {
            return sw2reader.DynamicResults.GetLinkValueAtTime(timeStep, elementIndex, SW2LinkResults.HydraulicRadius);
        }

        private bool IsTSExceeded(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
        {
            // Like the surcharge flag, the value is truncated to int and only 1 counts as
            // exceeded; IsTSEverExceeded below uses the same rule.
            return (int)sw2reader.DynamicResults.GetLinkValueAtTime(timeStep, elementIndex, SW2LinkResults.IsTSExceeded) == 1;
        }

        private bool IsTSEverExceeded(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
        { 
            return (int)sw2reader.DynamicResults.GetLinkValueAtTime(timeStep, elementIndex, SW2LinkResults.IsTSEverExceeded) == 1;
        }
    }

    /// <summary>
    /// Serves link velocity statistics, which the SW2 reader holds as one value per link with no
    /// time index, so the timeStep argument is ignored.
    /// </summary>
    public class VelocityStatisticsResultRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public VelocityStatisticsResultRecordDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, "VelocityStatistics")
        { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The open check is made on the SW2 reader, which is where the statistics are read
            // from.
            SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                // Both fields are read from the link statistics table at the link's result index:
                // the maximum velocity and the time at which it occurred.
                int elementIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                
                switch(fieldTypeName)
                {
                    case "VelocityStatistics_MaxVelocity":
                        return (double)sw2reader.LinkStatistics.GetResult(LinkStatistics.MaxLinkVelocity, elementIndex);
                    case "VelocityStatistics_TimeToMaxVelocity":
                        return (double)sw2reader.LinkStatistics.GetResult(LinkStatistics.MaxLinkVelocityTime, elementIndex);
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// This broker reads no time series, so every request returns the NaN array whatever the
        /// field.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }
    }

    /// <summary>
    /// Builds pollutant concentration curves for nodes, links and subcatchments from the output
    /// reader. The result is a nested collection with one row per pollutant, and each row holds a
    /// time-versus-concentration curve.
    /// </summary>
    public class WaterQualityDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// ID of the support element manager whose element IDs are used as pollutant IDs and whose
        /// count is the pollutant count.
        /// </summary>
        private const int PollutantElementTypeID = 4;

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            // An element qualifies when the reader is open and the element is mapped as a node,
            // link or catchment in this scenario.
            if (reader.IsOpen() && (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)
                || SWMMResultDataConnection.IsMappedLink(elementID, scenarioID)
                || SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID)))
            {
                switch (fieldTypeName)
                {
                    case "PollutantsCollection":
                        // The domain element type decides which result table and index map are
                        // used; any type not listed here returns null.
                        switch ((GarvivikDomainElementTypes)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
                        {
                            case GarvivikDomainElementTypes.Reservoir: //reservoir also stores it in node table in sw5 model
                            case GarvivikDomainElementTypes.Node:
                            case GarvivikDomainElementTypes.OutfallV2:
                            case GarvivikDomainElementTypes.JunctionV2:
                            case GarvivikDomainElementTypes.StorageUnitV2:
                            case GarvivikDomainElementTypes.InletV2:
                                return NewNodePollutantCollection(reader, elementID, scenarioID);

                            case GarvivikDomainElementTypes.Conduit:
                            case GarvivikDomainElementTypes.ConduitV2:
                                return NewLinkPollutantCollection(reader, elementID, scenarioID);

                            case GarvivikDomainElementTypes.Subcatchment:
                            case GarvivikDomainElementTypes.SubcatchmentV2:
                                return NewSubcatchmentPollutantCollection(reader, elementID, scenarioID);

                            default:
                                return null;
                        }
                    case "PollutantsCollectionCount":
                        // The count comes from the domain's pollutant elements rather than from
                        // the reader, so it is the same for every element.
                        return ResultDataConnection.DomainDataSet.SupportElementManager(PollutantElementTypeID).Count;
                    default:
                        return double.NaN;
                }
            }

            // Fallback for a closed reader or an unmapped element: an empty PollutantsCollection,
            // a count of 0, and an IndexOutOfRangeException for any other field, unlike the NaN
            // returned for unknown fields above.
            switch (fieldTypeName)
            {
                case "PollutantsCollection":
                    var field = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("PollutantsCollection");
                    DataTable pollutantsTable;
                    return NewEmptyCollectionFieldListManager(field, CollectionFieldListManagerBase.NullFilterID, out pollutantsTable);

                case "PollutantsCollectionCount":
                    return 0;

                default:
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// GetValue returns the time series inside the PollutantsCollection curves; this method
        /// only returns the NaN array.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }

        public WaterQualityDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, "WaterQualityResults")
        { }
                                
        private ICollectionFieldListManager NewNodePollutantCollection(SWMMResultReader reader, int elementID, int scenarioID)
        {
            int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
            // Yields one float array per pollutant, which the builder below indexes by time step.
            List<float[]> concentrationsForPollutants = reader.DynamicResults.NodeResult.GetAllWaterQualitiesOverTimeForElement(nodeIndex);

            return NewElementPollutantCollectionImpl(reader, concentrationsForPollutants);
        }

        private ICollectionFieldListManager NewLinkPollutantCollection(SWMMResultReader reader, int elementID, int scenarioID)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            List<float[]> concentrationsForPollutants = reader.DynamicResults.LinkResult.GetAllWaterQualitiesOverTimeForElement(linkIndex);

            return NewElementPollutantCollectionImpl(reader, concentrationsForPollutants);
        }

        private ICollectionFieldListManager NewSubcatchmentPollutantCollection(SWMMResultReader reader, int elementID, int scenarioID)
        {
            int subcatchIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
            List<float[]> concentrationsForPollutants = reader.DynamicResults.SubcatchmentResult.GetAllWaterQualitiesOverTimeForElement(subcatchIndex);

            return NewElementPollutantCollectionImpl(reader, concentrationsForPollutants);
        }

        /// <summary>
        /// Creates the outer collection with one row per pollutant ID and fills each row's nested
        /// curve table with one time and concentration row per time step. It then attaches the
        /// nested collections back to the outer curve field.
        /// </summary>
        private ICollectionFieldListManager NewElementPollutantCollectionImpl(SWMMResultReader reader, List<float[]> concentrationsForPollutants)
        {
            var curveFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("PollutantsCollection");
            DataTable newCollectionFieldManagerDataTable;
            ICollectionFieldListManager retVal = NewEmptyCollectionFieldListManager(curveFieldType, CollectionFieldListManagerBase.NullFilterID, out newCollectionFieldManagerDataTable);
            
            IEditField subFlowAssValues = (IEditField)retVal.Field("PollutantsCollection_PollutantID");
            IEditField subFlow = (IEditField)retVal.Field("ResultTimeConcentrationCurve");
                        
            IList pollutantIds = GetPollutantIds();

            //create new pollutant collections
            var collectionFLMForElementPollutant = GetNewPollutantDictionary(pollutantIds, retVal);

            //Get time steps
            double[] restult = reader.DynamicResults.TimeStepsInSeconds();

            // Pairs the i-th concentration series with the i-th pollutant ID, so both lists must
            // follow the same order. For example, 2 pollutants and 3 time steps add 3 rows to each
            // nested table, 6 in all. Each series must be at least as long as the time-step array.
            for (int pollutantIndex = 0; pollutantIndex < concentrationsForPollutants.Count; pollutantIndex++)
            {
                var index = pollutantIndex;
                int pollutantID = (int)pollutantIds[index];
                ICollectionFieldListManager pollutantCollFLM = collectionFLMForElementPollutant[pollutantID];

                DataTable pollutantCollFLMTable = ((InMemoryCollectionFieldListManagerBase)pollutantCollFLM).DataTable;
                // BeginLoadData suspends notifications, index upkeep and constraint checks during
                // the bulk add. EndLoadData restores them and can throw if a loaded row breaks a
                // constraint.
                pollutantCollFLMTable.BeginLoadData();

                for (int timestepIndex = 0; timestepIndex < restult.Length; timestepIndex++)
                {
                    double timestep = restult[timestepIndex];
                    double wqVal = concentrationsForPollutants[index][timestepIndex];

                    DataRow curveRow = pollutantCollFLMTable.NewRow();
                    // ParentRowID is one-based: the pollutant at position 0 links to parent row 1.
                    curveRow["ParentRowID"] = pollutantIndex + 1;
                    curveRow["ResultTimeConcentrationCurve_Time"] = timestep;
                    curveRow["ResultTimeConcentrationCurve_Concentration"] = wqVal;

                    pollutantCollFLMTable.Rows.Add(curveRow);
                }

                pollutantCollFLMTable.EndLoadData();

            }

            // Writes each nested collection back onto the ResultTimeConcentrationCurve field at
            // row i, in the same order in which the rows were added.
            for (int i = 0; i < pollutantIds.Count; i++)
            {
                int pollutantId = (int)pollutantIds[i];
                subFlow.SetValue(i, collectionFLMForElementPollutant[pollutantId]); //set pollutant collection pollutant
            }

            return retVal;
        }

        private HmIDCollection GetPollutantIds()
        {
            // The IDs come back in the manager's order, which sets the row order of the outer
            // collection.
            return ResultDataConnection.DomainDataSet.SupportElementManager(PollutantElementTypeID).ElementIDs();
        }

        /// <summary>
        /// For each pollutant ID, appends a row to the outer collection, stamps the ID on it and
        /// takes the nested curve collection that row holds. A repeated ID makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        private IDictionary<int, ICollectionFieldListManager> GetNewPollutantDictionary(IList pollutantIds, ICollectionFieldListManager retVal)
        {
            IEditField subFlow = (IEditField)retVal.Field("ResultTimeConcentrationCurve");
            IEditField subFlowAssValues = (IEditField)retVal.Field("PollutantsCollection_PollutantID");
            IDictionary<int, ICollectionFieldListManager> collectionFLMForElementPollutant = new Dictionary<int, ICollectionFieldListManager>();
            
            for (int i = 0; i < pollutantIds.Count; i++)
            {
                int pollutantId = (int)pollutantIds[i];
                int row = retVal.Add();
                subFlowAssValues.SetValue(row, pollutantId);

                ICollectionFieldListManager pollutantCollFLM = 
                    (ICollectionFieldListManager)subFlow.GetValue(row);
                
                collectionFLMForElementPollutant.Add(pollutantId, pollutantCollFLM);
            }

            return collectionFLMForElementPollutant;
        }
    }
}
