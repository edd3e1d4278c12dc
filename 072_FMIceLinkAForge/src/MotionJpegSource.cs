/*
 * Pulls frames from a Motion-JPEG stream at the given URL through AForge.NET's MJPEGStream and
 * raises each one as a BGR VideoFrame. DoStart creates and starts the stream, and DoStop signals
 * it to stop and waits for it to end.
 */
using System;
using FM.IceLink;

namespace FM.IceLink.AForge
{
    /// <summary>
    /// Motion-JPEG source.
    /// </summary>
    public class MotionJpegSource : VideoSource
    {
        /// <summary>
        /// URL.
        /// </summary>
        public string Url
        {
            get;
            private set;
        }

        /// <summary>
        /// Created fresh on each DoStart; DoStop requires it to have been set.
        /// </summary>
        private global::AForge.Video.MJPEGStream _MotionJpegStream;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="url">URL.</param>
        public MotionJpegSource(string url)
            : base(VideoFormat.Bgr)
        {
            Url = url;
        }

        protected override Future<object> DoStart()
        {
            return Promise<object>.WrapAsync(() => {
                // The URL is fixed at construction because its setter is private.
                _MotionJpegStream = new global::AForge.Video.MJPEGStream(Url);

                _MotionJpegStream.NewFrame += MotionJpegStream_NewFrame;
                _MotionJpegStream.Start();
            });
        }

        private void MotionJpegStream_NewFrame(object sender, global::AForge.Video.NewFrameEventArgs e)
        {
            // Raises the priority of the thread that delivers NewFrame, setting it only when it
            // differs.
            if (System.Threading.Thread.CurrentThread.Priority != System.Threading.ThreadPriority.AboveNormal)
            {
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            }

            // The buffer is freed in finally even when RaiseFrame throws, and the error is logged
            // instead of reaching the stream's thread.
            var buffer = ImageUtility.BitmapToBuffer(e.Frame);
            try
            {
                RaiseFrame(new VideoFrame(buffer));
            }
            catch (Exception ex)
            {
                Log.Error("AForge.NET motion-JPEG source could not raise video frame.", ex);
            }
            finally
            {
                buffer.Free();
            }
        }

        protected override Future<object> DoStop()
        {
            return Promise<object>.WrapAsync(() => {
                // Signals stop, unhooks the handler, then blocks until the stream thread has
                // ended.
                _MotionJpegStream.SignalToStop();
                _MotionJpegStream.NewFrame -= MotionJpegStream_NewFrame;
                _MotionJpegStream.WaitForStop();
            });
        }

        /// <summary>
        /// The label for this source.
        /// </summary>
        public override string Label
        {
            get
            {
                return "AForge.NET Motion-JPEG Source";
            }
        }
    }
}
