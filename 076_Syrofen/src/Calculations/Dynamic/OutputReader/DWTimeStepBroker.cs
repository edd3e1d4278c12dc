/*
 * Reads per-time-step results for sections, nodes, gutters and pumps from the dynamic part of a
 * binary result file, either one value or a whole array at a time. Each step is a fixed-size block
 * starting at the footer's dynamic result offset. It holds a record per section, then per node,
 * then per gutter, then 12 trailing bytes with section status, gutter status and calculation time.
 * Every read seeks the stream to an offset computed from the step and item indices and reads one
 * 4-byte value. Subclasses change the layout by overriding the size properties, the supported
 * field ranges and the readers, and the step size is derived lazily so those overrides take
 * effect.
 */
using System;

using System.Globalization;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBroker : DWOutputReaderItemBase
    {
        /// <summary>
        /// -1 marks the step size as not yet computed; see TimeStepSize.
        /// </summary>
        private long timeStepSize = -1;


        internal DWTimeStepBroker(FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }

        /// <summary>
        /// The section status is the first of the three trailing Int32 values, 8 bytes before the
        /// calculation time.
        /// </summary>
        public int DynamicSectionStatus(int timeStepIndex)
        {
            FileStream.Seek(CalculationTimeOffset(timeStepIndex) - 8, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();

        }
        /// <summary>
        /// The gutter status sits directly before the calculation time.
        /// </summary>
        public int DynamicGutterStatus(int timeStepIndex)
        {
            FileStream.Seek(CalculationTimeOffset(timeStepIndex) - 4, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();

        }

        /// <summary>
        /// The time is the last Int32 of the step block, located by CalculationTimeOffset.
        /// </summary>
        public int CalculationTimeInSeconds(int timeStepIndex)
        {
            FileStream.Seek(CalculationTimeOffset(timeStepIndex), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();

        }

        /// <summary>
        /// Fields within a section record are 4 bytes apart, so field 2 is read at the record start
        /// + 8. Unsupported fields give NaN without touching the stream.
        /// </summary>
        public virtual double SectionDoubleResultAt(int timeStepIndex, int sectionIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return double.NaN;

            FileStream.Seek(SectionOffset(timeStepIndex, sectionIndex) +
                sizeof(float) * resultIndex, SeekOrigin.Begin);

            return Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the same slot as SectionDoubleResultAt, but as an Int32; unsupported fields give
        /// 0.
        /// </summary>
        public virtual int SectionInt32ResultAt(int timeStepIndex, int sectionIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return 0;

            FileStream.Seek(SectionOffset(timeStepIndex, sectionIndex) +
                sizeof(int) * resultIndex, SeekOrigin.Begin);

            return BinaryReader.ReadInt32();
        }

        public virtual double NodeDoubleResultAt(int timeStepIndex, int nodeIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return double.NaN;

            FileStream.Seek(NodeOffset(timeStepIndex, nodeIndex) +
                sizeof(float) * resultIndex, SeekOrigin.Begin);

            return Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
        }

        public virtual int NodeInt32ResultAt(int timeStepIndex, int nodeIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return 0;

            FileStream.Seek(NodeOffset(timeStepIndex, nodeIndex) +
                sizeof(int) * resultIndex, SeekOrigin.Begin);

            return BinaryReader.ReadInt32();
        }

        public virtual double GutterDoubleResultAt(int timeStepIndex, int gutterIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return double.NaN;        

            FileStream.Seek(GutterOffset(timeStepIndex, gutterIndex) +
                sizeof(float) * resultIndex, SeekOrigin.Begin);

            return Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
        }

        public virtual int GutterInt32ResultAt(int timeStepIndex, int gutterIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return 0;

            FileStream.Seek(GutterOffset(timeStepIndex, gutterIndex) +
                sizeof(int) * resultIndex, SeekOrigin.Begin);

            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// The base layout has no pump records, so every pump value is NaN here;
        /// DWTimeStepBrokerV106 overrides this.
        /// </summary>
        public virtual double PumpDoubleResultAt(int timeStepIndex, int pumpIndex, int resultIndex)
        {
            return double.NaN;
        }

        /// <summary>
        /// Builds the array with one seek and one read per section; an unsupported field gives an
        /// all-NaN array sized to the section count.
        /// </summary>
        public virtual double[] SectionDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfSections);

            double[] result = new double[OutputReader.Header.NumberOfSections];
            for(int i = 0; i < result.Length; i++)
                result[i] = (float) SectionDoubleResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        /// <summary>
        /// Int arrays cannot hold NaN, so an unsupported field yields zeros from NewNaNIntArray.
        /// </summary>
        public virtual int[] SectionInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfSections);

            int[] result = new int[OutputReader.Header.NumberOfSections];
            for(int i = 0; i < result.Length; i++)
                result[i] = SectionInt32ResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        public virtual double[] NodeDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfNodes);

            double[] result = new double[OutputReader.Header.NumberOfNodes];
            for(int i = 0; i < result.Length; i++)
                result[i] = (float) NodeDoubleResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        public virtual int[] NodeInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfNodes);

            int[] result = new int[OutputReader.Header.NumberOfNodes];
            for(int i = 0; i < result.Length; i++)
                result[i] = NodeInt32ResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        public virtual double[] GutterDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfGutters);

            double[] result = new double[OutputReader.Header.NumberOfGutters];
            for(int i = 0; i < result.Length; i++)
                result[i] = GutterDoubleResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        public virtual int[] GutterInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfGutters);

            int[] result = new int[OutputReader.Header.NumberOfGutters];
            for(int i = 0; i < result.Length; i++)
                result[i] = GutterInt32ResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        /// <summary>
        /// No supports check is made here; each entry comes from PumpDoubleResultAt, which is NaN
        /// unless a subclass reads pumps.
        /// </summary>
        public virtual double[] PumpDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            double[] result = new double[OutputReader.Header.NumberOfPumps];
            for (int i = 0; i < result.Length; i++)
                result[i] = PumpDoubleResultAt(timeStepIndex, i, resultIndex);

            return result;
        }

        /// <summary>
        /// Field indices of 3 or less count as present in the base layout; subclasses raise the
        /// bound to match their record sizes.
        /// </summary>
        protected virtual bool SupportsSectionResultField(int sectionFieldIndex)
        {
            if (sectionFieldIndex <= 3)
                return true;

            return false;
        }

        protected virtual bool SupportsNodeResultField(int nodeFieldIndex)
        {
            if (nodeFieldIndex <= 3)
                return true;

            return false;
        }

        protected virtual bool SupportsGutterResultField(int gutterFieldIndex)
        {
            if (gutterFieldIndex <= 3)
                return true;

            return false;
        }

        protected virtual double[] NewNaNDoubleArray(int numberOfEntries)
        {
            double[] result = new double[numberOfEntries];
            for (int i = 0; i < result.Length; i++)
                result[i] = double.NaN;
            return result;
        }

        /// <summary>
        /// Returns a zero-filled array, since int has no NaN value.
        /// </summary>
        protected virtual int[] NewNaNIntArray(int numberOfEntries)
        {
            return new int[numberOfEntries];
        }

        /// <summary>
        /// The 12 extra bytes are the two status Int32 values and the calculation time. If section,
        /// node and gutter records were 16 bytes each, 10 sections, 4 nodes and 2 gutters would
        /// give 160 + 64 + 32 + 12 = 268 bytes per step.
        /// </summary>
        protected virtual long DetermineTimeSize()
        {
            long timeStepSize = OutputReader.Header.NumberOfSections * SectionResultsSize +
                OutputReader.Header.NumberOfNodes * NodeResultsSize +
                OutputReader.Header.NumberOfGutters * GutterResultsSize + 12;
            return timeStepSize;
        }

        /// <summary>
        /// Points at the last 4 bytes of the step's block; with a dynamic offset of 500 and a
        /// 268-byte step, step 0's time is at 500 + 268 - 4 = 764.
        /// </summary>
        private long CalculationTimeOffset(int timeStepIndex)
        {
            long calculationTimeOffset = OutputReader.Footer.DynamicResultOffset + (((timeStepIndex + 1) * TimeStepSize) - 4);
            return calculationTimeOffset;
        }

        /// <summary>
        /// Section records open the step block, each SECTIONRESULTS_SIZE bytes long.
        /// </summary>
        private long SectionOffset(int timeStepIndex, int sectionIndex)
        {
            long sectionOffset = OutputReader.Footer.DynamicResultOffset +
                (timeStepIndex) * TimeStepSize +  (sectionIndex) * DWDynamicResultsItem.SECTIONRESULTS_SIZE;
            return sectionOffset;
        }

        /// <summary>
        /// Node records follow all section records of the same step.
        /// </summary>
        private long NodeOffset(int timeStepIndex, int nodeIndex)
        {
            long nodeOffset = OutputReader.Footer.DynamicResultOffset +
                (timeStepIndex) * TimeStepSize +
                OutputReader.Header.NumberOfSections * DWDynamicResultsItem.SECTIONRESULTS_SIZE +
                (nodeIndex) * NodeResultsSize;
            return nodeOffset;
        }

        /// <summary>
        /// Gutter records follow the node records.
        /// </summary>
        private long GutterOffset(int timeStepIndex, int gutterIndex)
        {
            long gutterOffset = OutputReader.Footer.DynamicResultOffset +
                (timeStepIndex) * TimeStepSize +
                OutputReader.Header.NumberOfSections * DWDynamicResultsItem.SECTIONRESULTS_SIZE +
                OutputReader.Header.NumberOfNodes * NodeResultsSize +
                (gutterIndex) * DWDynamicResultsItem.GUTTERRESULTS_SIZE;
            return gutterOffset;
        }

        /// <summary>
        /// Computed on first use rather than in the constructor, because DetermineTimeSize and the
        /// size overrides in subclasses depend on fields those subclasses set only after this
        /// constructor has run.
        /// </summary>
        protected long TimeStepSize
        {
            get 
            {
                if (timeStepSize == -1) { timeStepSize = DetermineTimeSize(); }
                return timeStepSize; 
            }
        }
        protected virtual int SectionResultsSize { get { return DWDynamicResultsItem.SECTIONRESULTS_SIZE; } } 
        protected virtual int NodeResultsSize { get { return DWDynamicResultsItem.NODERESULTS_SIZE; } } 
        protected virtual int GutterResultsSize { get { return DWDynamicResultsItem.GUTTERRESULTS_SIZE; } } 
    }
}
