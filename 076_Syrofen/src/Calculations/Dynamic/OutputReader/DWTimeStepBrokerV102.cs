/*
 * Reads results from a field-major step layout. Within each step block, all sections' values of
 * field 0 come first, then all of field 1, and so on, followed in the same way by the node fields
 * and then the gutter fields. Because one field of all items is contiguous, the array readers
 * fetch it with one seek and a run of consecutive reads instead of one seek per item. Single
 * values and arrays both find data through the private offset helpers. These add the step start, a
 * block start fixed in the constructor and a field-major index. Subclasses add fields by
 * overriding the field counts and supported ranges.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBrokerV102 : DWTimeStepBroker
    {       
        /// <summary>
        /// Field counts per item in this layout; they size the section and node blocks within a
        /// step.
        /// </summary>
        private const int NUM_SECTION_FIELDS = 4;
        private const int NUM_NODE_FIELDS = 4; 
       
        /// <summary>
        /// Byte distances from the step start to the node block and to the gutter block, fixed in
        /// the constructor from the header counts.
        /// </summary>
        protected long m_DynamicNodeOffset;
        protected long m_DynamicGutterOffset;

        /// <summary>
        /// C runtime functions, used by ReadDoubles to read a float run through a file handle
        /// separate from the FileStream.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "fopen", CharSet = CharSet.Ansi)]
        private static extern IntPtr fopen(string filename, string mode);

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "fread", CharSet = CharSet.Ansi)]
        private static extern int fread(IntPtr buffer, int size, int count, IntPtr stream);

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "fseek", CharSet = CharSet.Ansi)]
        private static extern int fseek(IntPtr stream, int offset, int origin);

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "fclose", CharSet = CharSet.Ansi)]
        private static extern int fclose(IntPtr stream);

        internal DWTimeStepBrokerV102(FileStream fileStream, DWOutputReader outputReader)
            : this(fileStream, outputReader, NUM_SECTION_FIELDS, NUM_NODE_FIELDS)
        {
        }

        /// <summary>
        /// Uses the virtual field counts, so subclasses that override them get their own block
        /// starts. With 10 sections of 4 fields, the node block begins 10 * 4 * 4 = 160 bytes into
        /// the step, and with 6 nodes of 4 fields the gutter block follows at 160 + 96 = 256.
        /// </summary>
        protected DWTimeStepBrokerV102(FileStream fileStream, DWOutputReader outputReader, int numberOfSectionFields, int numberOfNodeFields)
            : base(fileStream, outputReader)
        {
            int sizeOfFloat = Marshal.SizeOf(typeof(float));
            m_DynamicNodeOffset = OutputReader.Header.NumberOfSections * NumberofSectionResults * sizeOfFloat;
            m_DynamicGutterOffset = m_DynamicNodeOffset + OutputReader.Header.NumberOfNodes * NumberofNodeResults * sizeOfFloat;
        }

        /// <summary>
        /// One seek to the field-major slot and one float read; unsupported fields give NaN.
        /// </summary>
        public override double SectionDoubleResultAt(int timeStepIndex, int sectionIndex, int resultIndex)
        {
            if (!SupportsSectionResultField(resultIndex))
                return double.NaN;

            long offset = SectionOffset(timeStepIndex, sectionIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public override int SectionInt32ResultAt(int timeStepIndex, int sectionIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return 0;

            long offset = SectionOffset(timeStepIndex, sectionIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        public override double NodeDoubleResultAt(int timeStepIndex, int nodeIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return double.NaN;

            long offset = NodeOffset(timeStepIndex, nodeIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public override int NodeInt32ResultAt(int timeStepIndex, int nodeIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return 0;

            long offset = NodeOffset(timeStepIndex, nodeIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        public override double GutterDoubleResultAt(int timeStepIndex, int gutterIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return double.NaN;

            long offset = GutterOffset(timeStepIndex, gutterIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public override int GutterInt32ResultAt(int timeStepIndex, int gutterIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return 0;

            long offset = GutterOffset(timeStepIndex, gutterIndex, resultIndex);
            FileStream.Seek(offset, SeekOrigin.Begin);           
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Section 0 of the field marks the start of a contiguous run of one float per section,
        /// read in one pass.
        /// </summary>
        public override double[] SectionDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfSections);

            long offset = SectionOffset(timeStepIndex, 0, resultIndex);
            return ReadDoubles(offset, OutputReader.Header.NumberOfSections);
        }
        
        /// <summary>
        /// The Int32 values of the field are read in one run from the FileStream.
        /// </summary>
        public override int[] SectionInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsSectionResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfSections);

            long offset = SectionOffset(timeStepIndex, 0, resultIndex);
            return ReadInt32s(offset, OutputReader.Header.NumberOfSections);
        }

        public override double[] NodeDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfNodes);

            long offset = NodeOffset(timeStepIndex, 0, resultIndex);
            return ReadDoubles(offset, OutputReader.Header.NumberOfNodes);
        }

        public override int[] NodeInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsNodeResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfNodes);

            long offset = NodeOffset(timeStepIndex, 0, resultIndex);
            return ReadInt32s(offset, OutputReader.Header.NumberOfNodes);
        }

        public override double[] GutterDoubleResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return NewNaNDoubleArray(OutputReader.Header.NumberOfGutters);

            long offset = GutterOffset(timeStepIndex, 0, resultIndex);
            return ReadDoubles(offset, OutputReader.Header.NumberOfGutters);
        }

        public override int[] GutterInt32ResultsAt(int timeStepIndex, int resultIndex)
        {
            if(!SupportsGutterResultField(resultIndex))
                return NewNaNIntArray(OutputReader.Header.NumberOfGutters);

            long offset = GutterOffset(timeStepIndex, 0, resultIndex);
            return ReadInt32s(offset, OutputReader.Header.NumberOfGutters); 
        }

        #region Protected Methods
        /// <summary>
        /// Start of a step's block; with a dynamic offset of 500 and a step size of 300, step 2
        /// begins at 1100.
        /// </summary>
        protected long DynamicResultsAtTimestep(int timestep)
        {
            long Address = OutputReader.Footer.DynamicResultOffset + (timestep * TimeStepSize);
            return Address;
        }
        #endregion

        #region Private Method      
        /// <summary>
        /// Field-major index: with 10 sections, field 2 of section 3 is entry 10 * 2 + 3 = 23, so
        /// 92 bytes after the step start.
        /// </summary>
        private long SectionOffset(int timestep, int sectionIndex, int resultIndex)
        {            
            long offsetToSectionResult = ((OutputReader.Header.NumberOfSections * resultIndex + sectionIndex) *
                Marshal.SizeOf(typeof(float)));
            long Address = DynamicResultsAtTimestep(timestep) + offsetToSectionResult;

            return Address;
        }

        /// <summary>
        /// Same indexing as for sections, counted from the node block start.
        /// </summary>
        private long NodeOffset(int timestep, int nodeIndex, int resultIndex)
        {    
            long offsetToNodeResult = ((OutputReader.Header.NumberOfNodes * resultIndex + nodeIndex) *
                Marshal.SizeOf(typeof(float)));
            long Address = DynamicResultsAtTimestep(timestep) + m_DynamicNodeOffset + offsetToNodeResult;
            return Address;
        }

        /// <summary>
        /// Same indexing again, counted from the gutter block start.
        /// </summary>
        private long GutterOffset(int timestep, int gutterIndex, int resultIndex)
        {
            long offsetToGutterResult = ((OutputReader.Header.NumberOfGutters * resultIndex + gutterIndex) *
                Marshal.SizeOf(typeof(float)));
            long Address = DynamicResultsAtTimestep(timestep) + m_DynamicGutterOffset + offsetToGutterResult;
            return Address;
        }

        /// <summary>
        /// This opens a separate C runtime handle on the file by name, so the FileStream position
        /// is unaffected. Offsets of 2 GB or more, or a file that cannot be reopened by name, are
        /// read through the shared stream instead, which moves its position.
        /// </summary>
        private double[] ReadDoubles(long offset, int numEntries)
        {
            // fseek is declared here with an int offset, so larger offsets skip fopen and leave
            // the handle zero.
            IntPtr fileHandle = offset > int.MaxValue ? IntPtr.Zero : fopen(FileStream.Name, "rb");
            if (fileHandle == IntPtr.Zero)
            {
                // Reads the floats one by one from the FileStream, leaving it positioned just
                // after the run.
                FileStream.Seek(offset, SeekOrigin.Begin);
                double[] streamResults = new double[numEntries];
                for (int i = 0; i < numEntries; i++)
                    streamResults[i] = BinaryReader.ReadSingle();
                return streamResults;
            }
            // Origin 0 is SEEK_SET, so the offset counts from the start of the file.
            fseek(fileHandle, (int) offset, 0);
            float[] readResults = new float[numEntries];

            // Pinning keeps the array from moving while fread writes into it through the raw
            // address.
            GCHandle handle = GCHandle.Alloc(readResults, GCHandleType.Pinned);
            IntPtr first = Marshal.UnsafeAddrOfPinnedArrayElement(readResults, 0);

            fread(first, Marshal.SizeOf(typeof(float)), numEntries, fileHandle);
            fclose(fileHandle);
            handle.Free();

            // The floats are widened to double to match what the stream path returns.
            double[] doubleResults = new double[numEntries];
            for(int i = 0; i < numEntries; i++)
                doubleResults[i] = readResults[i];
            return doubleResults;
        }

        /// <summary>
        /// Reads one Int32 after another from the FileStream; unlike ReadDoubles, it always moves
        /// the stream position.
        /// </summary>
        private int[] ReadInt32s(long offset, int numEntries)
        {            
            FileStream.Seek(offset, SeekOrigin.Begin);
          
            int[] result = new int[numEntries];

            for(int i = 0; i < result.Length; i++)
                result[i] = BinaryReader.ReadInt32();

            return result;
        }
        #endregion Private Method

        /// <summary>
        /// Virtual so subclasses can raise the counts; the constructor reads them to place the node
        /// and gutter blocks.
        /// </summary>
        protected virtual int NumberofNodeResults { get { return NUM_NODE_FIELDS; }}
        protected virtual int NumberofSectionResults { get { return NUM_SECTION_FIELDS; }}
        /// <summary>
        /// Exposed so DWTimeStepBrokerV106 can place the pump block after the gutters.
        /// </summary>
        protected long DynamicGutterOffset { get { return m_DynamicGutterOffset; } }
    }
}
