/*
 * Feeds screen captures from an AForge.NET ScreenCaptureStream into the IceLink video pipeline as
 * BGR frames. DoStart builds the stream for the Region and FrameRate fixed by the constructor and
 * subscribes the frame handler. The handler turns each captured bitmap into a buffer, raises it as
 * a VideoFrame and frees it. DoStop signals the stream, detaches the handler and blocks until the
 * capture thread ends, so it relies on DoStart having created the stream first.
 */
using System;
using System.Drawing;
using FM.IceLink;

namespace FM.IceLink.AForge
{
    /// <summary>
    /// Screen source.
    /// </summary>
    public class ScreenSource : VideoSource
    {
        /// <summary>
        /// Region.
        /// </summary>
        public Rectangle Region
        {
            get;
            private set;
        }

        /// <summary>
        /// Framerate.
        /// </summary>
        public int FrameRate
        {
            get;
            private set;
        }

        private global::AForge.Video.ScreenCaptureStream _ScreenCaptureStream;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="region">Region.</param>
        /// <param name="frameRate">Framerate.</param>
        public ScreenSource(Rectangle region, int frameRate)
            : base(VideoFormat.Bgr)
        {
            Region = region;
            FrameRate = frameRate;
        }

        protected override Future<object> DoStart()
        {
            return Promise<object>.WrapAsync(() => {
                // The second argument is the gap between frames in milliseconds, by integer
                // division, so a FrameRate of 30 gives 33 ms; the handler is attached before Start
                // so the first frames reach it.
                _ScreenCaptureStream = new global::AForge.Video.ScreenCaptureStream(Region, 1000/FrameRate);

                _ScreenCaptureStream.NewFrame += ScreenCaptureSource_NewFrame;
                _ScreenCaptureStream.Start();
            });
        }

        private void ScreenCaptureSource_NewFrame(object sender, global::AForge.Video.NewFrameEventArgs e)
        {
            // Runs on the stream's capture thread, and the check means the priority is raised once
            // rather than set again on every frame.
            if (System.Threading.Thread.CurrentThread.Priority != System.Threading.ThreadPriority.AboveNormal)
            {
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            }

            var buffer = ImageUtility.BitmapToBuffer(e.Frame);
            try
            {
                // A failing consumer is logged rather than rethrown, so the capture thread keeps
                // delivering frames, and the finally frees the buffer in either case.
                RaiseFrame(new VideoFrame(buffer));
            }
            catch (Exception ex)
            {
                Log.Error("AForge.NET screen source could not raise video frame.", ex);
            }
            finally
            {
                buffer.Free();
            }
        }

        protected override Future<object> DoStop()
        {
            return Promise<object>.WrapAsync(() => {
                _ScreenCaptureStream.SignalToStop();
                _ScreenCaptureStream.NewFrame -= ScreenCaptureSource_NewFrame;
                _ScreenCaptureStream.WaitForStop();
            });
        }

        /// <summary>
        /// The label for this source.
        /// </summary>
        public override string Label
        {
            get
            {
                return "AForge.NET Screen Source";
            }
        }
    }
}
