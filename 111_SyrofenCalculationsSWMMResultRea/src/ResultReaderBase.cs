using System.IO;

namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// One section of a binary result file: it starts at a fixed byte offset and reads through a
    /// BinaryReader on the stream that the file reader shares among all its sections. The
    /// BinaryReader is never disposed, since that would close the shared stream.
    /// </summary>
    public abstract class ResultReaderBase : IResultReader
    {
        protected ResultReaderBase(long byteBeginOffset)
        {
            m_ByteBeginOffset = byteBeginOffset;
        }

        public virtual void SetStream(Stream fileStream)
        {
            m_BinaryReader = new BinaryReader(fileStream);
        }

        protected void Seek(long byteOffset)
        {
            m_BinaryReader.BaseStream.Seek(byteOffset, SeekOrigin.Begin);
        }

        public long ByteBeginOffset
        {
            get { return m_ByteBeginOffset; }
        }

        /// <summary>
        /// The number of bytes that the section takes in the file.
        /// </summary>
        public abstract long ByteSize { get; }

        /// <summary>
        /// The offset of the first byte after the section, where the next one begins.
        /// </summary>
        public long ByteEndOffSet
        {
            get { return m_ByteBeginOffset + ByteSize; }
        }

        protected BinaryReader m_BinaryReader;
        protected long m_ByteBeginOffset;
    }
}
