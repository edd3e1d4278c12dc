using System;
using System.Collections;
using System.IO;

namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// The computed results of a SWMM 5 output file: one record per reporting period, holding the
    /// period's date (an 8-byte number of days) and then, as 4-byte values, the variables of each
    /// subcatchment, each node, each link and the system, in the order of the header's
    /// reporting-variable codes. The attribute maps turn a variable code into its place in an
    /// element's values; codes past the built-in variables are pollutant concentrations.
    /// </summary>
    public abstract class DynamicResults : ResultReaderBase
    {
        protected DynamicResults(HeaderSection headerSection, int byteBeginOffset)
            : base(byteBeginOffset)
        {
            m_Header = headerSection;
        }

        public override void SetStream(Stream fileStream)
        {
            base.SetStream(fileStream);

            InitializeSubcatchmentAttributeMap();
            nodeAttributeMap = new Hashtable();
            InitializeElementAttributeMap(nodeAttributeMap, new ArrayList(Header.NodeResultsType),
                                          NUMBER_OF_NODE_RESULTS, out nodeWQAttributeIndices);
            InitializeLinkAttributeMap();
            // The system has no pollutant variables.
            int[] noWaterQuality;
            systemAttributeMap = new Hashtable();
            InitializeElementAttributeMap(systemAttributeMap, new ArrayList(Header.SystemResultsType),
                                          int.MaxValue, out noWaterQuality);
        }

        protected abstract void InitializeSubcatchmentAttributeMap();

        protected abstract void InitializeLinkAttributeMap();

        /// <summary>
        /// Maps each code of the list to its position; the positions of the codes from
        /// numberOfFixedAttributes up (the pollutants) are given back in their order.
        /// </summary>
        protected void InitializeElementAttributeMap(Hashtable attributeMap, ArrayList attributes,
                                                     int numberOfFixedAttributes, out int[] waterQualityAttributeIndices)
        {
            ArrayList waterQualityIndices = new ArrayList();
            for (int i = 0; i < attributes.Count; i++)
            {
                int code = (int)attributes[i];
                attributeMap[code] = i;
                if (code >= numberOfFixedAttributes)
                {
                    waterQualityIndices.Add(i);
                }
            }
            waterQualityAttributeIndices = (int[])waterQualityIndices.ToArray(typeof(int));
        }

        /// <summary>
        /// The time of each reporting period, in seconds after the start of the simulation. The
        /// first period ends one reporting step after the start.
        /// </summary>
        public double[] TimeStepsInSeconds()
        {
            if (m_TimeStepsInSeconds == null)
            {
                double[] timeSteps = new double[Header.NumberOfPeriods];
                for (int i = 0; i < timeSteps.Length; i++)
                {
                    Seek(m_ByteBeginOffset + PeriodSize * i);
                    timeSteps[i] = Math.Round((m_BinaryReader.ReadDouble() - Header.StartDate) * SECONDS_PER_DAY, 3);
                }
                m_TimeStepsInSeconds = timeSteps;
            }
            return m_TimeStepsInSeconds;
        }

        /// <summary>
        /// The reporting time step, in seconds.
        /// </summary>
        public int TimeStepInSeconds
        {
            get { return Header.ReportStep; }
        }

        /// <summary>
        /// Reads count values of one period, from the given offset within the period's record.
        /// </summary>
        internal float[] ReadValues(int timeStep, long offsetInPeriod, int count)
        {
            Seek(m_ByteBeginOffset + PeriodSize * timeStep + offsetInPeriod);
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = m_BinaryReader.ReadSingle();
            }
            return values;
        }

        public HeaderSection Header
        {
            get { return m_Header; }
        }

        public NodeResultFacade NodeResult
        {
            get
            {
                if (nodeResult == null)
                {
                    nodeResult = new NodeResultFacade(this);
                }
                return nodeResult;
            }
        }

        public abstract LinkResultFacade LinkResult { get; }

        public abstract SubcatchmentResultFacade SubcatchmentResult { get; }

        public SystemResultFacade SystemResult
        {
            get
            {
                if (systemResult == null)
                {
                    systemResult = new SystemResultFacade(this);
                }
                return systemResult;
            }
        }

        internal long SubcatchmentValuesOffset
        {
            get { return DATE_SIZE; }
        }

        internal long NodeValuesOffset
        {
            get { return SubcatchmentValuesOffset + 4L * Header.NumberOfSubcatchments * Header.NumberOfSubcatchmentResults; }
        }

        internal long LinkValuesOffset
        {
            get { return NodeValuesOffset + 4L * Header.NumberOfNodes * Header.NumberOfNodeResults; }
        }

        internal long SystemValuesOffset
        {
            get { return LinkValuesOffset + 4L * Header.NumberOfLinks * Header.NumberOfLinkResults; }
        }

        private long PeriodSize
        {
            get { return SystemValuesOffset + 4L * Header.NumberOfSystemResults; }
        }

        public override long ByteSize
        {
            get { return PeriodSize * Header.NumberOfPeriods; }
        }

        protected internal Hashtable subcatchmentAttributeMap;
        protected internal Hashtable linkAttributeMap;
        protected internal int[] subcatchmentWQAttributeIndices;
        protected internal int[] linkWQAttributeIndices;
        protected SubcatchmentResultFacade subcatchmentResult = null;

        internal Hashtable nodeAttributeMap;
        internal int[] nodeWQAttributeIndices;
        internal Hashtable systemAttributeMap;

        private HeaderSection m_Header;
        private NodeResultFacade nodeResult = null;
        private SystemResultFacade systemResult = null;
        private double[] m_TimeStepsInSeconds = null;

        private const int NUMBER_OF_NODE_RESULTS = 6;
        private const int DATE_SIZE = 8;
        private const double SECONDS_PER_DAY = 86400.0;
    }
}
