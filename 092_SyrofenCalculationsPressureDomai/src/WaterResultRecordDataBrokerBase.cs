/*
 * Shared base for water-network result brokers that turn pressure-engine results into values per
 * element, scenario and time step. A single-step value is taken from the element's full time
 * series. Statistics over all time steps go to GetMinAndMax only when no filter applies and one or
 * two of mean, maximum and minimum are requested; every other request falls back to the base
 * class. Helpers map element IDs to positions in result arrays, read link end nodes from a results
 * reader, translate the engine's numeric link status codes into pipe, pump and valve status
 * values, and build NaN-filled arrays and dictionaries for missing results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    #region Class WaterResultRecordDataBrokerBase

    public abstract class WaterResultRecordDataBrokerBase : ResultRecordDataBrokerBase
    {
        #region Enumerations

        private enum AlertsStatus
        {
            None            = 0,
            Informational   = 1,
            Warning         = 2,
            Critical        = 3
        }

        /// <summary>
        /// GetPipeStatusFrom returns these values cast to int.
        /// </summary>
        private enum PipeResultControlStatus
        {
            PipeResultOpen   = 0,
            PipeResultClosed = 1
        }

        /// <summary>
        /// Protected so derived brokers can compare against the ints that GetPumpStatusFrom
        /// returns.
        /// </summary>
        protected enum PumpResultControlStatus
        {
            PumpResultOn               = 0,
            PumpResultOff              = 1,
            PumpResultCannotDeliverHead= 2,
            PumpResultCannotDeliverFlow= 3
        }

        /// <summary>
        /// GetValveStatusFrom returns these values cast to int.
        /// </summary>
        private enum ValveResultControlStatus
        {
            ValveResultActive   = 0,
            ValveResultInactive = 1,
            ValveResultClosed   = 2
        }

        protected static double    GRAVITY = 32.17405;                  // ft/sec^2
        protected static double    SPECIFIC_WEIGHT_WATER_4C = 62.42796057;  // units: lb/ft^3 (based on m/s^2 for gravity)
        protected static double    GPMperCFS = 448.831; // 448.831 gpm = 1.0 CFS

        /// <summary>
        /// Engine status codes. The status methods take the status as a double and test it for
        /// exact equality against these whole numbers.
        /// </summary>
        static private double XHEAD         = 0;       // pump cannot deliver head
        static private double TEMPCLOSED    = 1;       // temporarily closed
        static private double CLOSED        = 2;       // closed
        static private double OPEN          = 3;       // open
        static private double ACTIVE        = 4;       // valve control in force
        static private double XFLOW         = 5;       // pump cannot deliver design flow
        static private double XFCV          = 6;       // FCV cannot deliver design flow
        static private double XPRESSURE     = 7;       // valve cannot produce control pressure

        #endregion Enumerations

        #region Private Fields

        /// <summary>
        /// Selects whose calculation options GetCalcOptionsFieldValue reads.
        /// </summary>
        private string m_EngineName;

        #region HmIDtoDouble Dictionaries

        /// <summary>
        /// Created on first use by NaNDoubleHashtable and then reused by later calls.
        /// </summary>
        private IHmIDToDoubleDictionary m_NaNDoubleDictionary;

        #endregion HmIDtoDouble Dictionaries

        #endregion Private Fields

        #region Constructor

        public WaterResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultBrokerName, string engineName)
            : base (resultDataConnection, resultBrokerName)
        {
            m_EngineName = engineName;
        }

        /// <summary>
        /// Defaults the engine name, which is read only by GetCalcOptionsFieldValue.
        /// </summary>
        public WaterResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
            m_EngineName = "EpaNetEngine";
        }
        #endregion Constructor

        /// <summary>
        /// A value at one time step is that step's entry of the element's values over time.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The whole series is built on every call and then indexed. A timeStep outside the
            // array makes Array.GetValue throw IndexOutOfRangeException.
            return GetValuesOverTime(elementID, scenarioID, fieldTypeName).GetValue(timeStep);
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Converts domain element type IDs to element IDs. The connection must derive from
            // ResultDataConnectionBase, or the cast throws.
            HmIDCollection    desiredRecordIDs = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs);

            return GetValuesForElementIDs(desiredRecordIDs, scenarioID, fieldTypeName, timeStep);
        }

        public override double [] GetStatisticValues(int scenarioID,
            HmIDCollection   domainElementTypeIDs,
            string           fieldTypeName,
            StatisticType [] statTypes,
            int              timeStepIndex,
            FilterContextCollection filterContexts)
        {
            //
            // Other statistic types are too expensive to calculate via the fast method (GetMinAndMax()).
            // Fall back to the base class to do the math.
            //
            if (timeStepIndex != -1)
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
            //
            // If the original caller had a filter context, we need the base class to handle it.
            //
            if (filterContexts != null && !filterContexts.IsEmpty)
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, -1, filterContexts);

            //
            // Fast calculation needs to handle mean, max, and min
            //
            int t = statTypes.Length;
            // One or two types, for example Minimum and Maximum together, stay on the fast path;
            // zero types, or three and more, go to the base class.
            if (t == 0 || t > 2)
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, -1, filterContexts);

            // A single type other than mean, maximum or minimum sends the whole request to the
            // base class, even if the other requested type qualifies.
            for (int i = 0; i < t; ++i)
            {
                switch (statTypes[i])
                {
                    case StatisticType.Mean:
                    case StatisticType.Maximum:
                    case StatisticType.Minimum:
                        continue;
                    default:
                        return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, -1, filterContexts);
                }
            }
            // Reached only with timeStepIndex -1, no filters, and one or two qualifying types.
            return GetMinAndMax(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes);
        }

        /// <summary>
        /// The cast runs on every access. A connection that does not implement
        /// IPressureResultDataConnection makes each caller throw InvalidCastException.
        /// </summary>
        protected IPressureResultDataConnection WaterDataConnection
        {
            get { return (IPressureResultDataConnection)this.ResultDataConnection; }
        }

        /// <summary>
        /// Produces one value per requested element, read from the result array at that element's
        /// mapped index. Elements absent from the map, or mapped to a negative index, get NaN.
        /// Example: the map {7→2} with values [1.0, 4.0, 9.5] gives 7→9.5, and an unmapped 8 gives
        /// NaN.
        /// </summary>
        protected IDictionary LookupValuesForElementIDs(HmIDCollection elementIDs, int timeStepInSeconds, IDictionary<int, int> elementToIndexMap, double[] resultValues)
        {
            int resultIndex;
            IHmIDToDoubleDictionary    intValues = DictionaryLibrary.NewHmIDToDoubleDictionary(elementIDs.Count);
            for (int i = 0; i < elementIDs.Count; ++i)
            {
                int elementID = elementIDs[i];
                if (!elementToIndexMap.TryGetValue(elementID, out resultIndex))
                    resultIndex = -1;
                else if (resultIndex >= 0)
                {
                    intValues[elementID] = resultValues[resultIndex];
                    continue;
                }
                intValues[elementID] = double.NaN;
            }
            return intValues;
        }

        /// <summary>
        /// Here a null from the map marks an absent element. Any stored index is used as it is, so
        /// it must lie within resultValues.
        /// </summary>
        protected IDictionary LookupValuesForElementIDs(HmIDCollection elementIDs, int timeStepInSeconds, IHmIDToObjectDictionary elementToIndexMap, double[] resultValues)
        {
            IHmIDToDoubleDictionary    intValues = DictionaryLibrary.NewHmIDToDoubleDictionary(elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; ++i)
            {
                int elementID = elementIDs[i];

                object indexObj = elementToIndexMap[elementID];
                if (indexObj != null)
                {
                    int resultIndex = (int) indexObj;
                    intValues[elementID] = resultValues[resultIndex];
                }
                else
                {
                    intValues[elementID] = double.NaN;
                }
            }

            return intValues;
        }

        /// <summary>
        /// Each requested ID is an upstream element whose partner entry sits in the same map at
        /// that ID plus a fixed offset. The result is the larger of the two values, so 40.2 and
        /// 38.7 give 40.2. If either entry is missing, the result is NaN.
        /// </summary>
        protected IDictionary LookupValuesForAirValveElementIDs(HmIDCollection elementIDs, int timeStepInSeconds, IHmIDToObjectDictionary elementToIndexMap, double[] resultValues)
        {
            IHmIDToDoubleDictionary  intValues = DictionaryLibrary.NewHmIDToDoubleDictionary(elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; ++i)
            {
                int upstreamElementID = elementIDs[i];

                object upstreamIndexObj = elementToIndexMap[upstreamElementID];

                if (upstreamIndexObj != null)
                {
                    object downstreamIndexObj = elementToIndexMap[upstreamElementID + 1821655765];

                    if (downstreamIndexObj != null)
                    {
                        int upstreamIndex = (int)upstreamIndexObj;
                        int downstreamIndex = (int)downstreamIndexObj;
                        double result = Math.Max(resultValues[upstreamIndex], resultValues[downstreamIndex]); // we want to the greater of the upstream & downstream pressures
                        intValues[upstreamElementID] = result;
                    }
                    else
                    {
                        intValues[upstreamElementID] = double.NaN;
                    }
                }
                else
                {
                    intValues[upstreamElementID] = double.NaN;
                }
            }

            return intValues;
        }

        /// <summary>
        /// Unlike the double lookups, elements without a mapped index are left out of the result
        /// instead of being set to NaN, so a missing key means no value.
        /// ChunkyHmIDToObjectHashtable is used once the count exceeds its large-object-heap
        /// threshold.
        /// </summary>
        protected IDictionary LookupIntValuesForElementIDs(HmIDCollection elementIDs, int timeStepInSeconds, IHmIDToObjectDictionary elementToIndexMap, int [] resultValues)
        {
            IHmIDToObjectDictionary intValues;

            if (elementIDs.Count > ChunkyHmIDToObjectHashtable.LargeObjectHeapItemsThreshold)
                intValues = new ChunkyHmIDToObjectHashtable(elementIDs.Count);
            else
                intValues = new HmIDToObjectHashtable(elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; ++i)
            {
              int elementID = elementIDs[i];
              object indexObj = elementToIndexMap[elementID];
              if (indexObj != null)
              {
                  int resultIndex = (int) indexObj;
                  intValues[elementID] = resultValues[resultIndex];
              }
            }
            return intValues;
        }

        /// <summary>
        /// Follows the same rules as LookupIntValuesForElementIDs, with the bool results boxed into
        /// an object dictionary.
        /// </summary>
        protected IDictionary LookupBoolValuesForElementIDs(HmIDCollection elementIDs, int timeStepInSeconds, IHmIDToObjectDictionary elementToIndexMap, bool [] resultValues)
        {
            IHmIDToObjectDictionary        boolValues;

            if (elementIDs.Count > ChunkyHmIDToObjectHashtable.LargeObjectHeapItemsThreshold)
                boolValues = new ChunkyHmIDToObjectHashtable(elementIDs.Count);
            else
                boolValues = new HmIDToObjectHashtable(elementIDs.Count);
            for (int i = 0; i < elementIDs.Count; ++i)
            {
              int elementID = elementIDs[i];
              object indexObj = elementToIndexMap[elementID];
              if (indexObj != null)
              {
                  int resultIndex = (int) indexObj;
                  boolValues[elementID] = resultValues[resultIndex];
              }
            }
            return boolValues;
        }

        /// <summary>
        /// Uses this element's time steps. An index at or past the end returns 0, and fractional
        /// seconds are truncated, so 3599.7 becomes 3599.
        /// </summary>
        protected int TimeStepInSecondsForIndex(int scenarioID, int elementID, int timeStepIndex)
        {
            double [] timeSteps = WaterDataConnection.TimeStepsInSeconds(scenarioID, elementID);
            if (timeStepIndex >= timeSteps.Length)
            {
                return 0;
            }

            return (int)timeSteps[timeStepIndex];
        }

        /// <summary>
        /// True when fewer than 5% of all elements are needed: 40 of 1000 gives 0.04 and true,
        /// while 50 of 1000 gives exactly 0.05 and false. With a total of zero the ratio is
        /// infinite or NaN, and both return false.
        /// </summary>
        protected bool ShouldGetValuesIndividually(int totalNumberOfElements, int numberOfElementsToRead)
        {
            double percentOfTotalElements = numberOfElementsToRead / (double)totalNumberOfElements;

            if (percentOfTotalElements < 0.05)
                return true;

            return false;
        }

        protected int GetRealElementIDForFakeIDUniversal(int potentiallyFakeID)
        {
            return WaterDataConnection.GetRealElementIDForFakeIDUniversal(potentiallyFakeID);
        }

        /// <summary>
        /// The final doubling makes this result even, while GetDirectedNodeFromID adds an odd
        /// constant to an even product and so is odd. Parity survives int wraparound under the
        /// default unchecked arithmetic, so the to and from forms never share an ID.
        /// </summary>
        protected int GetDirectedNodeToID(int directedNodeID)
        {
            return (directedNodeID + 715827883) * 2;
        }

        protected int GetDirectedNodeFromID(int directedNodeID)
        {
            return (directedNodeID * 2) + 1431655765;
        }

        protected object GetSupportElementFieldValue(int elementID, SupportElementType supportType, string fieldName)
        {
            // Finds the support element field by name and support type, then reads this element's
            // value from it.
            return WaterDataConnection.DomainDataSet.FieldManager.SupportElementField(fieldName, (int)supportType).GetValue(elementID);
        }

        protected object GetAlternativeFieldValue(int elementID, int scenarioID, DomainElementType domType, AlternativeType altType, string fieldName)
        {
            // The scenario determines which alternative of altType applies. The field is then read
            // from that alternative for the given domain element type.
            IScenario scenario = ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            int altID = scenario.AlternativeID((int)altType);

            return WaterDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, altID).GetValue(elementID);
        }

        protected object GetCalcOptionsFieldValue(int scenarioID, string field)
        {
            IScenario scenario = ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            // Calculation options are kept per engine, so m_EngineName chooses both the scenario's
            // options ID and the manager that reads the field.
            int calcOptionsID  = scenario.CalculationOptionsID(m_EngineName);

            return ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(m_EngineName).CalculationOptionsField(field).GetValue(calcOptionsID);
        }

        /// <summary>
        /// Acquire the start node for the specified link
        /// </summary>
        /// <param name="linkID">ID of the link for which you want the start node.</param>
        /// <param name="reader">Results reader to query.</param>
        /// <param name="nodeID">ID of the starting node.</param>
        /// <returns>True if the requested link/connection exists.</returns>
        protected bool GetLinkStartNode(int linkID, PressureResultsReader reader, ref int nodeID)
        {
            // A null reader returns false and leaves nodeID untouched; only a missing head node
            // resets it to 0.
            if (reader is null)
                return false;

            string headNodeIDAsString = reader.GetHeadNodeID(linkID.ToString(CultureInfo.InvariantCulture));

            if (headNodeIDAsString is null)
            {
                nodeID = 0;
                return false;
            }
            // Convert.ToInt32 throws FormatException if the reader's ID text is not an integer.
            nodeID = Convert.ToInt32(headNodeIDAsString, CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Gets the start node for the specified link.
        /// This is just a convenience-added string overload of GetLinkStartNode(int, PressureResultsReader, ref int).
        /// </summary>
        /// <param name="linkID">ID of the link for which you want the start node.</param>
        /// <param name="reader">Results reader to query.</param>
        /// <param name="nodeID">ID of the starting node.</param>
        /// <returns>True if the requested link/connection exists.</returns>
        protected bool GetLinkStartNode(int linkID, PressureResultsReader reader, ref string nodeID)
        {
            // Unlike the int overload, nodeID keeps its incoming value on every false return.
            if (reader is null)
                return false;

            string headNodeIDAsString = reader.GetHeadNodeID(linkID.ToString(CultureInfo.InvariantCulture));

            if (headNodeIDAsString is null)
            {
                return false;
            }

            nodeID = headNodeIDAsString;
            return true;
        }

        /// <summary>
        /// Mirrors GetLinkStartNode for the tail node. A null reader returns false with nodeID
        /// untouched, and a missing tail sets 0 and returns false. Otherwise the text is parsed as
        /// an invariant-culture int.
        /// </summary>
        protected bool GetLinkStopNode(int linkID, PressureResultsReader reader, ref int nodeID)
        {
            if (reader is null)
                return false;

            string tailNodeIDAsString = reader.GetTailNodeID(linkID.ToString(CultureInfo.InvariantCulture));

            if (tailNodeIDAsString is null)
            {
                nodeID = 0;
                return false;
            }
            nodeID = Convert.ToInt32(tailNodeIDAsString, CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// nodeID changes only when the tail node is found.
        /// </summary>
        protected bool GetLinkStopNode(int linkID, PressureResultsReader reader, ref string nodeID)
        {
            if (reader is null)
                return false;

            string tailNodeIDAsString = reader.GetTailNodeID(linkID.ToString(CultureInfo.InvariantCulture));

            if (tailNodeIDAsString is null)
            {
                return false;
            }
            nodeID = tailNodeIDAsString;
            return true;
        }

        /// <summary>
        /// Virtual. Without an override, the fast path of GetStatisticValues ends in the same base
        /// computation, with a null filter.
        /// </summary>
        protected virtual double [] GetMinAndMax(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType [] statTypes)
        {
            return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, -1, null);
        }

        /// <summary>
        /// The checks run in order. OPEN maps to Inactive except for link type 8, where it means
        /// Active. CLOSED and TEMPCLOSED give Closed, ACTIVE gives Active, and XFCV or XPRESSURE
        /// give Inactive. XHEAD, XFLOW and any other code return -1. Example: status 3.0 with link
        /// type 8 returns 0.
        /// </summary>
        protected int GetValveStatusFrom(int linkType, double status)
        {
            if (status == OPEN && linkType != 8)
                return (int) ValveResultControlStatus.ValveResultInactive;

            if (status == CLOSED || status == TEMPCLOSED)
                return (int) ValveResultControlStatus.ValveResultClosed;

            if(status == ACTIVE || (status == OPEN && linkType == 8))
                return (int) ValveResultControlStatus.ValveResultActive;

            if(status == XFCV || status == XPRESSURE)
                return (int) ValveResultControlStatus.ValveResultInactive;

            return -1;
       }

        /// <summary>
        /// OPEN or ACTIVE give Open (0), and CLOSED or TEMPCLOSED give Closed (1). Codes such as
        /// XHEAD or XFLOW return -1.
        /// </summary>
        protected int GetPipeStatusFrom(double status)
        {
            if (status == OPEN || status == ACTIVE)
                return (int) PipeResultControlStatus.PipeResultOpen;

            if (status == CLOSED || status == TEMPCLOSED)
                return (int) PipeResultControlStatus.PipeResultClosed;

            return -1;
        }

        /// <summary>
        /// Example: 5.0 (XFLOW) returns 3, and 6.0 (XFCV) matches no branch and returns -1.
        /// </summary>
        protected int GetPumpStatusFrom(double status)
        {
            if (status == OPEN || status == ACTIVE)
                return (int) PumpResultControlStatus.PumpResultOn;

            if (status == CLOSED || status == TEMPCLOSED)
                return (int) PumpResultControlStatus.PumpResultOff;

            if(status == XHEAD)
                return (int) PumpResultControlStatus.PumpResultCannotDeliverHead;

            if(status == XFLOW)
                return (int) PumpResultControlStatus.PumpResultCannotDeliverFlow;

            return -1;
        }

        /// <summary>
        /// Holds one NaN per scenario time step, so a missing result still lines up with the time
        /// axis. It is empty if the scenario has no time steps.
        /// </summary>
        protected double [] NaNDoubleArray(int scenarioID)
        {
            double [] timeSteps = EmptyDoubleArray(scenarioID);

            for (int i = 0; i < timeSteps.Length; ++i)
            {
                timeSteps[i] = double.NaN;
            }

            return timeSteps;
        }

        protected double [] EmptyDoubleArray(int scenarioID)
        {
            // The runtime fills it with zeros. Its length comes from the scenario's time steps,
            // not from one element's as in TimeStepInSecondsForIndex.
            return new double [ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
        }

        /// <summary>
        /// The dictionary is created on the first call, sized to that call's count, and then
        /// shared. Each call sets its IDs to NaN and returns the same instance, so entries written
        /// by earlier calls stay present.
        /// </summary>
        protected IDictionary NaNDoubleHashtable(HmIDCollection elementIDs)
        {
            if (m_NaNDoubleDictionary is null)
            {
                m_NaNDoubleDictionary = new ChunkyHmIDToDoubleHashtable(elementIDs.Count);
            }

            for (int i = 0; i < elementIDs.Count; ++i)
            {
                int elementID = elementIDs[i];
                m_NaNDoubleDictionary[elementID] = double.NaN;
            }

            return m_NaNDoubleDictionary;
        }

        /// <summary>
        /// Builds a new ChunkyHmIDToObjectHashtable on each call, with every listed element mapped
        /// to the same value through Add.
        /// </summary>
        protected IDictionary BooleanHashtable(HmIDCollection elementIDs, bool value)
        {
            IDictionary booleanHashtable = new ChunkyHmIDToObjectHashtable(elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; ++i)
            {
                int elementID = elementIDs[i];
                booleanHashtable.Add(elementID, value);
            }

            return booleanHashtable;
        }
    }

    #endregion Class WaterResultRecordDataBrokerBase
}
