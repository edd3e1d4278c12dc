// Stand-in for the IceLink SDK's image helpers (FM.IceLink core): copies System.Drawing
// bitmaps into BGR video buffers and back, and reorders pixel bytes between BGR, RGB and BGRA.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace FM.IceLink
{
    public static class ImageUtility
    {
        /// <summary>Copies the bitmap's pixels into a new BGR buffer (24 bits, rows 4-byte aligned).</summary>
        public static VideoBuffer BitmapToBuffer(Bitmap bitmap)
        {
            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var stride = Math.Abs(data.Stride);
                var bytes = new byte[stride * bitmap.Height];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, bytes, y * stride, stride);
                }
                return new VideoBuffer(bitmap.Width, bitmap.Height, stride, VideoFormat.Bgr, new DataBuffer(bytes, 0, bytes.Length));
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>Makes a new 24-bit bitmap from a BGR, RGB or BGRA buffer.</summary>
        public static Bitmap BufferToBitmap(VideoBuffer buffer)
        {
            if (!buffer.Format.IsBgr)
            {
                buffer = Convert(buffer, VideoFormat.Bgr);
            }
            var bitmap = new Bitmap(buffer.Width, buffer.Height, PixelFormat.Format24bppRgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, buffer.Width, buffer.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                var source = buffer.DataBuffer;
                var rowBytes = buffer.Width * 3;
                for (int y = 0; y < buffer.Height; y++)
                {
                    Marshal.Copy(source.Data, source.Index + y * buffer.Stride, data.Scan0 + y * data.Stride, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        /// <summary>A new buffer holding the same pixels in the given format.</summary>
        public static VideoBuffer Convert(VideoBuffer buffer, VideoFormat format)
        {
            var sourceFormat = buffer.Format;
            if (!(sourceFormat.IsBgr || sourceFormat.IsRgb || sourceFormat.IsBgra) || !(format.IsBgr || format.IsRgb || format.IsBgra))
            {
                throw new NotSupportedException("Cannot convert " + sourceFormat + " to " + format + ".");
            }
            var source = buffer.DataBuffer;
            var sourceBpp = sourceFormat.BytesPerPixel;
            var targetBpp = format.BytesPerPixel;
            var stride = (buffer.Width * targetBpp + 3) & ~3;
            var bytes = new byte[stride * buffer.Height];
            for (int y = 0; y < buffer.Height; y++)
            {
                var s = source.Index + y * buffer.Stride;
                var t = y * stride;
                for (int x = 0; x < buffer.Width; x++, s += sourceBpp, t += targetBpp)
                {
                    byte b = source.Data[s], g = source.Data[s + 1], r = source.Data[s + 2];
                    if (sourceFormat.IsRgb)
                    {
                        b = source.Data[s + 2];
                        r = source.Data[s];
                    }
                    bytes[t] = format.IsRgb ? r : b;
                    bytes[t + 1] = g;
                    bytes[t + 2] = format.IsRgb ? b : r;
                    if (format.IsBgra)
                    {
                        bytes[t + 3] = sourceFormat.IsBgra ? source.Data[s + 3] : (byte)255;
                    }
                }
            }
            return new VideoBuffer(buffer.Width, buffer.Height, stride, format, new DataBuffer(bytes, 0, bytes.Length));
        }
    }
}
