/*
 * Receiving side of a call: it decodes incoming audio and video and presents them. Audio can
 * arrive as Opus, PCMA or PCMU and plays through an NAudio sink. Video can arrive as VP8, VP9 or
 * H.264, passes through a YUV converter and is shown in a WPF image scaled to fit. Recorders write
 * Matroska files named with the media Id and a "remote" tag, which sets them apart from local
 * recordings.
 */
using FM.IceLink;

namespace Bentley.Collaboration.RealTime.Media
{
    public class RemoteMedia : RtcRemoteMedia<System.Windows.Controls.Image>
    {
        public RemoteMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        {
            Initialize();
        }

        protected override AudioSink CreateAudioRecorder(AudioFormat inputFormat)
        {
            // Id "abc" with a format named "Opus" gives abc-remote-audio-opus.mkv.
            return new FM.IceLink.Matroska.AudioSink(Id + "-remote-audio-" + inputFormat.Name.ToLower() + ".mkv");
        }
        protected override AudioSink CreateAudioSink(AudioConfig config)
        {
            // Each RemoteMedia instance gets its own NAudio output sink, built with the config the
            // base class passes in.
            return new FM.IceLink.NAudio.Sink(config);
        }

        protected override AudioDecoder CreatePcmaDecoder(AudioConfig config)
        {
            return new FM.IceLink.Pcma.Decoder(config);
        }

        protected override AudioDecoder CreatePcmuDecoder(AudioConfig config)
        {
            return new FM.IceLink.Pcmu.Decoder(config);
        }

        protected override VideoPipe CreateImageConverter(VideoFormat outputFormat)
        {
            return new FM.IceLink.Yuv.ImageConverter(outputFormat);
        }

        protected override AudioDecoder CreateOpusDecoder(AudioConfig config)
        {
            return new FM.IceLink.Opus.Decoder(config);
        }

        protected override VideoSink CreateVideoRecorder(VideoFormat inputFormat)
        {
            return new FM.IceLink.Matroska.VideoSink(Id + "-remote-video-" + inputFormat.Name.ToLower() + ".mkv");
        }

        protected override ViewSink<System.Windows.Controls.Image> CreateViewSink()
        {
            // Unlike the local camera preview, the remote view is not mirrored.
            var imageSink = new FM.IceLink.Wpf.ImageSink();
            imageSink.ViewScale = LayoutScale.Contain;
            return imageSink;
        }
        protected override VideoDecoder CreateVp8Decoder()
        {
            return new FM.IceLink.Vp8.Decoder();
        }
        protected override VideoDecoder CreateH264Decoder()
        {
            return new FM.IceLink.OpenH264.Decoder();
        }
        protected override VideoDecoder CreateVp9Decoder()
        {
            return new FM.IceLink.Vp9.Decoder();
        }
    }
}
