// Stand-in for the IceLink SDK's audio/video media (FM.IceLink core and its codec,
// device and recorder assemblies): plain stand-ins. Codecs, recorders and audio devices are
// engines and devices that are absent here: they take their settings and process nothing, and
// the audio devices list no inputs or outputs. Local and remote media build their pipelines
// through the Create* methods their subclasses give, and start and stop their sources.
using System;
using System.Collections.Generic;

namespace FM.IceLink
{
    public class AudioConfig
    {
        public AudioConfig(int clockRate, int channelCount)
        {
            ClockRate = clockRate;
            ChannelCount = channelCount;
        }

        public int ClockRate { get; private set; }

        public int ChannelCount { get; private set; }
    }

    public class AudioFormat
    {
        public static readonly AudioFormat Pcm = new AudioFormat("PCM");
        public static readonly AudioFormat Opus = new AudioFormat("OPUS");

        public AudioFormat(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class SinkOutput
    {
        public SinkOutput(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>A media element with a label (codecs, converters, recorders).</summary>
    public abstract class MediaElement
    {
        public virtual string Label
        {
            get { return GetType().FullName; }
        }

        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// Only sets the flag here; nothing is released. The SDK's elements free their native codec
        /// or device resources on destroy.
        /// </summary>
        public void Destroy()
        {
            IsDestroyed = true;
        }
    }

    public abstract class AudioSource : MediaElement
    {
        protected AudioSource(AudioConfig config)
        {
            Config = config;
        }

        public AudioConfig Config { get; private set; }

        public SourceInput Input { get; set; }

        public bool IsStarted { get; private set; }

        public virtual Future<SourceInput[]> GetInputs()
        {
            return Promise<SourceInput[]>.ResolveNow(new SourceInput[0]);
        }

        public Future<object> Start()
        {
            // Only flips IsStarted and resolves at once; no device is opened and no audio is
            // captured, unlike the SDK's sources, which start real capture.
            IsStarted = true;
            return Promise<object>.ResolveNow(null);
        }

        public Future<object> Stop()
        {
            IsStarted = false;
            return Promise<object>.ResolveNow(null);
        }
    }

    public abstract class AudioSink : MediaElement
    {
        public SinkOutput Output { get; set; }

        public virtual Future<SinkOutput[]> GetOutputs()
        {
            return Promise<SinkOutput[]>.ResolveNow(new SinkOutput[0]);
        }
    }

    public abstract class AudioEncoder : MediaElement { }

    public abstract class AudioDecoder : MediaElement { }

    public abstract class VideoEncoder : MediaElement { }

    public abstract class VideoDecoder : MediaElement { }

    public abstract class VideoPipe : MediaElement { }

    public abstract class VideoSink : MediaElement { }

    public abstract class AecPipe : MediaElement { }

    /// <summary>Echo cancellation shared by a local and remote media: a processor and an output mixer.</summary>
    public abstract class AecContext
    {
        private AecPipe m_processor;
        private AudioSink m_outputMixerSink;

        protected abstract AecPipe CreateProcessor();

        protected abstract AudioSink CreateOutputMixerSink(AudioConfig config);

        public AecPipe Processor
        {
            get
            {
                if (m_processor == null)
                {
                    m_processor = CreateProcessor();
                }
                return m_processor;
            }
        }

        public AudioSink OutputMixerSink
        {
            get
            {
                if (m_outputMixerSink == null)
                {
                    m_outputMixerSink = CreateOutputMixerSink(new AudioConfig(48000, 2));
                }
                return m_outputMixerSink;
            }
        }

        public void Destroy()
        {
            if (m_processor != null)
            {
                m_processor.Destroy();
            }
            if (m_outputMixerSink != null)
            {
                m_outputMixerSink.Destroy();
            }
        }
    }

    public abstract class RtcMedia<TView>
    {
        private static int s_count;

        protected RtcMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
        {
            AudioDisabled = disableAudio;
            VideoDisabled = disableVideo;
            AecContext = aecContext;
            Id = GetType().Name + "-" + System.Threading.Interlocked.Increment(ref s_count);
        }

        public string Id { get; set; }

        public bool AudioDisabled { get; private set; }

        public bool VideoDisabled { get; private set; }

        public AecContext AecContext { get; private set; }

        public bool AecDisabled
        {
            get { return AecContext == null; }
        }

        public ViewSink<TView> ViewSink { get; protected set; }

        public TView View
        {
            get { return ViewSink == null ? default(TView) : ViewSink.View; }
        }

        protected abstract ViewSink<TView> CreateViewSink();

        protected abstract VideoPipe CreateImageConverter(VideoFormat outputFormat);

        protected abstract AudioSink CreateAudioRecorder(AudioFormat inputFormat);

        protected abstract VideoSink CreateVideoRecorder(VideoFormat inputFormat);

        public virtual void Destroy()
        {
            if (ViewSink != null)
            {
                ViewSink.Destroy();
            }
        }
    }

    public abstract class RtcLocalMedia<TView> : RtcMedia<TView>, ILocalMedia
    {
        protected RtcLocalMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        {
        }

        public AudioSource AudioSource { get; private set; }

        public VideoSource VideoSource { get; private set; }

        public List<MediaElement> Encoders { get; private set; }

        protected abstract AudioSource CreateAudioSource(AudioConfig config);

        protected abstract VideoSource CreateVideoSource();

        protected abstract VideoPipe CreateImageScaler();

        protected abstract AudioEncoder CreateOpusEncoder(AudioConfig config);

        protected abstract VideoEncoder CreateVp8Encoder();

        protected abstract VideoEncoder CreateH264Encoder();

        protected abstract VideoEncoder CreateVp9Encoder();

        /// <summary>Builds the audio and video pipelines that are not disabled.</summary>
        protected void Initialize()
        {
            Encoders = new List<MediaElement>();
            if (!AudioDisabled)
            {
                var config = new AudioConfig(48000, 2);
                AudioSource = CreateAudioSource(config);
                Encoders.Add(CreateOpusEncoder(config));
            }
            if (!VideoDisabled)
            {
                VideoSource = CreateVideoSource();
                ViewSink = CreateViewSink();
                if (ViewSink != null)
                {
                    VideoSource.AddOutput(ViewSink);
                }
                Encoders.Add(CreateImageConverter(VideoFormat.I420));
                Encoders.Add(CreateVp8Encoder());
                Encoders.Add(CreateH264Encoder());
                Encoders.Add(CreateVp9Encoder());
            }
        }

        public Future<SourceInput[]> GetAudioSourceInputs()
        {
            return AudioSource == null ? Promise<SourceInput[]>.ResolveNow(new SourceInput[0]) : AudioSource.GetInputs();
        }

        public Future<object> ChangeAudioSourceInput(SourceInput input)
        {
            if (AudioSource == null)
            {
                return Promise<object>.RejectNow(new InvalidOperationException("Audio is disabled."));
            }
            AudioSource.Input = input;
            return Promise<object>.ResolveNow(null);
        }

        public Future<SourceInput[]> GetVideoSourceInputs()
        {
            return VideoSource == null ? Promise<SourceInput[]>.ResolveNow(new SourceInput[0]) : VideoSource.GetInputs();
        }

        public Future<object> ChangeVideoSourceInput(SourceInput input)
        {
            if (VideoSource == null)
            {
                return Promise<object>.RejectNow(new InvalidOperationException("Video is disabled."));
            }
            VideoSource.Input = input;
            return Promise<object>.ResolveNow(null);
        }

        /// <summary>Starts the audio source, then the video source; fails with the first that fails.</summary>
        public Future<object> Start()
        {
            return Promise<object>.WrapAsync(() =>
            {
                if (AudioSource != null)
                {
                    AudioSource.Start().WaitForResult();
                }
                if (VideoSource != null)
                {
                    VideoSource.Start().WaitForResult();
                }
            });
        }

        public Future<object> Stop()
        {
            return Promise<object>.WrapAsync(() =>
            {
                if (VideoSource != null && VideoSource.State == MediaSourceState.Started)
                {
                    VideoSource.Stop().WaitForResult();
                }
                if (AudioSource != null)
                {
                    AudioSource.Stop().WaitForResult();
                }
            });
        }
    }

    public abstract class RtcRemoteMedia<TView> : RtcMedia<TView>, IRemoteMedia
    {
        protected RtcRemoteMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
            : base(disableAudio, disableVideo, aecContext)
        {
        }

        public AudioSink AudioSink { get; private set; }

        public List<MediaElement> Decoders { get; private set; }

        protected abstract AudioSink CreateAudioSink(AudioConfig config);

        protected abstract AudioDecoder CreatePcmaDecoder(AudioConfig config);

        protected abstract AudioDecoder CreatePcmuDecoder(AudioConfig config);

        protected abstract AudioDecoder CreateOpusDecoder(AudioConfig config);

        protected abstract VideoDecoder CreateVp8Decoder();

        protected abstract VideoDecoder CreateH264Decoder();

        protected abstract VideoDecoder CreateVp9Decoder();

        /// <summary>Builds the audio and video pipelines that are not disabled.</summary>
        protected void Initialize()
        {
            Decoders = new List<MediaElement>();
            if (!AudioDisabled)
            {
                var config = new AudioConfig(48000, 2);
                AudioSink = CreateAudioSink(config);
                Decoders.Add(CreateOpusDecoder(config));
                Decoders.Add(CreatePcmaDecoder(new AudioConfig(8000, 1)));
                Decoders.Add(CreatePcmuDecoder(new AudioConfig(8000, 1)));
            }
            if (!VideoDisabled)
            {
                ViewSink = CreateViewSink();
                Decoders.Add(CreateVp8Decoder());
                Decoders.Add(CreateH264Decoder());
                Decoders.Add(CreateVp9Decoder());
                Decoders.Add(CreateImageConverter(VideoFormat.Bgr));
            }
        }

        public Future<SinkOutput[]> GetAudioSinkOutputs()
        {
            return AudioSink == null ? Promise<SinkOutput[]>.ResolveNow(new SinkOutput[0]) : AudioSink.GetOutputs();
        }

        public Future<object> ChangeAudioSinkOutput(SinkOutput output)
        {
            if (AudioSink == null)
            {
                return Promise<object>.RejectNow(new InvalidOperationException("Audio is disabled."));
            }
            AudioSink.Output = output;
            return Promise<object>.ResolveNow(null);
        }
    }
}

namespace FM.IceLink.AudioProcessing
{
    public class AecProcessor : AecPipe
    {
        public AecProcessor(AudioConfig config)
        {
            Config = config;
        }

        public AudioConfig Config { get; private set; }
    }
}

namespace FM.IceLink.Dmo
{
    /// <summary>Windows DirectX media objects: absent here.</summary>
    public class AecProcessor : AecPipe
    {
        /// <summary>
        /// This stub always reports no support; the SDK's DMO echo canceller reports whether the
        /// Windows platform it runs on offers it.
        /// </summary>
        public static bool IsSupported()
        {
            return false;
        }
    }

    public class VoiceCaptureSource : AudioSource
    {
        public VoiceCaptureSource(bool aecEnabled)
            : base(new AudioConfig(16000, 1))
        {
            AecEnabled = aecEnabled;
        }

        public bool AecEnabled { get; private set; }

        /// <summary>
        /// Fixed to false in this stub, so the voice capture path is never chosen; the SDK's source
        /// reports whether the platform offers DMO voice capture.
        /// </summary>
        public static bool IsSupported()
        {
            return false;
        }
    }
}

namespace FM.IceLink.NAudio
{
    /// <summary>The NAudio output APIs.</summary>
    public enum RenderApi
    {
        DirectSound,
        Wasapi,
        Wave
    }

    /// <summary>The NAudio input APIs.</summary>
    public enum CaptureApi
    {
        WASAPI,
        WinMM
    }

    /// <summary>Microphone source: no audio device is present here, so it lists no inputs.</summary>
    public class Source : AudioSource
    {
        /// <summary>
        /// The SDK's NAudio source enumerates the machine's capture devices through GetInputs; this
        /// stub keeps the base method, so the list stays empty whatever hardware is present.
        /// </summary>
        public Source(AudioConfig config)
            : base(config)
        {
        }
    }

    /// <summary>Speaker sink: no audio device is present here, so it lists no outputs.</summary>
    public class Sink : AudioSink
    {
        public Sink(AudioConfig config)
        {
            Config = config;
        }

        public AudioConfig Config { get; private set; }
    }
}

namespace FM.IceLink.Matroska
{
    public class AudioSink : FM.IceLink.AudioSink
    {
        public AudioSink(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class VideoSink : FM.IceLink.VideoSink
    {
        public VideoSink(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}

namespace FM.IceLink.Yuv
{
    public class ImageConverter : VideoPipe
    {
        public ImageConverter(VideoFormat outputFormat)
        {
            OutputFormat = outputFormat;
        }

        public VideoFormat OutputFormat { get; private set; }
    }

    public class ImageScaler : VideoPipe
    {
        public ImageScaler(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; private set; }
    }
}

namespace FM.IceLink.Opus
{
    public class Encoder : AudioEncoder
    {
        public Encoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; private set; }
    }

    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; private set; }
    }
}

namespace FM.IceLink.Pcma
{
    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; private set; }
    }
}

namespace FM.IceLink.Pcmu
{
    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; private set; }
    }
}

namespace FM.IceLink.Vp8
{
    public class Encoder : VideoEncoder { }

    public class Decoder : VideoDecoder { }
}

namespace FM.IceLink.Vp9
{
    public class Encoder : VideoEncoder { }

    public class Decoder : VideoDecoder { }
}

namespace FM.IceLink.OpenH264
{
    public class Encoder : VideoEncoder { }

    public class Decoder : VideoDecoder { }
}
