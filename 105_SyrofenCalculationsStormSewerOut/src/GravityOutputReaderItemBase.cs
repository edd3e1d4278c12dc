/*
 * Gives each part of an output file the stream to seek on and, through its owning reader, the
 * BinaryReader to read with, so both must refer to the same file.
 */
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public abstract class GravityOutputReaderItemBase : IGravityOutputReaderItem
    {
        private FileStream m_fileStream;

        private IGravityOutputReader m_outputReader;

        /// <summary>
        /// Byte sizes for offset arithmetic: 4 for Int32 or Single values and 8 for doubles.
        /// </summary>
        protected long FOURBYTES = 4;
        protected long EIGHTBYTES = 8;
        protected double GravityAcceleration = 32.174; //ft/s2

        public GravityOutputReaderItemBase(FileStream fileStream, IGravityOutputReader outputReader)
        {
            m_fileStream = fileStream;
            m_outputReader = outputReader;
        }

        public FileStream FileStream
        {
            get { return m_fileStream; }
        }

        public BinaryReader BinaryReader
        {
            get { return OutputReader.BinaryReader; }
        }

        public IGravityOutputReader OutputReader
        {
            get { return m_outputReader; }
        }
    }
}
