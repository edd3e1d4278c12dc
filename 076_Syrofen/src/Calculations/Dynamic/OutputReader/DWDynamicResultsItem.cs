/*
 * Reads individual 4-byte values from a block of the output file that starts at an offset fixed at
 * construction.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWDynamicResultsItem : DWOutputReaderItemBase
    {
        #region Constructors

        internal DWDynamicResultsItem(FileStream fileStream, DWOutputReader outputReader, long offset)
            : base(fileStream, outputReader)
        {
            this.offset = offset;
        }

        #endregion //Constructors

        #region Fields

        private long offset;

        #endregion //Fields

        #region Methods

        /// <summary>
        /// Value index i sits at Offset + 4 * i, so index 3 is at Offset + 12. The 4-byte single is
        /// widened to double, and Int32ResultAt reads the same slot as an integer.
        /// </summary>
        public double DoubleResultAt(int index)
        {
            FileStream.Seek(Offset + 4 * index, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public int Int32ResultAt(int index)
        {
            FileStream.Seek(Offset + 4 * index, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        #endregion //Methods

        #region Properties

        private long Offset
        {
            get { return offset; }
        }

        #endregion //Properties

        #region Constants

        public static readonly int SECTIONRESULTS_SIZE = 16;
        public static readonly int NODERESULTS_SIZE = 16;
        public static readonly int GUTTERRESULTS_SIZE = 16;
        public static readonly int PUMPRESULTS_SIZE = 12;

        #endregion //Constants
    }
}
