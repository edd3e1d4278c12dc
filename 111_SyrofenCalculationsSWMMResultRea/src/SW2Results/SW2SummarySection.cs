/*
 * Reads a result file's summary block in one pass from a given offset. The block holds three fixed
 * runs of step and continuity totals, then node and link lists of indices and values, then a
 * 21-float array per pollutant. A caller constructs the section with the offset, byte size and
 * version, sets numPolut, then calls SetStream; afterwards the getters only index the stored data.
 * Files below version 105 are not read, and their fixed totals are set to NaN.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Syrofen.Support;

namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    public class SW2SummarySection : ResultReaderBase,
        ISW2SummarySection
    {
        int _Version;
        int _aCount;
        int _numPolut;

        /// <summary>
        /// Sizes match the enums that index them (6, 12 and 13 entries), and the arrays are read in
        /// this order.
        /// </summary>
        float[] _RoutingTimeStepSummary = new float[6];
        float[] _FlowRoutingContinuity = new float[12];
        float[] _RunoffQuantityContinuity = new float[13];
        /// <summary>
        /// ReadSummaryData seeks to this offset, kept alongside the value passed to the base
        /// constructor.
        /// </summary>
        long _SummaryStartOffset;

        #region Element Result Support
        int _Count_Node;
        int _Count_Link;
        /// <summary>
        /// NodeIndex and NodeResult are parallel: entry i of one pairs with entry i of the other.
        /// Both stay null when the count read is zero or less.
        /// </summary>
        ArrayList _NodeIndex;
        ArrayList _LinkIndex;
        ArrayList _NodeResult;
        ArrayList _LinkResult;
        #endregion

        /// <summary>
        /// Null unless numPolut was above zero when the data were read.
        /// </summary>
        List<float[]> _WQResultsCollection;

        /// <summary>
        /// The version decides in SetStream whether anything is read. aCount is returned unchanged
        /// as ByteSize and is never checked against the bytes actually read.
        /// </summary>
        public SW2SummarySection(long startOffset, int aCount, int version)
            : base(startOffset)
        {
            _Version = version;
            _aCount = aCount;
            _SummaryStartOffset = startOffset;
        }

        public override void SetStream(Stream fileStream)
        {
            // Below version 105 the stream is not passed to the base and nothing is read. The
            // counts stay 0, and the lists and quality collection stay null.
            if (_Version >= 105)
            {
                base.SetStream(fileStream);
                ReadSummaryData();
            }
            else
            {
                // NaN lets callers tell a missing total from a real zero.
                InitializeNullData();
            }
        }

        private void InitializeNullData()
        {
            this.ApplyNaNAToAllIndexes(_RoutingTimeStepSummary);
            this.ApplyNaNAToAllIndexes(_RunoffQuantityContinuity);
            this.ApplyNaNAToAllIndexes(_FlowRoutingContinuity);
        }

        private void ApplyNaNAToAllIndexes(float[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = Single.NaN;
            }
        }

        private void ReadSummaryData()
        {
            // An absolute seek, so the read does not depend on where earlier reads left the stream
            // position.
            m_BinaryReader.BaseStream.Seek(_SummaryStartOffset, SeekOrigin.Begin);

            // 31 floats (124 bytes) in three runs; each run's order must match the numbering of
            // the enum that indexes it.
            _RoutingTimeStepSummary[0] = m_BinaryReader.ReadSingle();
            _RoutingTimeStepSummary[1] = m_BinaryReader.ReadSingle();
            _RoutingTimeStepSummary[2] = m_BinaryReader.ReadSingle();
            _RoutingTimeStepSummary[3] = m_BinaryReader.ReadSingle();
            _RoutingTimeStepSummary[4] = m_BinaryReader.ReadSingle();
            _RoutingTimeStepSummary[5] = m_BinaryReader.ReadSingle();

            _FlowRoutingContinuity[0] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[1] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[2] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[3] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[4] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[5] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[6] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[7] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[8] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[9] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[10] = m_BinaryReader.ReadSingle();
            _FlowRoutingContinuity[11] = m_BinaryReader.ReadSingle();

            _RunoffQuantityContinuity[0] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[1] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[2] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[3] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[4] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[5] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[6] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[7] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[8] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[9] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[10] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[11] = m_BinaryReader.ReadSingle();
            _RunoffQuantityContinuity[12] = m_BinaryReader.ReadSingle();


            // After the fixed floats come a count, then all indices, then all values, not
            // interleaved. Example: a count of 2 takes 4 + 2×4 + 2×4 = 20 bytes.
            _Count_Node = m_BinaryReader.ReadInt32();

            // A count of zero or less reads nothing more, so the link count is read right after
            // it.
            if (_Count_Node > 0)
            {
                _NodeIndex = new ArrayList();
                _NodeResult = new ArrayList();

                for (int nodeIndex = 0; nodeIndex < _Count_Node; nodeIndex++)
                {
                    int currentIndex = m_BinaryReader.ReadInt32();
                    _NodeIndex.Add(currentIndex);
                }

                for (int nodeIndex = 0; nodeIndex < _Count_Node; nodeIndex++)
                {
                    float currentResult = m_BinaryReader.ReadSingle();
                    _NodeResult.Add(currentResult);
                }
            }

            _Count_Link = m_BinaryReader.ReadInt32();

            if (_Count_Link > 0)
            {
                _LinkIndex = new ArrayList();
                _LinkResult = new ArrayList();

                for (int linkIndex = 0; linkIndex < _Count_Link; linkIndex++)
                {
                    int currentIndex = m_BinaryReader.ReadInt32();
                    _LinkIndex.Add(currentIndex);
                }

                for (int linkIndex = 0; linkIndex < _Count_Link; linkIndex++)
                {
                    float currentResult = m_BinaryReader.ReadSingle();
                    _LinkResult.Add(currentResult);
                }
            }

            // _numPolut must be set before SetStream; at its default of 0, no quality data is
            // read. Each pollutant takes 21 floats (84 bytes), indexed by the runoff and routing
            // quality enums.
            if (_numPolut > 0)
            {
                _WQResultsCollection = new List<float[]>(_numPolut);
                for (int wqIndex = 0; wqIndex < _numPolut; wqIndex++)
                {
                    float[] wqResult = new float[21];

                    for (int i = 0; i < 21; i++)
                    {
                        float currentResult = m_BinaryReader.ReadSingle();
                        wqResult[i] = currentResult;
                    }

                    _WQResultsCollection.Add(wqResult);
                }
            }
        }

        /// <summary>
        /// The setter is not part of the interface. Changing the value after SetStream neither
        /// rereads nor resizes the collection.
        /// </summary>
        public int numPolut
        {
            get
            {
                return _numPolut;
            }
            set
            {
                _numPolut = value;
            }
        }


        /// <summary>
        /// Casts the enum to an array position and widens the float to double. The result is NaN
        /// for files below version 105, and a value outside the array's range throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double GetRoutingTimeStepSummaryResult(RoutingTimeStepSummaryResultsEnum result)
        {
            return _RoutingTimeStepSummary[(int)result];
        }

        public double GetFlowContiuitySummaryResult(FlowRoutingContinuityResultsEnum result)
        {
            return _FlowRoutingContinuity[(int)result];
        }

        public double GetRunoffQuantitySummaryResult(RunoffQuanitiyContinuityResultsEnum result)
        {
            return _RunoffQuantityContinuity[(int)result];
        }

        /// <summary>
        /// Returns the size given to the constructor, not a size computed from the data read.
        /// </summary>
        public override long ByteSize
        {
            get { return _aCount; }
        }

        public int Count_Node
        {
            get { return _Count_Node; }
        }

        public int Count_Link
        {
            get { return _Count_Link; }
        }

        /// <summary>
        /// Holds boxed ints; null when no nodes were read.
        /// </summary>
        public ArrayList NodeIndex
        {
            get { return _NodeIndex; }
        }

        public ArrayList LinkIndex
        {
            get { return _LinkIndex; }
        }

        public ArrayList NodeResult
        {
            get { return _NodeResult; }
        }

        public ArrayList LinkResult
        {
            get { return _LinkResult; }
        }

        public IList<float[]> WQResultsCollection
        {
            get { return _WQResultsCollection; }
        }
    }
}
