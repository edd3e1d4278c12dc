// Stand-in for AForge.Video's ScreenCaptureStream: copies a region of the screen into a bitmap
// every frame interval (milliseconds, 0 for no wait) and raises it.
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace AForge.Video
{
    public class ScreenCaptureStream : StreamWorker
    {
        public ScreenCaptureStream(Rectangle region, int frameInterval)
        {
            Region = region;
            FrameInterval = frameInterval;
        }

        public Rectangle Region { get; set; }

        public int FrameInterval { get; set; }

        protected override void WorkerThread(ManualResetEvent stopEvent)
        {
            var watch = new Stopwatch();
            while (!stopEvent.WaitOne(0))
            {
                watch.Restart();
                var region = Region;
                using (var bitmap = new Bitmap(region.Width, region.Height, PixelFormat.Format32bppArgb))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.CopyFromScreen(region.X, region.Y, 0, 0, region.Size, CopyPixelOperation.SourceCopy);
                    }
                    RaiseNewFrame(bitmap);
                }
                var wait = FrameInterval - (int)watch.ElapsedMilliseconds;
                if (wait > 0 && stopEvent.WaitOne(wait))
                {
                    break;
                }
            }
        }
    }
}
