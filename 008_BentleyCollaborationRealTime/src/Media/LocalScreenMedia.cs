/*
 * Local media that shares the screen instead of a camera, with a preview scaled to fit its view.
 */
using FM.IceLink;
using FM.IceLink.Wpf;

namespace Bentley.Collaboration.RealTime.Media
{
    public class LocalScreenMedia : LocalMedia
    {
        public LocalScreenMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        {
            Initialize();
        }
        protected override VideoSource CreateVideoSource()
        {
            // Unlike the camera source, no VideoConfig is given, and the source is built from the
            // single argument 5.
            return new FM.IceLink.WinForms.ScreenSource(5);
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
