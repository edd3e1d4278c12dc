/*
 * Holds the metadata stored ahead of LID time-variant results: the master time steps, the LID
 * element ids, the indices of the time steps each element has values at, and a minimum and maximum
 * per result field. Write lays these out in a fixed order, and Read mirrors that order for stored
 * versions 2 and up. Read also rebuilds a per-element map from time in seconds to step index,
 * which TimeStepIndexForElementIDAt consults. Before Write, the time steps, the element ids, an
 * index array for each id and the statistics must all be set, because Write looks each of them up
 * directly.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.SWMM5
{
    /// <summary>
    /// This class contains metadata for an LID Output file.
    /// </summary>
    public class LIDTimeVariantHeader : StorageElementBase, ILIDTimeVariantHeader
    {
        IDomainDataSet m_domainDataSet;
        string m_stringFieldTypeName;
        int m_intStartTime;
        int m_intOutputIncrement;
        int m_intSimulationDuration;
        int m_intNumberOfElements;
        /// <summary>
        /// Master time steps; NumberOfTimeSteps is the length of this array, so it must be set
        /// before Write or before NumberOfTimeSteps is read.
        /// </summary>
        double[] m_doubleTimeStepsInSeconds;
        IList<int> m_elementIds;
        bool m_boolIsRead;
        /// <summary>
        /// Version passed to Read; it decides whether the payload is read at all.
        /// </summary>
        int m_intReadVersion;
        IDictionary<int, int> m_elementIdMap;
        /// <summary>
        /// Elements ID to Dictoinary( FieldType to min and max.)
        /// </summary>
        IDictionary<int, IDictionary<LIDFieldType, double[]>> m_statisticsMap;

        /// <summary>
        /// Key: element id.  Values: For all supported time steps in element ID, what are the time step indices
        /// </summary>
        IDictionary<int, int[]> m_elementIDToTimeStepIndices;

        /// <summary>
        /// Key: Element ID; Inner Dictionary: key: time in seconds; Value: index
        /// </summary>
        IDictionary<int,IDictionary<double,int>> m_elementIDToTimeStepIndex;

        /// <summary>
        /// Read takes exactly this many min/max pairs and assigns them to field types 0 to 12.
        /// </summary>
        const int FIELDCOUNT = 13;
        /// <summary>
        /// Positions of the minimum and maximum inside each statistics array.
        /// </summary>
        const int MIN = 0;
        const int MAX = 1;
        /// <summary>
        /// Returned by TimeStepIndexForElementIDAt when either the element or the time is unknown.
        /// </summary>
        const int OUT_OF_RANGE = -1;
        /// <summary>
        /// Single outer key of the statistics map: all statistics live under it rather than under
        /// individual element ids.
        /// </summary>
        const int STATISTICS_KEY = 701;
        public LIDTimeVariantHeader(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        #region IStorageElement Members

        public override void Write(IStorageWriteStream astream)
        {
            // The stream must be a binary write stream; the cast throws otherwise.
            IStorageBinaryWriteStream writer = (IStorageBinaryWriteStream)astream;

            // Layout: time count and times, element count and ids, then for each element its index
            // count and indices, then the min/max pairs. Read expects exactly this order.
            writer.Write(NumberOfTimeSteps);
            for (int i = 0; i < NumberOfTimeSteps; i++)
            {
                writer.Write(TimeStepsInSeconds[i]);
            }

            writer.Write(ElementIDs.Count);
            WriteIDs(writer, ElementIDs);

            for (int i = 0; i < ElementIDs.Count; i++)
            {
                // Every element id needs an index array here, or the lookup throws.
                int[] supportedTimeSteps = ElementIDToTimeStepIndices[ElementIDs[i]];
                writer.Write(supportedTimeSteps.Length);
                for (int j = 0; j < supportedTimeSteps.Length; j++)
                {
                    writer.Write(supportedTimeSteps[j]);
                }
            }

            // Pairs are written in the dictionary's enumeration order, while Read assigns them to
            // field types 0 to 12 in sequence. The statistics should therefore hold those thirteen
            // types, added in that order.
            IDictionary<LIDFieldType, double[]> fieldDictionary = StatisticsMap[STATISTICS_KEY];
            foreach (KeyValuePair<LIDFieldType, double[]> pair in fieldDictionary)
            {
                writer.Write(pair.Value[MIN]);
                writer.Write(pair.Value[MAX]);
            }
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // The version is stored first; streams below version 2 carry nothing that is read
            // here, yet IsRead is still set.
            ReadVersion = aiVersion;

            IStorageBinaryReadStream reader = (IStorageBinaryReadStream)astream;

            if (ReadVersion >= 2)
            {
                int timeStepCount = reader.ReadInt();
                TimeStepsInSeconds = new double[timeStepCount];
                for (int i = 0; i < timeStepCount; i++)
                {
                    TimeStepsInSeconds[i] = reader.ReadDouble();
                }

                // ElementIDs is appended to rather than replaced, and the maps below are filled
                // with Add. Read therefore expects a fresh header: a second Read on the same
                // instance would duplicate ids and throw on existing keys.
                NumberOfElements = reader.ReadInt();
                ((List<int>)ElementIDs).AddRange(ReadIDs(reader, NumberOfElements));

                ElementIDToTimeStepIndices.Clear();
                for (int i = 0; i < ElementIDs.Count; i++)
                {
                    int numberOfSupportedStepsForElementID = reader.ReadInt();
                    int[] indicesForElementID = new int[numberOfSupportedStepsForElementID];
                    for (int j = 0; j < numberOfSupportedStepsForElementID; j++)
                    {
                        indicesForElementID[j] = reader.ReadInt();
                    }
                    AddElementIDSupportedTimeStepIndices(ElementIDs[i], indicesForElementID);

                    // Rebuilds the time-to-index lookup from the stored indices: with times {0,
                    // 300, 600} and indices {0, 2}, the map is {0→0, 600→2}. An index past the
                    // time array throws, and so do two equal times for one element.
                    ElementIDToTimeStepIndex.Add(ElementIDs[i], new Dictionary<double, int>());
                    for (int j = 0; j < indicesForElementID.Length; j++)
                    {
                        ElementIDToTimeStepIndex[ElementIDs[i]].Add(TimeStepsInSeconds[indicesForElementID[j]], indicesForElementID[j]);
                    }
                }

                StatisticsMap.Add(STATISTICS_KEY, new Dictionary<LIDFieldType, double[]>());
                IDictionary<LIDFieldType, double[]> subDictionary = StatisticsMap[STATISTICS_KEY];
                for (int i = 0; i < FIELDCOUNT; i++)
                {
                    LIDFieldType fieldType = (LIDFieldType)i;
                    double minValue = reader.ReadDouble();
                    double maxValue = reader.ReadDouble();
                    subDictionary.Add(fieldType, new double[] { minValue, maxValue });
                }
            }

            IsRead = true;
        }
        #endregion

        /// <summary>
        /// Replaces any array already stored for the id; it does not update the time-to-index map,
        /// which only Read fills.
        /// </summary>
        public void AddElementIDSupportedTimeStepIndices(int elementID, int[] indices)
        {
            if (!ElementIDToTimeStepIndices.ContainsKey(elementID))
            {
                ElementIDToTimeStepIndices.Add(elementID, null);
            }
            ElementIDToTimeStepIndices[elementID] = indices;
        }

        /// <summary>
        /// Matches the double time exactly. With the map above, 600 gives 2 and 300 gives -1; a
        /// header that was built in memory and never read returns -1 for every query.
        /// </summary>
        public int TimeStepIndexForElementIDAt(int elementID, double timeStepInSeconds)
        {
            if( ElementIDToTimeStepIndex.ContainsKey( elementID ) &&
                ElementIDToTimeStepIndex[elementID].ContainsKey( timeStepInSeconds ) )
            {
                return ElementIDToTimeStepIndex[elementID][timeStepInSeconds];
            }
            return OUT_OF_RANGE;
        }

        public void SetTimeStepsInSeconds(double[] timeStepsInSeconds)
        {
            TimeStepsInSeconds = timeStepsInSeconds;
        }

        /// <summary>
        /// Expects statistics as {min, max}; a second call for the same field type replaces the
        /// first array.
        /// </summary>
        public void AddStatistic(LIDFieldType fieldType, double[] statistics)
        {
            if (!StatisticsMap.ContainsKey(STATISTICS_KEY))
            {
                StatisticsMap.Add(STATISTICS_KEY, new Dictionary<LIDFieldType, double[]>());
            }

            IDictionary<LIDFieldType, double[]> subDictionary = StatisticsMap[STATISTICS_KEY];
            if (!subDictionary.ContainsKey(fieldType))
            {
                subDictionary.Add(fieldType, new double[0]);
            }

            subDictionary[fieldType] = statistics;
        }

        /// <summary>
        /// Returns NaN when there are no statistics for the field or the type is neither Minimum
        /// nor Maximum; an array shorter than two entries makes the index throw.
        /// </summary>
        public double StatisticFor(StatisticType statisticType, LIDFieldType fieldType)
        {
            if (!StatisticsMap.ContainsKey(STATISTICS_KEY))
            {
                return double.NaN;
            }

            IDictionary<LIDFieldType, double[]> subDictionary = StatisticsMap[STATISTICS_KEY];
            if (!subDictionary.ContainsKey(fieldType))
            {
                return double.NaN;
            }

            double[] statistic = subDictionary[fieldType];

            double returnValue = double.NaN;

            if (statisticType == StatisticType.Minimum)
            {
                returnValue = statistic[MIN];
            }
            else if (statisticType == StatisticType.Maximum)
            {
                returnValue = statistic[MAX];
            }

            return returnValue;
        }

        /// <summary>
        /// A single header per storage: fixed id 0 and a fixed name whose setter ignores
        /// assignments.
        /// </summary>
        public override int Id
        {
            get { return 0; }
        }
        public override string Name
        {
            get { return "LIDTimeVariantHeader"; }
            set { }
        }

        public override bool LazyRead
        {
            get { return false; }
        }
        public string FieldTypeName
        {
            get { return m_stringFieldTypeName; }
            set { m_stringFieldTypeName = value; }
        }
        /// <summary>
        /// Version written with the header; Read treats every version from 2 up with the same
        /// layout.
        /// </summary>
        public override int Version
        {
            get { return 3; }
        }

        public int StartTime
        {
            get { return m_intStartTime; }
            set { m_intStartTime = value; }
        }

        public int OutputIncrement
        {
            get { return m_intOutputIncrement; }
            set { m_intOutputIncrement = value; }
        }

        public int SimulationDuration
        {
            get { return m_intSimulationDuration; }
            set { m_intSimulationDuration = value; }
        }

        public int NumberOfTimeSteps
        {
            get { return TimeStepsInSeconds.Length; }
        }
        public double[] TimeStepsInSeconds
        {
            get { return m_doubleTimeStepsInSeconds; }
            private set { m_doubleTimeStepsInSeconds = value; }
        }
        public int NumberOfElements
        {
            get { return m_intNumberOfElements; }
            private set { m_intNumberOfElements = value; }
        }

        /// <summary>
        /// Size of one full set of values across all elements: ElementIDs.Count × 13 doubles, so 4
        /// elements give 52 × StoredSize.OfDouble.
        /// </summary>
        public long GetValuesOverTimeOffset
        {
            get
            {
                int elementValuesPerLidControl = ElementIDs.Count * FIELDCOUNT;
                return elementValuesPerLidControl * StoredSize.OfDouble;
            }
        }

        /// <summary>
        /// Created lazily as List&lt;int&gt;, which Read relies on when it casts in order to call
        /// AddRange.
        /// </summary>
        public IList<int> ElementIDs
        {
            get
            {
                if (m_elementIds == null)
                {
                    m_elementIds = new List<int>();
                }
                return m_elementIds;
            }
        }

        public bool IsRead
        {
            get { return m_boolIsRead; }
            private set { m_boolIsRead = value; }
        }

        private void WriteIDs(IStorageBinaryWriteStream writer, IList<int> ids)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                writer.Write(ids[i]);
            }
        }

        /// <summary>
        /// Reads count ints in stream order; count is the element count that Read has just taken
        /// from the stream.
        /// </summary>
        private int[] ReadIDs(IStorageBinaryReadStream reader, int count)
        {
            IList<int> ids = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                ids.Add(reader.ReadInt());
            }
            return ((List<int>)ids).ToArray();
        }

        int ReadVersion
        {
            get { return m_intReadVersion; }
            set { m_intReadVersion = value; }
        }

        IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        IDictionary<int, int> ElementIdMap
        {
            get
            {
                if (m_elementIdMap == null)
                {
                    m_elementIdMap = new Dictionary<int, int>();
                }

                return m_elementIdMap;
            }
        }

        IDictionary<int, IDictionary<LIDFieldType, double[]>> StatisticsMap
        {
            get
            {
                if (m_statisticsMap == null)
                {
                    m_statisticsMap = new Dictionary<int, IDictionary<LIDFieldType, double[]>>();
                }

                return m_statisticsMap;
            }
        }

        IDictionary<int, int[]> ElementIDToTimeStepIndices
        {
            get
            {
                if (m_elementIDToTimeStepIndices == null)
                {
                    m_elementIDToTimeStepIndices = new Dictionary<int, int[]>();
                }
                return m_elementIDToTimeStepIndices;
            }
        }

        IDictionary<int, IDictionary<double, int>> ElementIDToTimeStepIndex
        {
            get
            {
                if (m_elementIDToTimeStepIndex == null)
                {
                    m_elementIDToTimeStepIndex = new Dictionary<int, IDictionary<double, int>>();
                }
                return m_elementIDToTimeStepIndex;
            }
        }
    }
}
