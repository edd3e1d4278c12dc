/*
 * Captures a screen, or a rectangle of it, on a dedicated thread and raises each capture as a BGR
 * VideoFrame at roughly the target frame rate. GetInputs offers one input per attached screen,
 * keyed by device name, and DoStart resolves the chosen input to a Screen before launching
 * CaptureLoop. The loop and DoStop coordinate through two volatile flags: DoStop clears
 * IsCapturing and polls until the loop's finally sets IsStopped. Region and FrameRate are reread
 * on every pass, so changes apply from the next frame.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using FM.IceLink.WinForms;

namespace FM.IceLink.WinForms
{
    /// <summary>
    /// Represents a screen source.
    /// </summary>
    public class ScreenSource : VideoSource
    {
        /// <summary>
        /// Keeps its value across stops, so a later start with no matching input reuses this screen
        /// rather than the primary one.
        /// </summary>
        private Screen Screen = null;
        /// <summary>
        /// IsCapturing keeps the loop running; IsStopped starts true and is false only while a loop
        /// is alive, which is what DoStop waits on.
        /// </summary>
        private volatile bool IsCapturing = false;
        private volatile bool IsStopped = true;

        /// <summary>
        /// The region of the screen to capture. If this is Rectangle.Empty, the entire screen will be captured.
        /// </summary>
        public Rectangle Region
        {
            get;
            set;
        }

        /// <summary>
        /// The target frame rate.
        /// </summary>
        public int FrameRate
        {
            get;
            set;
        }

        /// <summary>
        /// Sets a target frame rate.
        /// </summary>
        /// <param name="frameRate">The target frame rate.</param>
        public ScreenSource(int frameRate)
            : this(Rectangle.Empty, frameRate)
        {
        }

        /// <summary>
        /// Sets the region and target frame rate.
        /// </summary>
        /// <param name="region">The region of the screen to capture.</param>
        /// <param name="frameRate">The target frame rate.</param>
        public ScreenSource(Rectangle region, int frameRate)
            : base(VideoFormat.Bgr)
        {
            Region = region;
            FrameRate = frameRate;
        }

        /// <summary>
        /// Gets inputs for this source.
        /// </summary>
        /// <returns>The inputs.</returns>
        public override Future<SourceInput[]> GetInputs()
        {
            var promise = new Promise<SourceInput[]>();

            var inputs = new System.Collections.Generic.List<SourceInput>();
            var screens = Screen.AllScreens;

            foreach (var screen in screens)
            {
                // Id and name are both the device name, which DoStart compares against Input.Id.
                inputs.Add(new SourceInput(screen.DeviceName, screen.DeviceName));
            }

            promise.Resolve(inputs.ToArray());

            return promise;
        }
        
        /// <summary>
        /// A label for this source.
        /// </summary>
        public override string Label
        {
            get
            {
                return "WinForms Screen Source";
            }
        }

        /// <summary>
        /// Start the source.
        /// </summary>
        protected override Future<object> DoStart()
        {
            return Promise<object>.WrapAsync(() =>
            {
                //adjust input
                var localInput = Input;
                if (localInput != null)
                {
                    var screens = Screen.AllScreens;
                    foreach (var screen in screens)
                    {
                        if (screen.DeviceName == localInput.Id)
                        {
                            Screen = screen;
                            break;
                        }
                    }
                }
                // Falls back to the primary screen only when no screen was picked in this or an
                // earlier start.
                if (Screen == null)
                {
                    Screen = Screen.PrimaryScreen;
                }

                //start capturing
                Input = new SourceInput(Screen.DeviceName, Screen.DeviceName);
                // IsStopped is cleared before the thread starts, so a DoStop issued right after
                // DoStart still waits for the loop.
                IsCapturing = true;
                IsStopped = false;
                new ManagedThread(CaptureLoop).Start();
            });
        }

        /// <summary>
        /// Stop the source.
        /// </summary>
        protected override Future<object> DoStop()
        {
            return Promise<object>.WrapAsync(() =>
            {
                //end capturing
                IsCapturing = false;
                // Returns only after the loop sees the cleared flag, which can take a full
                // frame-interval sleep, or at least a second after a failed capture.
                while (!IsStopped)
                {
                    ManagedThread.Sleep(10);
                }
            });
        }

        private void CaptureLoop(ManagedThread thread)
        {
            if (Thread.CurrentThread.Priority != ThreadPriority.AboveNormal)
            {
                Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            }

            var watch = new Stopwatch();
            Bitmap bitmap = null;
            try
            {
            while (IsCapturing)
            {
                //start watch
                watch.Reset();
                watch.Start();

                //configure region
                var region = Region;
                // An empty Region means the whole selected screen, at its offset within the
                // virtual desktop.
                if (region == Rectangle.Empty)
                {
                    region = new Rectangle(Screen.Bounds.X, Screen.Bounds.Y, Screen.Bounds.Width, Screen.Bounds.Height);
                }

                //determine dimensions
                var desc1 = region.Width;
                var desc2 = region.Height;
                // Width and height are trimmed down to even numbers, e.g. a 1366x767 region gives
                // a 1366x766 bitmap.
                while ((desc1 % 2) != 0)
                {
                    desc1--;
                }
                while ((desc2 % 2) != 0)
                {
                    desc2--;
                }

                //create bitmap
                if (bitmap == null || bitmap.Width != desc1 || bitmap.Height != desc2)
                {
                    // Reached only when no bitmap exists yet or the trimmed size changed;
                    // otherwise one bitmap is reused for every frame.
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                    bitmap = new Bitmap(desc1, desc2, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                }
                bool lowFps = false;

                //get screenshot
                if (GetScreenImage(region, bitmap))
                {
                    //convert to buffer
                    var buffer = ImageUtility.BitmapToBuffer(bitmap);

                    //raise synchronously
                    try
                    {
                        // The frame is raised on the capture thread, so a slow consumer lengthens
                        // the frame time; failures are logged and the buffer is freed either way.
                        RaiseFrame(new VideoFrame(buffer));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(@"WinForms screen source could not raise video frame.", ex);
                    }
                    finally
                    {
                        buffer.Free();
                    }
                }
                else
                {
                    lowFps = true;
                }

                //stop watch
                watch.Stop();

                //wait
                int sleepTime = MathAssistant.Max(0, (int)((1000.0 / FrameRate) - watch.ElapsedMilliseconds));
                // At FrameRate 15 the budget is 66.7 ms, so a 20 ms capture sleeps 46 ms; after a
                // failed capture the wait is at least 1000 ms.
                if (lowFps)
                {
                    sleepTime = Math.Max(1000, sleepTime);
                }
                ManagedThread.Sleep(sleepTime);
            }
            }
            finally
            {
                // Set in finally so DoStop's wait also ends if the loop exits through an
                // exception.
                IsStopped = true;
            }
        }

        private bool GetScreenImage(Rectangle region, Bitmap bitmap)
        {
            try
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(region.X, region.Y, 0, 0, region.Size, CopyPixelOperation.SourceCopy);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception from the screen copy becomes false, which the loop turns into a
                // one-second back-off instead of a frame.
                return false;
            }
        }
    }
}
