// Stand-in for AForge.Video.FFMPEG's VideoFileReader: reads the frames of an uncompressed AVI
// file, as VideoFileWriter writes them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace AForge.Video.FFMPEG
{
    public class VideoFileReader : IDisposable
    {
        public bool IsOpen
        {
            get { return m_reader != null; }
        }

        public int Width
        {
            get { return m_width; }
        }

        public int Height
        {
            get { return m_height; }
        }

        public long FrameCount
        {
            get { return m_frames.Count; }
        }

        /// <summary>
        /// In this stub, only a RIFF AVI file whose frames are uncompressed 24-bit BGR opens.
        /// AForge's reader opens any video file that FFmpeg can decode.
        /// </summary>
        public void Open(string fileName)
        {
            Close();
            m_frames.Clear();
            m_next = 0;
            m_reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read));
            if (AviFormat.ReadFourCC(m_reader) != "RIFF")
            {
                Close();
                throw new IOException("Not an AVI file: " + fileName);
            }
            long end = m_reader.ReadInt32() + 8L;
            if (AviFormat.ReadFourCC(m_reader) != "AVI ")
            {
                Close();
                throw new IOException("Not an AVI file: " + fileName);
            }
            ReadChunks(end);
        }

        /// <summary>
        /// Gives null once every indexed frame has been read. Before any Open it also gives null,
        /// whereas AForge's reader throws IOException when no file is open.
        /// </summary>
        public Bitmap ReadVideoFrame()
        {
            if (m_next >= m_frames.Count)
            {
                return null;
            }
            KeyValuePair<long, int> frame = m_frames[m_next++];
            m_reader.BaseStream.Position = frame.Key;
            return AviFormat.FrameBitmap(m_reader.ReadBytes(frame.Value), m_width, m_height);
        }

        public void Close()
        {
            if (m_reader != null)
            {
                m_reader.Close();
                m_reader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        private void ReadChunks(long end)
        {
            Stream stream = m_reader.BaseStream;
            while (stream.Position + 8 <= end && stream.Position + 8 <= stream.Length)
            {
                string id = AviFormat.ReadFourCC(m_reader);
                int size = m_reader.ReadInt32();
                long data = stream.Position;
                if (id == "LIST")
                {
                    AviFormat.ReadFourCC(m_reader);
                    ReadChunks(data + size);
                }
                else if (id == "strf")
                {
                    m_reader.ReadInt32();
                    m_width = m_reader.ReadInt32();
                    m_height = Math.Abs(m_reader.ReadInt32());
                    m_reader.ReadInt16();
                    if (m_reader.ReadInt16() != 24)
                    {
                        throw new IOException("Only 24-bit uncompressed video is supported.");
                    }
                }
                else if (id.EndsWith("db") || id.EndsWith("dc"))
                {
                    m_frames.Add(new KeyValuePair<long, int>(data, size));
                }
                stream.Position = data + size + (size & 1);
            }
        }

        private BinaryReader m_reader;
        private int m_width;
        private int m_height;
        private int m_next;
        private readonly List<KeyValuePair<long, int>> m_frames = new List<KeyValuePair<long, int>>();
    }
}
