using System;
using System.Drawing;
using System.Drawing.Imaging;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI.Tests
{
    /// <summary>
    /// A GDI device on a 200 by 200 pixel bitmap, set up as the program sets it up for printing
    /// (page unit inches, frame in inches), with the world 0..100 by 0..100 (Y up) filling it.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public const int Size = 200;

        public DeviceFixture()
        {
            Bitmap = new Bitmap(Size, Size, PixelFormat.Format32bppArgb);
            Bitmap.SetResolution(96, 96);
            Graphics = Graphics.FromImage(Bitmap);
            Graphics.PageUnit = GraphicsUnit.Inch;
            Device = new GDIDevice();
            Device.InitializeDevice(Graphics, new RectangleF(0, 0, Size / 96f, Size / 96f));
            Device.Camera.ZoomExtents(0, 100, 0, 100);
            Device.ColorStateManager.SetClearColor(Color.White);
            Device.Clear();
        }

        public Bitmap Bitmap { get; private set; }
        public Graphics Graphics { get; private set; }
        public GDIDevice Device { get; private set; }

        /// <summary>
        /// The pixel under a world point.
        /// </summary>
        public Color Pixel(double worldX, double worldY)
        {
            double x, y;
            Device.CoordinateSystem.WorldToWindow(worldX, worldY, out x, out y);
            Graphics.Flush();
            return Bitmap.GetPixel((int)Math.Round(x), (int)Math.Round(y));
        }

        /// <summary>
        /// How many pixels are near the colour (each channel within 40).
        /// </summary>
        public int CountNear(Color color)
        {
            Graphics.Flush();
            int count = 0;
            for (int x = 0; x < Size; x++)
            {
                for (int y = 0; y < Size; y++)
                {
                    if (IsNear(Bitmap.GetPixel(x, y), color))
                        count++;
                }
            }
            return count;
        }

        public static bool IsNear(Color actual, Color expected)
        {
            return Math.Abs(actual.R - expected.R) <= 40 && Math.Abs(actual.G - expected.G) <= 40 && Math.Abs(actual.B - expected.B) <= 40;
        }

        public uint RecordSquareSymbol(int elementTypeId)
        {
            IDrawingRecorder recorder = Device.SymbologyManager.BeginRecordingElementSymbol(elementTypeId);
            recorder.DrawSolidRectangle(-1, -1, 1, -1, 1, 1, -1, 1);
            return Device.SymbologyManager.EndRecordingElementSymbol(recorder);
        }

        public void Dispose()
        {
            Device.ReleaseDevice(false);
            Device.Dispose();
            Graphics.Dispose();
            Bitmap.Dispose();
        }
    }
}
