/*
 * Abstract base for the local media classes. It supplies the IceLink local pipeline with audio
 * capture, YUV conversion and scaling, Opus, VP8, VP9 and H.264 encoders, and Matroska recorders
 * named after the media Id. Subclasses add the video source and the preview sink.
 */
using FM.IceLink;
using FM.IceLink.AudioProcessing;
namespace Bentley.Collaboration.RealTime.Media
{
    public abstract class LocalMedia : RtcLocalMedia<System.Windows.Controls.Image>
    {
        public LocalMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        { }
        protected override AudioSink CreateAudioRecorder(AudioFormat inputFormat)
        {
            // A format named "Opus" gives "<Id>-local-audio-opus.mkv", because the name is
            // lower-cased.
            return new FM.IceLink.Matroska.AudioSink(Id + "-local-audio-" + inputFormat.Name.ToLower() + ".mkv");
        }

        protected override AudioSource CreateAudioSource(AudioConfig config)
        {
            if (FM.IceLink.Dmo.VoiceCaptureSource.IsSupported())
            {
                return new FM.IceLink.Dmo.VoiceCaptureSource(!AecDisabled);
            }
            else
            {
                // Without echo cancellation the given config is used. With it, capture is forced
                // to 16000 Hz mono, the rate the software processor in AecContext is built with.
                if (AecDisabled)
                {
                    return new FM.IceLink.NAudio.Source(config);
                }
                else
                {
                    return new FM.IceLink.NAudio.Source(new AudioConfig(16000, 1));
                }
            }
        }

        protected override VideoPipe CreateImageConverter(VideoFormat outputFormat)
        {
            return new FM.IceLink.Yuv.ImageConverter(outputFormat);
        }

        protected override VideoPipe CreateImageScaler()
        {
            return new FM.IceLink.Yuv.ImageScaler(1);
        }

        protected override AudioEncoder CreateOpusEncoder(AudioConfig config)
        {
            return new FM.IceLink.Opus.Encoder(config);
        }

        protected override VideoSink CreateVideoRecorder(VideoFormat inputFormat)
        {
            return new FM.IceLink.Matroska.VideoSink(Id + "-local-video-" + inputFormat.Name.ToLower() + ".mkv");
        }
        protected override VideoEncoder CreateVp8Encoder()
        {
            return new FM.IceLink.Vp8.Encoder();
        }
        protected override VideoEncoder CreateH264Encoder()
        {
            return new FM.IceLink.OpenH264.Encoder();
        }
        protected override VideoEncoder CreateVp9Encoder()
        {
            return new FM.IceLink.Vp9.Encoder();
        }
    }
}
