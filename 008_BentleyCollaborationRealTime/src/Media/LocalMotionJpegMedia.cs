/*
 * Local media whose video comes from a Motion JPEG stream at a given URL and is shown scaled to
 * fit, without mirroring.
 */
using FM.IceLink;
using FM.IceLink.Wpf;

namespace Bentley.Collaboration.RealTime.Media
{
    public class LocalMotionJpegMedia : LocalMedia
    {
        public string Url { get; private set; }
        public LocalMotionJpegMedia(bool disableAudio, bool disableVideo, AecContext aecContext, string url)
            : base(disableAudio, disableVideo, aecContext)
        {
            // Url is assigned before Initialize because CreateVideoSource reads it when the base
            // class builds the video source.
            Url = url;
            Initialize();
        }
        protected override VideoSource CreateVideoSource()
        {
            return new FM.IceLink.AForge.MotionJpegSource(Url);
        }
        protected override ViewSink<System.Windows.Controls.Image> CreateViewSink()
        {
            return new ImageSink
            {
                ViewScale = LayoutScale.Contain
            };
        }

    }

}
