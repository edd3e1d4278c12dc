// Stand-in for the IceLink SDK's media pipe (FM.IceLink core): a VideoSource raises frames
// to the sinks connected to it; a ViewSink turns each frame into its input format and renders it.
using System;
using System.Collections.Generic;

namespace FM.IceLink
{
    public interface IVideoInput
    {
        VideoFormat InputFormat { get; }

        void ProcessFrame(VideoFrame frame);
    }

    public interface IVideoOutput
    {
        VideoFormat OutputFormat { get; }

        void AddOutput(IVideoInput output);

        void RemoveOutput(IVideoInput output);
    }

    public enum MediaSourceState
    {
        New,
        Starting,
        Started,
        Stopping,
        Stopped
    }

    public abstract class VideoSource : IVideoOutput
    {
        private readonly List<IVideoInput> m_outputs = new List<IVideoInput>();

        protected VideoSource(VideoFormat outputFormat)
        {
            OutputFormat = outputFormat;
            State = MediaSourceState.New;
        }

        public VideoFormat OutputFormat { get; private set; }

        public SourceInput Input { get; set; }

        public MediaSourceState State { get; private set; }

        public abstract string Label { get; }

        public void AddOutput(IVideoInput output)
        {
            lock (m_outputs)
            {
                m_outputs.Add(output);
            }
        }

        public void RemoveOutput(IVideoInput output)
        {
            lock (m_outputs)
            {
                m_outputs.Remove(output);
            }
        }

        public virtual Future<SourceInput[]> GetInputs()
        {
            var promise = new Promise<SourceInput[]>();
            promise.Resolve(new SourceInput[0]);
            return promise;
        }

        public Future<object> Start()
        {
            // State reaches Started as soon as DoStart returns, even if its future has not
            // resolved or later fails. The SDK's source reports Started only once the start has
            // completed.
            State = MediaSourceState.Starting;
            var future = DoStart();
            State = MediaSourceState.Started;
            return future;
        }

        public Future<object> Stop()
        {
            State = MediaSourceState.Stopping;
            var future = DoStop();
            State = MediaSourceState.Stopped;
            return future;
        }

        protected abstract Future<object> DoStart();

        protected abstract Future<object> DoStop();

        /// <summary>Hands the frame to every connected sink, on the calling thread.</summary>
        protected void RaiseFrame(VideoFrame frame)
        {
            IVideoInput[] outputs;
            lock (m_outputs)
            {
                outputs = m_outputs.ToArray();
            }
            foreach (var output in outputs)
            {
                output.ProcessFrame(frame);
            }
        }

        /// <summary>Pixels between a frame size and a wanted one (width and height apart).</summary>
        protected static int GetSizeDistance(int width, int height, int targetWidth, int targetHeight)
        {
            return Math.Abs(width - targetWidth) + Math.Abs(height - targetHeight);
        }

        /// <summary>Whole frames per second between a frame rate and a wanted one.</summary>
        protected static int GetFrameRateDistance(double frameRate, double targetFrameRate)
        {
            return (int)Math.Round(Math.Abs(frameRate - targetFrameRate));
        }
    }

    public abstract class ViewSink<TView> : IVideoInput
    {
        private readonly List<IVideoOutput> m_inputs = new List<IVideoOutput>();

        protected ViewSink(VideoFormat inputFormat)
        {
            InputFormat = inputFormat;
        }

        protected ViewSink(IVideoOutput input)
            : this(new IVideoOutput[] { input })
        {
        }

        protected ViewSink(IVideoOutput[] inputs)
        {
            if (inputs == null || inputs.Length == 0)
            {
                throw new ArgumentException("At least one input is needed.", "inputs");
            }
            InputFormat = inputs[0].OutputFormat;
            foreach (var input in inputs)
            {
                m_inputs.Add(input);
                input.AddOutput(this);
            }
        }

        public VideoFormat InputFormat { get; private set; }

        public bool IsDestroyed { get; private set; }

        public abstract TView View { get; }

        public abstract LayoutScale ViewScale { get; set; }

        public abstract bool ViewMirror { get; set; }

        public abstract string Label { get; }

        protected abstract void RenderBuffer(VideoBuffer buffer);

        /// <summary>
        /// Renders the frame's buffer, with its bytes reordered first where the frame's format is
        /// the other of BGR/RGB. Frames are dropped once the sink is destroyed.
        /// </summary>
        public void ProcessFrame(VideoFrame frame)
        {
            if (IsDestroyed)
            {
                return;
            }
            var buffer = frame.Buffer;
            if (buffer.Format.Name != InputFormat.Name)
            {
                buffer = ImageUtility.Convert(buffer, InputFormat);
            }
            RenderBuffer(buffer);
        }

        public void Destroy()
        {
            if (!IsDestroyed)
            {
                DoDestroy();
            }
        }

        protected virtual void DoDestroy()
        {
            foreach (var input in m_inputs)
            {
                input.RemoveOutput(this);
            }
            m_inputs.Clear();
            IsDestroyed = true;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
