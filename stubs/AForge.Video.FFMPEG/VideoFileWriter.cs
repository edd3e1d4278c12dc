// Stand-in for AForge.Video.FFMPEG's VideoFileWriter: writes an uncompressed AVI file itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace AForge.Video.FFMPEG
{
    public class VideoFileWriter : IDisposable
    {
        public bool IsOpen
        {
            get { return m_stream != null; }
        }

        public int Width
        {
            get { return m_width; }
        }

        public int Height
        {
            get { return m_height; }
        }

        /// <summary>
        /// This stub accepts only Raw and Default, and Default also writes uncompressed frames.
        /// AForge's writer encodes with the chosen FFmpeg codec and rejects an odd width or height,
        /// which this stub takes.
        /// </summary>
        public void Open(string fileName, int width, int height, int frameRate, VideoCodec codec)
        {
            if (codec != VideoCodec.Raw && codec != VideoCodec.Default)
            {
                throw new ArgumentException("Only raw video is supported.", "codec");
            }
            Close();
            m_width = width;
            m_height = height;
            m_frameRate = frameRate;
            m_frameSize = AviFormat.Stride(width) * height;
            m_offsets.Clear();
            m_stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            m_writer = new BinaryWriter(m_stream);
            WriteHeaders();
        }

        public void WriteVideoFrame(Bitmap frame)
        {
            if (!IsOpen)
            {
                throw new IOException("The video file is not open.");
            }
            // Here the bitmap is scaled to the opened width and height, whereas AForge's writer
            // rejects a frame whose size differs from the one given to Open.
            byte[] data = AviFormat.FrameBytes(frame, m_width, m_height);
            m_offsets.Add((int)(m_stream.Position - m_moviStart));
            AviFormat.WriteFourCC(m_writer, "00db");
            m_writer.Write(data.Length);
            m_writer.Write(data);
        }

        public void Close()
        {
            if (!IsOpen)
            {
                return;
            }
            long moviEnd = m_stream.Position;

            AviFormat.WriteFourCC(m_writer, "idx1");
            m_writer.Write(m_offsets.Count * 16);
            foreach (int offset in m_offsets)
            {
                AviFormat.WriteFourCC(m_writer, "00db");
                m_writer.Write(0x10);
                m_writer.Write(offset);
                m_writer.Write(m_frameSize);
            }
            long end = m_stream.Position;

            Patch(4, (int)(end - 8));
            Patch(m_moviSizeAt, (int)(moviEnd - m_moviSizeAt - 4));
            Patch(m_totalFramesAt, m_offsets.Count);
            Patch(m_lengthAt, m_offsets.Count);

            m_writer.Close();
            m_writer = null;
            m_stream = null;
        }

        public void Dispose()
        {
            Close();
        }

        private void WriteHeaders()
        {
            AviFormat.WriteFourCC(m_writer, "RIFF");
            m_writer.Write(0);
            AviFormat.WriteFourCC(m_writer, "AVI ");

            AviFormat.WriteFourCC(m_writer, "LIST");
            m_writer.Write(4 + (8 + 56) + (12 + (8 + 56) + (8 + 40)));
            AviFormat.WriteFourCC(m_writer, "hdrl");

            AviFormat.WriteFourCC(m_writer, "avih");
            m_writer.Write(56);
            m_writer.Write(1000000 / Math.Max(1, m_frameRate)); // microseconds per frame
            m_writer.Write(m_frameSize * Math.Max(1, m_frameRate)); // max bytes per second
            m_writer.Write(0); // padding granularity
            m_writer.Write(0x10); // has index
            m_totalFramesAt = m_stream.Position;
            m_writer.Write(0); // total frames
            m_writer.Write(0); // initial frames
            m_writer.Write(1); // streams
            m_writer.Write(m_frameSize); // suggested buffer size
            m_writer.Write(m_width);
            m_writer.Write(m_height);
            m_writer.Write(new byte[16]); // reserved

            AviFormat.WriteFourCC(m_writer, "LIST");
            m_writer.Write(4 + (8 + 56) + (8 + 40));
            AviFormat.WriteFourCC(m_writer, "strl");

            AviFormat.WriteFourCC(m_writer, "strh");
            m_writer.Write(56);
            AviFormat.WriteFourCC(m_writer, "vids");
            AviFormat.WriteFourCC(m_writer, "DIB ");
            m_writer.Write(0); // flags
            m_writer.Write((short)0); // priority
            m_writer.Write((short)0); // language
            m_writer.Write(0); // initial frames
            m_writer.Write(1); // scale
            m_writer.Write(Math.Max(1, m_frameRate)); // rate
            m_writer.Write(0); // start
            m_lengthAt = m_stream.Position;
            m_writer.Write(0); // length in frames
            m_writer.Write(m_frameSize); // suggested buffer size
            m_writer.Write(-1); // quality
            m_writer.Write(0); // sample size
            m_writer.Write((short)0);
            m_writer.Write((short)0);
            m_writer.Write((short)m_width);
            m_writer.Write((short)m_height);

            AviFormat.WriteFourCC(m_writer, "strf");
            m_writer.Write(40);
            m_writer.Write(40); // BITMAPINFOHEADER size
            m_writer.Write(m_width);
            m_writer.Write(m_height);
            m_writer.Write((short)1); // planes
            m_writer.Write((short)24); // bits per pixel
            m_writer.Write(0); // BI_RGB
            m_writer.Write(m_frameSize);
            m_writer.Write(0);
            m_writer.Write(0);
            m_writer.Write(0);
            m_writer.Write(0);

            AviFormat.WriteFourCC(m_writer, "LIST");
            m_moviSizeAt = m_stream.Position;
            m_writer.Write(0);
            m_moviStart = m_stream.Position;
            AviFormat.WriteFourCC(m_writer, "movi");
        }

        private void Patch(long position, int value)
        {
            long current = m_stream.Position;
            m_stream.Position = position;
            m_writer.Write(value);
            m_stream.Position = current;
        }

        private FileStream m_stream;
        private BinaryWriter m_writer;
        private int m_width;
        private int m_height;
        private int m_frameRate;
        private int m_frameSize;
        private long m_totalFramesAt;
        private long m_lengthAt;
        private long m_moviSizeAt;
        private long m_moviStart;
        private readonly List<int> m_offsets = new List<int>();
    }
}
