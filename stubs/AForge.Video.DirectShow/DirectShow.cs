// Stand-in for AForge.Video.DirectShow (plain device stand-in): DirectShow does not exist on this
// machine, so the device lists are empty and a capture device has no capabilities and no frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString, string name)
        {
            MonikerString = monikerString;
            Name = name;
        }

        public string Name { get; private set; }

        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection : IEnumerable
    {
        private readonly List<FilterInfo> m_filters = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
            // No DirectShow filters of any category are present.
        }

        public int Count
        {
            get { return m_filters.Count; }
        }

        public FilterInfo this[int index]
        {
            get { return m_filters[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_filters.GetEnumerator();
        }
    }

    public class VideoCapabilities
    {
        public VideoCapabilities(Size frameSize, int averageFrameRate)
        {
            FrameSize = frameSize;
            AverageFrameRate = averageFrameRate;
        }

        public Size FrameSize { get; private set; }

        public int AverageFrameRate { get; private set; }
    }

    public class VideoCaptureDevice : StreamWorker
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public string Source { get; private set; }

        public VideoCapabilities[] VideoCapabilities
        {
            get { return new VideoCapabilities[0]; }
        }

        public VideoCapabilities VideoResolution { get; set; }

        protected override void WorkerThread(System.Threading.ManualResetEvent stopEvent)
        {
            // No DirectShow graph can be built: the device delivers no frames and stops at once.
        }
    }
}
