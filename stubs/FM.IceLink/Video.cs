// Stand-in for the IceLink SDK's video data types (FM.IceLink core): formats, byte
// buffers, reference-counted video buffers, frames, source inputs and capture configuration.
using System;
using System.Threading;

namespace FM.IceLink
{
    public class VideoFormat
    {
        public const string BgrName = "BGR";
        public const string RgbName = "RGB";
        public const string BgraName = "BGRA";
        public const string I420Name = "I420";

        public static readonly VideoFormat Bgr = new VideoFormat(BgrName, 3);
        public static readonly VideoFormat Rgb = new VideoFormat(RgbName, 3);
        public static readonly VideoFormat Bgra = new VideoFormat(BgraName, 4);
        public static readonly VideoFormat I420 = new VideoFormat(I420Name, 0);

        public VideoFormat(string name, int bytesPerPixel)
        {
            Name = name;
            BytesPerPixel = bytesPerPixel;
        }

        public string Name { get; private set; }

        public int BytesPerPixel { get; private set; }

        public bool IsBgr { get { return Name == BgrName; } }

        public bool IsRgb { get { return Name == RgbName; } }

        public bool IsBgra { get { return Name == BgraName; } }

        public override string ToString()
        {
            return Name;
        }
    }

    public class DataBuffer
    {
        public DataBuffer(byte[] data, int index, int length)
        {
            Data = data;
            Index = index;
            Length = length;
        }

        public static DataBuffer Allocate(int length)
        {
            return new DataBuffer(new byte[length], 0, length);
        }

        /// <summary>Copies the bytes in at the start of the buffer.</summary>
        public void WriteBytes(byte[] bytes)
        {
            System.Buffer.BlockCopy(bytes, 0, Data, Index, Math.Min(bytes.Length, Length));
        }

        public byte[] Data { get; private set; }

        public int Index { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>
    /// Rows of pixels, top row first, Stride bytes apart. Starts with one reference; Keep adds
    /// one, Free drops one, and the data is let go when none is left.
    /// </summary>
    public class VideoBuffer
    {
        private int m_references = 1;
        private DataBuffer m_dataBuffer;

        public VideoBuffer(int width, int height, int stride, VideoFormat format, DataBuffer dataBuffer)
        {
            Width = width;
            Height = height;
            Stride = stride;
            Format = format;
            m_dataBuffer = dataBuffer;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int Stride { get; private set; }

        public VideoFormat Format { get; private set; }

        public DataBuffer DataBuffer
        {
            get
            {
                if (m_dataBuffer == null)
                {
                    throw new ObjectDisposedException("VideoBuffer", "The video buffer has been freed.");
                }
                return m_dataBuffer;
            }
        }

        public bool IsFreed
        {
            get { return m_dataBuffer == null; }
        }

        public VideoBuffer Keep()
        {
            Interlocked.Increment(ref m_references);
            return this;
        }

        public void Free()
        {
            if (Interlocked.Decrement(ref m_references) == 0)
            {
                m_dataBuffer = null;
            }
        }
    }

    public class VideoFrame
    {
        public VideoFrame(VideoBuffer buffer)
        {
            Buffer = buffer;
        }

        public VideoBuffer Buffer { get; private set; }
    }

    public class SourceInput
    {
        public SourceInput(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }

    public class VideoConfig
    {
        public VideoConfig(int width, int height, double frameRate)
        {
            Width = width;
            Height = height;
            FrameRate = frameRate;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public double FrameRate { get; private set; }
    }
}
