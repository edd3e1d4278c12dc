/*
 * Local media that captures camera video at 640x480 and 30 fps and shows a mirrored preview scaled
 * to fit, with audio supplied by the LocalMedia base.
 */
using FM.IceLink;
using FM.IceLink.Wpf;

namespace Bentley.Collaboration.RealTime.Media
{
    public class LocalCameraMedia : LocalMedia
    {
        private VideoConfig m_CameraConfig = new VideoConfig(640, 480, 30);

        public LocalCameraMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        {
             Initialize();
        }


        protected override VideoSource CreateVideoSource()
        {
            return new FM.IceLink.AForge.CameraSource(m_CameraConfig);
        }
        protected override ViewSink<System.Windows.Controls.Image> CreateViewSink()
        {
            return new ImageSink
            {
                ViewScale = LayoutScale.Contain,
                ViewMirror = true
            };
        }
    }
}
