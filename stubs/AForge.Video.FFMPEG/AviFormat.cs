// Stand-in for AForge.Video.FFMPEG: the layout of an uncompressed AVI file (RIFF 'AVI ' with one
// video stream of bottom-up 24-bit frames), shared by the writer and the reader.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace AForge.Video.FFMPEG
{
    internal static class AviFormat
    {
        public static void WriteFourCC(BinaryWriter writer, string fourcc)
        {
            writer.Write(Encoding.ASCII.GetBytes(fourcc));
        }

        public static string ReadFourCC(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        public static int Stride(int width)
        {
            return ((width * 3) + 3) & ~3;
        }

        /// <summary>
        /// The frame as stored: rows bottom-up, BGR, each row padded to four bytes.
        /// </summary>
        public static byte[] FrameBytes(Bitmap bitmap, int width, int height)
        {
            int stride = Stride(width);
            byte[] data = new byte[stride * height];
            using (Bitmap frame = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(frame))
                {
                    graphics.DrawImage(bitmap, 0, 0, width, height);
                }
                BitmapData bits = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    byte[] row = new byte[width * 3];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(bits.Scan0 + (y * bits.Stride), row, 0, row.Length);
                        System.Buffer.BlockCopy(row, 0, data, (height - 1 - y) * stride, row.Length);
                    }
                }
                finally
                {
                    frame.UnlockBits(bits);
                }
            }
            return data;
        }

        public static Bitmap FrameBitmap(byte[] data, int width, int height)
        {
            int stride = Stride(width);
            Bitmap frame = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bits = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data, (height - 1 - y) * stride, bits.Scan0 + (y * bits.Stride), width * 3);
                }
            }
            finally
            {
                frame.UnlockBits(bits);
            }
            return frame;
        }
    }
}
