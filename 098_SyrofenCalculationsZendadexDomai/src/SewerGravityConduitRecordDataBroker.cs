/*
 * Serves gravity-conduit result fields for one element and scenario by reading the scenario's
 * sewer results file through an output reader, deriving some fields from other result brokers, and
 * passing any other field to the gravity base broker. Each public entry point fetches the
 * scenario's reader from the storm sewer connection and falls back to the base broker when that
 * reader is not open. Caller time steps index a combined timeline and are translated through the
 * Zendadex connection into hydraulic step indexes, where -1 means no hydraulic result exists at
 * that point. Such points become NaN, false, zero, null or "N/A", depending on the field. Readers
 * that are not of the EPS kind get one-element arrays built from single GetValue calls at step 0.
 * Profile collections are filled from the reader for conduits, and for other links they are built
 * from the grades at the two end nodes.
 */
using System;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Broker for gravity conduit results that works over a Zendadex result connection; the casts
    /// in its methods require the storm sewer connection to be a ZendadexResultDataConnection.
    /// </summary>
    public class SewerGravityConduitRecordDataBroker : GravityConduitRecordDataBroker
    {
        /// <summary>
        /// Holds no state of its own; every lookup goes through the connection passed to the base.
        /// </summary>
        public SewerGravityConduitRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }

        /// <summary>
        /// Returns one field value for a single time step. Profile collections, friction slope,
        /// jump flags, depth ratios and profile descriptions are worked out here, and the remaining
        /// conduit fields are read straight from the reader, all after the caller's step has been
        /// translated to a hydraulic step index.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is looked up on every call rather than cached, so each call sees whatever
            // reader the connection currently holds for the scenario.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
            // A result of -1 means the combined-timeline step has no hydraulic counterpart; each
            // field branch below checks it before touching the reader.
            int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

            // With a closed reader, control skips every branch and ends at the base broker call at
            // the bottom.
            if (outputReader.IsOpen())
            {
                // Profile collections are handled before the conduit index check, because
                // diversion links are not in the conduit map but still get a profile.
                if (fieldTypeName == "GVFConduitProfileCollection") // Profile Collection
                {
                    // Null rather than an empty collection signals that no profile exists at this
                    // step.
                    if (hydraulicTimeStep == -1)
                        return null;
                    // Elements the reader does not accept as conduits get a two-point profile
                    // built from their end nodes' hydraulic grades.
                    if (outputReader.IsConduitValid(elementID))
                        return GetConduitProfileCollectionFieldListManager(outputReader, hydraulicTimeStep, elementID);
                    // Not a pipe - must be a diversion link - calculate profile.
                    return BuildDiversionProfileCollection(elementID, scenarioID, hydraulicTimeStep);
                }
                else if (outputReader.Header != null && (!outputReader.Header.ConduitIdToIndexMap.Contains(elementID)))
                    return double.NaN;
                else if (outputReader == null)
                    return double.NaN;
                else if ((outputReader != null) && (outputReader.Header == null))
                    return double.NaN;
                else
                {
                    // The rise is read for every field that reaches this branch, including fields
                    // that do not divide by it.
                    IResultNonTimeVariantField riseField = (IResultNonTimeVariantField)CurrentDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
                    double riseFeet = (double)riseField.GetValue(elementID, scenarioID);

                    // The Contains test above has already returned NaN for IDs missing from the
                    // map, so this lookup finds a key.
                    int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                    switch (fieldTypeName)
                    {
                        // Friction slope is the energy grade drop across the conduit divided by
                        // its length; for example, 100.5 in and 100.0 out over 250 ft gives 0.5 /
                        // 250 = 0.002.
                        case "GVFConduitResults_FrictionSlope":
                            if (hydraulicTimeStep == -1)
                                return double.NaN;
                            // The length field is taken from the element manager that matches the
                            // element's own type ID.
                            int conduitTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                            IUnitizedField lenField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager(conduitTypeID).ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");

                            // The bounding energy grade broker is given the caller's untranslated
                            // time step, not hydraulicTimeStep.
                            double deltaEnergyGrade = GetDeltaEnergyGrade(elementID, timeStep, scenarioID);

                            double conduitLengthFeet = lenField.GetDoubleValue(elementID);
                            double friction = deltaEnergyGrade / conduitLengthFeet;
                            return friction;

                        // A step without hydraulic results reports no jump instead of NaN, since
                        // the field is boolean.
                        case "GVFConduitResults_HasHydraulicJump":
                            if (hydraulicTimeStep == -1)
                                return false;
                            int profileDescriptionEnumPosition = outputReader.GetInt32Result(hydraulicTimeStep,
                              ElementResultType.Conduit,
                              elementID,
                              "GVFConduitResults_ProfileDescription");
                            // H1, H2 and Hydraulic_Jump profiles are the three types reported as a
                            // jump; every other profile type gives false.
                            if ((profileDescriptionEnumPosition == (int)(GraduallyVariedFlowProfileType.H1)) ||
                                (profileDescriptionEnumPosition == (int)(GraduallyVariedFlowProfileType.H2)) ||
                                profileDescriptionEnumPosition == (int)(GraduallyVariedFlowProfileType.Hydraulic_Jump))
                            {
                                return true;
                            }
                            return false;

                        case "GVFConduitResults_BranchID":
                            // Branch IDs come from a header map, so this case reads no time step
                            // and does not check for -1.
                            return (int)(((GravityOutputHeaderReader)outputReader.Header).ConduitIdBranchIdMap[elementID]);

                        // These fields share one path: the field name is passed unchanged to the
                        // reader at the translated step.
                        case "GVFConduitResults_NormalDepth":
                        case "GVFConduitResults_CriticalDepth":
                        case "GVFConduitResults_FroudeNumber":
                        // The sewer results file holds a conduit's end velocities (the reader maps these names to
                        // them); it holds no end energy grades, from which the gravity base broker computes them.
                        case "GVFConduitResults_VelocityIn":
                        case "GVFConduitResults_VelocityOut":
                            if (hydraulicTimeStep == -1)
                                return double.NaN;
                            return outputReader.GetDoubleResult(hydraulicTimeStep, ElementResultType.Conduit, elementID, fieldTypeName);
                        case "GVFConduitResults_NormalDepthOverRise":
                            if (hydraulicTimeStep == -1)
                                return double.NaN;
                            // Reuses the NormalDepth case through a recursive call with the same
                            // caller step; for example, 1.5 ft normal depth in a 3 ft rise gives
                            // (1.5 / 3) × 100 = 50.
                            double normalDepthFeet = (double)GetValue(elementID, scenarioID, "GVFConduitResults_NormalDepth", timeStep);

                            return (normalDepthFeet / riseFeet) * 100.0;

                        case "GVFConduitResults_AverageEndDepthRise":
                            if (hydraulicTimeStep == -1)
                                return double.NaN;
                            // The mean of the in and out depths is expressed as a percentage of
                            // the rise; for example, depths of 2 and 1 ft in a 3 ft rise give (1.5
                            // / 3) × 100 = 50.
                            double endDepthFeet = GetAverageEndDepth(elementID, timeStep, scenarioID);
                            return (endDepthFeet / riseFeet) * 100.0;

                        case "GVFConduitResults_ProfileDescription":
                            // At a step with no hydraulic result this case returns a double NaN,
                            // while at other steps it returns a string.
                            if (hydraulicTimeStep == -1)
                                return double.NaN;
                            // The reader stores the profile type as an integer enum position,
                            // which is cast back to the enum.
                            GraduallyVariedFlowProfileType profileDesc = (GraduallyVariedFlowProfileType)outputReader.GetInt32Result(hydraulicTimeStep,
                              ElementResultType.Conduit,
                              elementID,
                              fieldTypeName);
                            // Returns the display text for the profile type rather than the enum
                            // value.
                            return DirectStepProfileCalculator.ProfileTypeToDescriptionString(profileDesc);

                        default:
                            // Conduit fields not listed above are resolved by the gravity base
                            // broker.
                            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);


                    }

                }
            }

            // Reached only when the reader is not open.
            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
        }

        /// <summary>
        /// Returns a field's values over the whole combined timeline. EPS readers produce one entry
        /// per timeline step, mapped from per-hydraulic-step results, and other readers are sent to
        /// GetValuesOverTimeSS.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // Only the EPS reader carries a hydraulic time series that needs mapping onto the
                // combined timeline.
                if (outputReader is OutputReader.SewerGravityEPSOutputReader)
                {

                    // The number of combined-timeline steps sets the length of every array
                    // returned from this branch.
                    double[] timeArray = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int numElements = timeArray.Length;

                    if (fieldTypeName == "GVFConduitProfileCollection") // Profile Collection
                    {
                        // One slot per timeline step; slots with no hydraulic step stay null.
                        ICollectionFieldListManager[] allProfileCollectionFieldListManagers = new ICollectionFieldListManager[numElements];

                        ICollectionFieldListManager[] profileCollectionFieldListManagers = null;
                        if (outputReader.IsConduitValid(elementID))
                        {
                            // Builds one manager per hydraulic step in a single pass, and the
                            // timeline mapping below reuses them.
                            profileCollectionFieldListManagers = GetConduitProfileCollectionFieldListManagers(outputReader, elementID);
                        }


                        // Elements the reader does not accept as conduits get null here, unlike
                        // GetValue, which builds a diversion profile for them.
                        if (profileCollectionFieldListManagers == null)
                            return null;

                        for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                        {
                            // Each timeline index is translated separately, and several timeline
                            // steps can map to the same hydraulic index and so share one manager.
                            int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, elementIndex);
                            if (hydraulicTimeStepIndex == -1)
                            {
                                allProfileCollectionFieldListManagers[elementIndex] = null;

                            }
                            else
                            {
                                allProfileCollectionFieldListManagers[elementIndex] = profileCollectionFieldListManagers[hydraulicTimeStepIndex];
                            }

                        }
                        return allProfileCollectionFieldListManagers;

                    }

                    // The rise is read once and used by both percentage cases below.
                    double riseFeet = GetConduitRiseInFeet(scenarioID, elementID);

                    // This array is shared by the double-valued cases below and is returned by
                    // whichever case fills it.
                    double[] returnArray = new double[numElements];
                    switch (fieldTypeName)
                    {
                        case "GVFConduitResults_HasHydraulicJump":
                            // Jump flags are computed once per hydraulic step and then spread onto
                            // the timeline; the same three profile types as in GetValue count as a
                            // jump.
                            int[] profileDescriptionEnumArray = outputReader.GetInt32sOverTime(ElementResultType.Conduit,
                            elementID,
                            "GVFConduitResults_ProfileDescription");
                            bool[] tempBoolArray = new bool[profileDescriptionEnumArray.Length];
                            for (int i = 0; i < profileDescriptionEnumArray.Length; i++)
                            {
                                int descriptionEnum = profileDescriptionEnumArray[i];
                                if ((descriptionEnum == (int)(GraduallyVariedFlowProfileType.H1)) ||
                                (descriptionEnum == (int)(GraduallyVariedFlowProfileType.H2)) ||
                                descriptionEnum == (int)(GraduallyVariedFlowProfileType.Hydraulic_Jump))
                                {
                                    tempBoolArray[i] = true;
                                }
                                else
                                {
                                    tempBoolArray[i] = false;
                                }

                            }

                            bool[] allResultBoolArray = new bool[numElements];
                            for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                            {
                                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, elementIndex);
                                if (hydraulicTimeStepIndex == -1)
                                {
                                    // Timeline steps with no hydraulic result report false.
                                    allResultBoolArray[elementIndex] = false;
                                }
                                else
                                {
                                    allResultBoolArray[elementIndex] = tempBoolArray[hydraulicTimeStepIndex];
                                }

                            }
                            return allResultBoolArray;

                        case "GVFConduitResults_NormalDepthOverRise":
                            // The recursive call goes through the default case, so its array is
                            // already on the timeline with NaN gaps, and NaN divided by the rise
                            // stays NaN. For example, 1.2 ft in a 2.4 ft rise gives 50.
                            double[] normalDepthFeetArray = GetValuesOverTime(elementID, scenarioID, "GVFConduitResults_NormalDepth") as double[];

                            for (int i = 0; i < numElements; i++)
                            {
                                returnArray[i] = (normalDepthFeetArray[i] / riseFeet) * 100.0;

                            }
                            return returnArray;
                        case "GVFConduitResults_AverageEndDepthRise":
                            // Depths come from the bounding depth broker's own time series, which
                            // is indexed by the same timeline positions as this array.
                            IResultRecordDataBroker depthBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
                            double[] inDepthArray = depthBroker.GetValuesOverTime(elementID, scenarioID, "BoundingDepthResults_DepthIn") as double[];
                            double[] outDepthArray = depthBroker.GetValuesOverTime(elementID, scenarioID, "BoundingDepthResults_DepthOut") as double[];

                            for (int i = 0; i < numElements; i++)
                            {

                                // Only the in depth is checked for NaN; a NaN out depth still
                                // carries into the result through the addition.
                                if (double.IsNaN( inDepthArray[i]))
                                {
                                    returnArray[i] = double.NaN;
                                }
                                else
                                { 
                                    // For example, an in depth of 2 ft and an out depth of 1 ft in
                                    // a 3 ft rise give ((2 + 1) / 2 / 3) × 100 = 50.
                                    returnArray[i] = (((inDepthArray[i] + outDepthArray[i]) / 2.0) / riseFeet) * 100.0;
                                }

                            }
                            return returnArray;


                        case "GVFConduitResults_FrictionSlope":
                            // The energy grade series come from the bounding broker, and the
                            // length is read once for all steps.
                            IResultRecordDataBroker energyBroker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
                            double[] inElevationArray = energyBroker.GetValuesOverTime(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn") as double[];
                            double[] outElevationArray = energyBroker.GetValuesOverTime(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut") as double[];

                            int conduitTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                            IUnitizedField lenField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager(conduitTypeID).ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");

                            double conduitLengthFeet = lenField.GetDoubleValue(elementID);
                            for (int i = 0; i < numElements; i++)
                            {

                                // As with depths, only the in series is checked for NaN before the
                                // difference is taken.
                                if (double.IsNaN(inElevationArray[i]))
                                {
                                    returnArray[i] = double.NaN;
                                }
                                else
                                {
                                    // For example, 100.5 in and 100.0 out on a 250 ft conduit give
                                    // 0.002.
                                    returnArray[i] = (inElevationArray[i] - outElevationArray[i]) / conduitLengthFeet;
                                }

                            }
                            return returnArray;


                        // C# picks a switch section by its label, not by its position, so the
                        // integer and description cases written after this default are still
                        // reached for their names.
                        default:
                            // The reader returns one value per hydraulic step, and resultArray is
                            // indexed by the translated hydraulic index.
                            double[] resultArray = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
                            for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                            {
                                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, elementIndex);
                                if (hydraulicTimeStepIndex == -1)
                                {
                                    // Timeline steps with no hydraulic result become NaN.
                                    returnArray[elementIndex] = double.NaN;
                                }
                                else
                                {
                                    returnArray[elementIndex] = resultArray[hydraulicTimeStepIndex];
                                }

                            }
                            return returnArray;

                        // Integer fields follow the same mapping but fill gaps with 0 instead of
                        // NaN.
                        case "GVFConduitProfileCollectionCount":
                        case "GVFConduitProfileCollection_Length":
                            int[] resultInt32Array = outputReader.GetInt32sOverTime(ElementResultType.Conduit, elementID, fieldTypeName);

                            int[] returnResultInt32Array = new int[numElements];
                            for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                            {
                                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, elementIndex);
                                if (hydraulicTimeStepIndex == -1)
                                {
                                    returnResultInt32Array[elementIndex] = 0;
                                }
                                else
                                {
                                    returnResultInt32Array[elementIndex] = resultInt32Array[hydraulicTimeStepIndex];
                                }

                            }

                            return returnResultInt32Array;

                        // Each hydraulic step's enum is turned into its description text before
                        // mapping, and timeline gaps get "N/A".
                        case "GVFConduitResults_ProfileDescription":
                            int[] profileDescriptionEnumArray2 = outputReader.GetInt32sOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
                            string[] tempStringArray = new string[profileDescriptionEnumArray2.Length];
                            for (int i = 0; i < profileDescriptionEnumArray2.Length; i++)
                            {
                                int descriptionEnum2 = profileDescriptionEnumArray2[i];

                                tempStringArray[i] = DirectStepProfileCalculator.ProfileTypeToDescriptionString((GraduallyVariedFlowProfileType)descriptionEnum2);

                            }

                            string[] allResultStringArray = new string[numElements];
                            for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                            {
                                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, elementIndex);
                                if (hydraulicTimeStepIndex == -1)
                                {
                                    allResultStringArray[elementIndex] = "N/A";
                                }
                                else
                                {
                                    allResultStringArray[elementIndex] = tempStringArray[hydraulicTimeStepIndex];
                                }

                            }
                            return allResultStringArray;


                    }

                }
                else
                {
                    // Non-EPS readers have a single result set, so each field becomes a
                    // one-element array.
                    return GetValuesOverTimeSS(elementID, scenarioID, fieldTypeName, outputReader);
                }

            }
            // A closed reader defers the whole request to the base broker.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

        /// <summary>
        /// Wraps a single GetValue result at step 0 in a one-element array of the field's type. The
        /// casts require GetValue to return that type for the listed names, and fields not listed
        /// give a single NaN without any call to GetValue. The reader parameter is not read.
        /// </summary>
        public System.Array GetValuesOverTimeSS(int elementID, int scenarioID, string fieldTypeName, Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader)
        {
            switch (fieldTypeName)
            {
                case "GVFConduitProfileCollection": // Profile Collection
                    // An object array, because the profile value is a collection manager or null.
                    return new object[] { GetValue(elementID, scenarioID, fieldTypeName, 0) };


                case "GVFConduitResults_HasHydraulicJump":
                    return new bool[] { (bool)GetValue(elementID, scenarioID, fieldTypeName, 0) };


                case "GVFConduitResults_NormalDepthOverRise":
                case "GVFConduitResults_AverageEndDepthRise":
                case "GVFConduitResults_FrictionSlope":
                case "GVFConduitResults_AverageVelocity":
                case "GVFConduitResults_DepthIn":
                case "GVFConduitResults_DepthOut":
                case "GVFConduitResults_HydraulicGradeIn":
                case "GVFConduitResults_HydraulicGradeOut":
                case "GVFConduitResults_VelocityIn":
                case "GVFConduitResults_VelocityOut":
                case "GVFConduitResults_NormalDepth":
                case "GVFConduitResults_CriticalDepth":
                case "GVFConduitResults_Headloss":

                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };



                case "GVFConduitProfileCollectionCount":
                case "GVFConduitProfileCollection_Length":

                    return new int[] { (int)GetValue(elementID, scenarioID, fieldTypeName, 0) };


                case "GVFConduitResults_ProfileDescription":

                    return new string[] { (string)GetValue(elementID, scenarioID, fieldTypeName, 0) };


                default:

                    return new double[] { double.NaN };



            }
        }

        /// <summary>
        /// Returns hydrologic-timeline series for conduit flow, total hydrograph volume and
        /// diversion link flow from the EPS reader's hydrologic results. Any other field, or an
        /// element the reader does not accept, goes to the base broker's GetValuesOverTime.
        /// </summary>
        public override System.Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                switch (fieldTypeName)
                {
                   
                    case "FlowSummaryResults_TotalHydrographVolume":
                        // Both hydrologic cases cast to the EPS reader, so a different reader type
                        // reaching them throws an invalid cast.
                        if (outputReader.IsConduitValid(elementID))
                        {
                            int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                            // The column index is resolved from the field name by the reader, and
                            // the conduit index comes from the header map.
                            return ((OutputReader.SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResults(conduitIndex,
                                                                          outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);

                        }
                        // An element the reader does not accept as a conduit leaves the switch and
                        // reaches the base call after it.
                        break;
                    case "GVFConduitResults_Flow":
                        if (outputReader.IsConduitValid(elementID))
                        {
                            int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                            return ((OutputReader.SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResults(conduitIndex,
                                                                          outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
                        }
                        else if (outputReader.IsDiversionLinkValid(elementID))
                        {
                            // Diversion links have their own index map and their own result block
                            // in the hydrologic reader.
                            int index = (int)outputReader.Header.DiversionLinkIdToIndexMap[elementID];
                            return ((OutputReader.SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.DiversionLinkDoubleResults(index,
                                                                          outputReader.CalculateResultFieldIndex(ElementResultType.DiversionLink, fieldTypeName));
                        }
                        break;
                    default:
                        return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);

                }

                return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
            }
            // A closed reader gives the base broker's NaN-filled array for the scenario.
            return base.NaNDoubleArray(scenarioID);
        }


        /// <summary>
        /// Builds a dictionary keyed by element ID, calling the single-element overload for each ID
        /// in the collection.
        /// </summary>
        public override IHmIDToObjectDictionary GetValuesOverHydrologicTime(HmIDCollection elementIDs, int scenarioID, string fieldTypeName)
        {
            IHmIDToObjectDictionary hydrographDict = new HmIDToObjectHashtable(elementIDs.Count);

            foreach (int elementID in elementIDs)
            {
                hydrographDict[elementID] = GetValuesOverHydrologicTime(elementID, scenarioID, fieldTypeName);
            }

            return hydrographDict;
        }

        /// <summary>
        /// Averages the bounding in and out depths at the caller's time step; depths of 2 and 1 ft
        /// give 1.5.
        /// </summary>
        double GetAverageEndDepth(int elementID, int activeTimeStep, int scenarioID)
        {
            IResultRecordDataBroker depthBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");

            double inDepthFeet = (double)depthBroker.GetValue(elementID, scenarioID, "BoundingDepthResults_DepthIn", activeTimeStep);
            double outDepthFeet = (double)depthBroker.GetValue(elementID, scenarioID, "BoundingDepthResults_DepthOut", activeTimeStep);

            return (inDepthFeet + outDepthFeet) / 2.0;

        }

        /// <summary>
        /// Returns energy grade in minus energy grade out, which is positive when the grade drops
        /// from inlet to outlet.
        /// </summary>
        double GetDeltaEnergyGrade(int elementID, int activeTimeStep, int scenarioID)
        {
            IResultRecordDataBroker energeBroker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");

            double inElevationFeet = (double)energeBroker.GetValue(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn", activeTimeStep);
            double outElevationFeet = (double)energeBroker.GetValue(elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", activeTimeStep);
            return inElevationFeet - outElevationFeet;

        }

        /// <summary>
        /// Requires an EPS reader and header, since both are cast without a check. It returns one
        /// manager per hydraulic step, each filled by the reader for that step index.
        /// </summary>
        ICollectionFieldListManager[] GetConduitProfileCollectionFieldListManagers(GravityOutputReaderBase outputReader, int conduitElementId)
        {

            // The array length is the header's hydraulic step count, which is also the index range
            // used by the timeline mapping in GetValuesOverTime.
            ICollectionFieldListManager[] collectionFieldListManagers = new ICollectionFieldListManager[((OutputReader.SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps];
            for (int timeStepIndex = 0; timeStepIndex < ((OutputReader.SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps; timeStepIndex++)
            {
                DataTable unitizedPropProfileTable = null;
                IResultFieldType profileCollectionFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GVFConduitProfileCollection");
                // A fresh empty manager and its table are made for each step, and the reader
                // writes that step's profile into the table through the ref argument.
                collectionFieldListManagers[timeStepIndex] = NewEmptyCollectionFieldListManager(profileCollectionFieldType, CollectionFieldListManagerBase.NullFilterID, out unitizedPropProfileTable);
                ((OutputReader.SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.GetConduitProfileCollection(ref unitizedPropProfileTable, timeStepIndex, conduitElementId);
            }

            return collectionFieldListManagers;
        }

        /// <summary>
        /// Builds a profile manager for one step; EPS readers read the given hydraulic step, and
        /// any other reader is cast to the steady reader and read at step 0.
        /// </summary>
        ICollectionFieldListManager GetConduitProfileCollectionFieldListManager(GravityOutputReaderBase outputReader, int timeStepIndex, int conduitElementId)
        {
            DataTable unitizedPropProfileTable = null;
            IResultFieldType profileCollectionFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GVFConduitProfileCollection");
            ICollectionFieldListManager collectionFieldListManager = NewEmptyCollectionFieldListManager(profileCollectionFieldType, CollectionFieldListManagerBase.NullFilterID, out unitizedPropProfileTable);

            // The type test picks the reader's hydraulic results object; the else branch casts
            // without checking.
            if (outputReader is Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)
                ((OutputReader.SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.GetConduitProfileCollection(ref unitizedPropProfileTable, timeStepIndex, conduitElementId);
            else
                ((OutputReader.SewerGravityOutputReader)outputReader).Dynamic.GetConduitProfileCollection(ref unitizedPropProfileTable, 0, conduitElementId);
            return collectionFieldListManager;
        }

        // Diversion Profile Calculation ------------------------------------

        // Creates a collection field list manager for a diversion profile (which has no profile points).
        // Gets the AHGL for each end of the profile line.
        ICollectionFieldListManager BuildDiversionProfileCollection(int elementId, int scenarioId, int timeStep)
        {
            // The empty manager is created with the same record and field type as conduit
            // profiles, so both paths return the same shape.
            DataTable unitizedPropProfileTable = null;
            IResultFieldType profileCollectionFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GVFConduitProfileCollection");
            ICollectionFieldListManager collectionFieldListManager = NewEmptyCollectionFieldListManager(profileCollectionFieldType, CollectionFieldListManagerBase.NullFilterID, out unitizedPropProfileTable);

            // Get link end node ids.
            IDomainDataSet dataSet = ResultDataConnection.DomainDataSet;
            // Topology start and stop node IDs are read from the base node manager's topology
            // fields using the link's ID.
            IField startNodeField = dataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeField = dataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            int startNodeId = (int)startNodeField.GetValue(elementId);
            int stopNodeId = (int)stopNodeField.GetValue(elementId);

            // Make profile points at pipe ends.
            // First, get the length and AHGL values for the profile.
            DataRow newPropProfileRow = unitizedPropProfileTable.NewRow();

            // The row at distance 0 takes the stop node's grade.
            newPropProfileRow["GVFConduitProfileCollection_Length"] = 0;
            newPropProfileRow["GVFConduitProfileCollection_HydraulicGradeLine"] = GetGravityStopNodeRendatia(stopNodeId, scenarioId, timeStep);
            // Only length and hydraulic grade are known for this profile; energy grade, velocity
            // and depth are left as NaN.
            newPropProfileRow["GVFConduitProfileCollection_EnergyGradeLine"] = double.NaN;
            newPropProfileRow["GVFConduitProfileCollection_Velocity"] = double.NaN;
            newPropProfileRow["GVFConduitProfileCollection_Depth"] = double.NaN;

            unitizedPropProfileTable.Rows.Add(newPropProfileRow);

            newPropProfileRow = unitizedPropProfileTable.NewRow();
            // The second row sits at the link's full unified length and takes the start node's
            // grade.
            newPropProfileRow["GVFConduitProfileCollection_Length"] = GetPipeLengthForProfiling(elementId);
            newPropProfileRow["GVFConduitProfileCollection_HydraulicGradeLine"] = GetGravityStartNodeRendatia(startNodeId, scenarioId, timeStep);
            newPropProfileRow["GVFConduitProfileCollection_EnergyGradeLine"] = double.NaN;
            newPropProfileRow["GVFConduitProfileCollection_Velocity"] = double.NaN;
            newPropProfileRow["GVFConduitProfileCollection_Depth"] = double.NaN;

            // The result is a two-row straight-line profile between the link's end nodes.
            unitizedPropProfileTable.Rows.Add(newPropProfileRow);

            return collectionFieldListManager;
        }

        /// <summary>
        /// Reads the unified length result field for the link, from the same derived link results
        /// record used for friction slope.
        /// </summary>
        double GetPipeLengthForProfiling(int linkId)
        {
            IField lengthField = ResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults");
            return (double)lengthField.GetValue(linkId);
        }

        /// <summary>
        /// Returns the start node's hydraulic grade at the step. Nodes of the
        /// PotentialBasicGravityHmiJunctionNode type use the single basic grade, and all other node
        /// types use the bounding broker's out-side grade.
        /// </summary>
        double GetGravityStartNodeRendatia(int nodeId, int scenarioId, int timeStep)
        {
            IDomainDataSet domainDataSet = ResultDataConnection.DomainDataSet;
            int nodeTypeId = domainDataSet.DomainElementTypeID(nodeId);

            if (nodeTypeId == (int)DomainElementType.PotentialBasicGravityHmiJunctionNode)
            {
                IResultRecordDataBroker basicRendatiaBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                return (double)basicRendatiaBroker.GetValue(nodeId, scenarioId, "BasicHydraulicGradeResults_HydraulicGrade", timeStep);
            }
            else
            {
                IResultRecordDataBroker boundingRendatiaBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                return (double)boundingRendatiaBroker.GetValue(nodeId, scenarioId, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
            }
        }

        /// <summary>
        /// Same choice as for the start node, except that nodes other than basic junctions use the
        /// bounding broker's in-side grade.
        /// </summary>
        double GetGravityStopNodeRendatia(int nodeId, int scenarioId, int timeStep)
        {
            IDomainDataSet domainDataSet = ResultDataConnection.DomainDataSet;
            int nodeTypeId = domainDataSet.DomainElementTypeID(nodeId);

            if (nodeTypeId == (int)DomainElementType.PotentialBasicGravityHmiJunctionNode)
            {
                IResultRecordDataBroker basicRendatiaBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                return (double)basicRendatiaBroker.GetValue(nodeId, scenarioId, "BasicHydraulicGradeResults_HydraulicGrade", timeStep);
            }
            else
            {
                IResultRecordDataBroker boundingRendatiaBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                return (double)boundingRendatiaBroker.GetValue(nodeId, scenarioId, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
            }
        }
    }
}
