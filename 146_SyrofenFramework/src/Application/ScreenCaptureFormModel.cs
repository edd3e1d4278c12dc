/*
 * Records an on-screen rectangle to a temporary AVI file while the animation player runs, one
 * frame per animation time step. StartCapture pads the rectangle, creates the writer, arms capture
 * and starts playback from the beginning. A StartAnimation application change then turns on
 * capture mode, and each TimeStepChanged scenario event grabs one frame. EndAnimation, or a direct
 * StopCapture call, closes the file and raises CaptureStopped with the video Guid. StopCapture
 * uses the writer that StartCapture creates, so it needs a prior StartCapture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AForge.Video.FFMPEG;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    public class ScreenCaptureFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Lower bound, in bytes, on twice the frame's byte size (height times stride);
        /// AdjustRectangle adds rows to reach it.
        /// </summary>
        readonly int MIN_BUFFER_SIZE = 16384;
        PixelFormat m_pixelFormat = PixelFormat.Format24bppRgb;
        /// <summary>
        /// Names the output file in the temp folder and is passed on in CaptureStopped and to
        /// playback models.
        /// </summary>
        Guid? m_currentVideoGuid;
        /// <summary>
        /// True only between a StartAnimation change and StopCapture; while false, time-step events
        /// record nothing.
        /// </summary>
        bool m_captureMode;
        IAnimationPlayer m_animationPlayer;
        VideoFileWriter m_videoFileWriter;
        Rectangle m_rectangleToCapture;
        /// <summary>
        /// Set by StartCapture, so animation start and end events from playback not started here
        /// are ignored.
        /// </summary>
        bool m_readyToCapture;

        public ScreenCaptureFormModel(IApplicationModel amodel, IAnimationPlayer animationPlayer, Guid? guid) : base("ScreenCaptureFormModel", amodel)
        {
            m_animationPlayer = animationPlayer;
            InitializeEvents();
            m_currentVideoGuid = guid;
        }

        private void InitializeEvents()
        {
            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged += ScenarioEventChannel_AfterScenarioChanged;
            ApplicationModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;
        }

        private void DisposeEvents()
        {
            DomainApplicationModel.ScenarioEventChannel.AfterScenarioChanged -= ScenarioEventChannel_AfterScenarioChanged;
            ApplicationModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
        }

        void ScenarioEventChannel_AfterScenarioChanged(object sender, AfterScenarioChangedEventArgs e)
        {
            if (!m_captureMode)
            {
                return;
            }

            if (e.ScenarioChangeType != ScenarioChangeType.TimeStepChanged)
            {
                return;
            }

            RecordFrame();
        }

        private void OnCaptureStopped(CaptureStoppedEventArgs e)
        {
            if (CaptureStopped != null)
            {
                CaptureStopped(this, e);
            }
        }

        /// <summary>
        /// The writer is opened on the first frame, sized to that bitmap, with a rate of 1 and the
        /// raw codec; later frames go into the same open file.
        /// </summary>
        public void RecordFrame()
        {
            using (var bitmap = new Bitmap(m_rectangleToCapture.Width, m_rectangleToCapture.Height, m_pixelFormat))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(m_rectangleToCapture.X, m_rectangleToCapture.Y, 0, 0, bitmap.Size);

                if (!m_videoFileWriter.IsOpen)
                {
                    m_videoFileWriter.Open(Path.Combine(Path.GetTempPath(), m_currentVideoGuid + ".avi"), bitmap.Width, bitmap.Height, 1, VideoCodec.Raw);
                }
                m_videoFileWriter.WriteVideoFrame(bitmap);
            }
        }

        protected override void ApplicationEventChannel_ApplicationChanged(object sender, ApplicationChangedArgs aaea)
        {
            // always call base
            base.ApplicationEventChannel_ApplicationChanged(sender, aaea);
            // StartAnimation and EndAnimation only matter for a capture armed by StartCapture.
            if (!m_readyToCapture)
            {
                return;
            }

            switch (aaea.ChangeType)
            {
                case ApplicationChangeType.StartAnimation:
                    m_captureMode = true;
                    break;
                case ApplicationChangeType.EndAnimation:
                    // Cleared before StopCapture so later animation events are ignored.
                    m_readyToCapture = false;
                    StopCapture();
                    break;
            }
        }

        public override void Dispose()
        {
            DisposeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Zero sizes are rejected; negative sizes are not checked here.
        /// </summary>
        public void StartCapture(Rectangle rectangle)
        {
            if (rectangle.Height == 0 || rectangle.Width == 0)
            {
                throw new ArgumentOutOfRangeException("Rectangle cannot have a height or width of 0");
            }

            m_rectangleToCapture = AdjustRectangle(rectangle);

            m_videoFileWriter = new VideoFileWriter();
            m_readyToCapture = true;
            // Rewinding before playing makes the recording cover the whole animation.
            m_animationPlayer.SetAnimationToBeginning();
            m_animationPlayer.PlayForScreenCapture();
        }

        /// <summary>
        /// Rounds height up to even and width up to a multiple of 8, then grows height if the
        /// buffer is too small. Example, 101x51: height 52, width 102 then 104; stride (104*24+7)/8
        /// = 312; 52*312*2 = 32448 meets the minimum, so 104x52 is returned.
        /// </summary>
        private Rectangle AdjustRectangle(Rectangle rectangle)
        {
            if (rectangle.Height % 2 != 0)
            {
                rectangle.Height++;
            }
            if (rectangle.Width % 2 != 0)
            {
                rectangle.Width++;
            }
            if (rectangle.Width % 8 != 0)
            {
                int widthModuloLeft = rectangle.Width % 8;
                rectangle.Width += (8 - widthModuloLeft);
            }

            // With 24-bit pixels the stride is three bytes per pixel, rounded up to whole bytes.
            var rectangleBitsPerPixel = Image.GetPixelFormatSize(m_pixelFormat);
            var rectangleStride = (rectangle.Width * rectangleBitsPerPixel + 7) / 8;
            var bufferSize = rectangle.Height * rectangleStride * 2;

            // Example, 40x10: stride 120, buffer 2400; height becomes 16384/120/2+1 = 69, then 70,
            // giving 70*120*2 = 16800. The original height is discarded here.
            if (bufferSize < MIN_BUFFER_SIZE)
            {
                int oddMultiple = MIN_BUFFER_SIZE / rectangleStride / 2 + 1;
                rectangle.Height = oddMultiple;
                if (rectangle.Height % 2 != 0)
                {
                    rectangle.Height++;
                }
            }
            return rectangle;
        }

        /// <summary>
        /// Pauses playback and closes the writer before raising the event, so handlers see the
        /// finished file.
        /// </summary>
        public void StopCapture()
        {
            m_captureMode = false;
            m_readyToCapture = false;
            m_animationPlayer.PausePlayback();
            m_videoFileWriter.Close();
            OnCaptureStopped(new CaptureStoppedEventArgs(m_currentVideoGuid));
        }

        public event CaptureStoppedEventHandler CaptureStopped;

        public IProject CurrentProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        public PlaybackFormModel NewPlaybackFormModel()
        {
            return new PlaybackFormModel(ApplicationModel, m_currentVideoGuid);
        }

        public PlaybackFormModel NewPlaybackFormModel(Guid? guid)
        {
            return new PlaybackFormModel(ApplicationModel, guid);
        }

        public Guid? Guid
        {
            get
            {
                return m_currentVideoGuid;
            }
        }

        public bool IsCapturing
        {
            get
            {
                return m_captureMode;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }
    }

    public class CaptureStoppedEventArgs : EventArgs
    {
        public CaptureStoppedEventArgs(Guid? videoGuid)
        {
            VideoGuid = videoGuid;
        }

        public Guid? VideoGuid { get; private set; }
    }

}
