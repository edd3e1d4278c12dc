namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    /// <summary>
    /// The time series of an SW2 result file: for each time step, the values of each node (in the
    /// order of SW2NodeResults) and then of each link (SW2LinkResults), 4-byte floats, read when
    /// asked for.
    /// </summary>
    public class SW2DynamicResultsSection : ResultReaderBase, ISW2DynamicResultsSection
    {
        public SW2DynamicResultsSection(long startOffset, int timeStepCount, int nodeCount, int linkCount, int version)
            : base(startOffset)
        {
            _TimeStepCount = timeStepCount;
            _NodeCount = nodeCount;
            _LinkCount = linkCount;
        }

        public float GetNodeValueAtTime(int timeIndex, int nodeIndex, SW2NodeResults result)
        {
            return ReadValue(timeIndex, NODE_RESULT_COUNT * nodeIndex + (int)result);
        }

        public float GetLinkValueAtTime(int timeIndex, int linkIndex, SW2LinkResults result)
        {
            return ReadValue(timeIndex, NODE_RESULT_COUNT * _NodeCount + LINK_RESULT_COUNT * linkIndex + (int)result);
        }

        public float[] GetNodeValuesOverTime(int nodeIndex, SW2NodeResults result)
        {
            float[] values = new float[_TimeStepCount];
            for (int timeIndex = 0; timeIndex < values.Length; timeIndex++)
            {
                values[timeIndex] = GetNodeValueAtTime(timeIndex, nodeIndex, result);
            }
            return values;
        }

        public float[] GetLinkValuesOverTime(int linkIndex, SW2LinkResults result)
        {
            float[] values = new float[_TimeStepCount];
            for (int timeIndex = 0; timeIndex < values.Length; timeIndex++)
            {
                values[timeIndex] = GetLinkValueAtTime(timeIndex, linkIndex, result);
            }
            return values;
        }

        /// <summary>
        /// The value at the given place (counted in values) within one time step's block.
        /// </summary>
        float ReadValue(int timeIndex, long valueIndex)
        {
            Seek(m_ByteBeginOffset + TimeStepSize * timeIndex + 4 * valueIndex);
            return m_BinaryReader.ReadSingle();
        }

        long TimeStepSize
        {
            get { return 4L * (NODE_RESULT_COUNT * _NodeCount + LINK_RESULT_COUNT * _LinkCount); }
        }

        public override long ByteSize
        {
            get { return TimeStepSize * _TimeStepCount; }
        }

        int _TimeStepCount;
        int _NodeCount;
        int _LinkCount;

        /// <summary>
        /// The number of members of SW2NodeResults and SW2LinkResults.
        /// </summary>
        const int NODE_RESULT_COUNT = 11;
        const int LINK_RESULT_COUNT = 15;
    }
}
