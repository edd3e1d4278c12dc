// Stand-in for the IceLink SDK's layout engine (FM.IceLink core): a preset computes frames
// for the local view and the remote views in a container; LayoutManager<T> keeps the views and
// leaves adding, removing and placing the platform's controls to its subclasses.
using System;
using System.Collections.Generic;

namespace FM.IceLink
{
    public enum LayoutScale
    {
        /// <summary>Whole image shown, letterboxed.</summary>
        Contain,
        /// <summary>View covered, image cropped.</summary>
        Cover,
        /// <summary>Image scaled unevenly to the view.</summary>
        Stretch
    }

    public enum LayoutMode
    {
        /// <summary>Remote views share the container; the local view floats above them.</summary>
        FloatLocal,
        /// <summary>The local view fills the container; the remote views float above it.</summary>
        FloatRemote
    }

    public class LayoutFrame
    {
        public LayoutFrame(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>The frame, centred in the view, that an image of the given size takes under the scale.</summary>
        public static LayoutFrame GetScaledFrame(LayoutScale scale, int viewWidth, int viewHeight, int imageWidth, int imageHeight)
        {
            if (scale == LayoutScale.Stretch || imageWidth <= 0 || imageHeight <= 0)
            {
                return new LayoutFrame(0, 0, viewWidth, viewHeight);
            }
            double sx = (double)viewWidth / imageWidth;
            double sy = (double)viewHeight / imageHeight;
            double s = scale == LayoutScale.Contain ? Math.Min(sx, sy) : Math.Max(sx, sy);
            int width = (int)Math.Round(imageWidth * s);
            int height = (int)Math.Round(imageHeight * s);
            return new LayoutFrame((viewWidth - width) / 2, (viewHeight - height) / 2, width, height);
        }
    }

    public class Layout
    {
        public Layout(LayoutFrame localFrame, LayoutFrame[] remoteFrames)
        {
            LocalFrame = localFrame;
            RemoteFrames = remoteFrames;
        }

        public LayoutFrame LocalFrame { get; private set; }

        public LayoutFrame[] RemoteFrames { get; private set; }
    }

    public class LayoutPreset
    {
        public LayoutPreset(LayoutMode mode)
        {
            Mode = mode;
            FloatWidthPercent = 20;
            FloatMargin = 10;
        }

        public LayoutMode Mode { get; private set; }

        /// <summary>Width and height of a floating view, in percent of the container's.</summary>
        public int FloatWidthPercent { get; set; }

        public int FloatMargin { get; set; }

        /// <summary>
        /// FloatLocal: the remote views share the container in a grid of near-square shape, the
        /// local view floats in the bottom-right corner (or fills the container when no remote view
        /// is there). FloatRemote: the local view fills the container, the remote views float in
        /// a row along its bottom from the right.
        /// </summary>
        public Layout GetLayout(int width, int height, int remoteCount)
        {
            var floatWidth = width * FloatWidthPercent / 100;
            var floatHeight = height * FloatWidthPercent / 100;
            var remoteFrames = new LayoutFrame[remoteCount];
            LayoutFrame localFrame;
            if (Mode == LayoutMode.FloatLocal)
            {
                if (remoteCount == 0)
                {
                    localFrame = new LayoutFrame(0, 0, width, height);
                }
                else
                {
                    localFrame = new LayoutFrame(width - floatWidth - FloatMargin, height - floatHeight - FloatMargin, floatWidth, floatHeight);
                }
                var columns = (int)Math.Ceiling(Math.Sqrt(remoteCount));
                var rows = columns == 0 ? 0 : (remoteCount + columns - 1) / columns;
                for (int i = 0; i < remoteCount; i++)
                {
                    int column = i % columns, row = i / columns;
                    int x = width * column / columns, y = height * row / rows;
                    remoteFrames[i] = new LayoutFrame(x, y, width * (column + 1) / columns - x, height * (row + 1) / rows - y);
                }
            }
            else
            {
                localFrame = new LayoutFrame(0, 0, width, height);
                for (int i = 0; i < remoteCount; i++)
                {
                    var x = width - (i + 1) * (floatWidth + FloatMargin);
                    remoteFrames[i] = new LayoutFrame(x, height - floatHeight - FloatMargin, floatWidth, floatHeight);
                }
            }
            return new Layout(localFrame, remoteFrames);
        }
    }

    public abstract class LayoutManager<T> where T : class
    {
        private readonly object m_lock = new object();
        private readonly List<string> m_remoteIds = new List<string>();
        private readonly Dictionary<string, T> m_remoteViews = new Dictionary<string, T>();
        private T m_localView;

        protected LayoutManager(LayoutPreset preset)
        {
            Preset = preset ?? new LayoutPreset(LayoutMode.FloatLocal);
        }

        public LayoutPreset Preset { get; private set; }

        public LayoutMode Mode
        {
            get { return Preset.Mode; }
        }

        protected abstract void AddView(T view);

        protected abstract void RemoveView(T view);

        protected abstract void DispatchToMainThread(Action2<object, object> action, object arg1, object arg2);

        public abstract void Layout();

        public void SetLocalView(T view)
        {
            T old;
            lock (m_lock)
            {
                old = m_localView;
                m_localView = view;
            }
            DispatchToMainThread((o, n) =>
            {
                if (o != null)
                {
                    RemoveView((T)o);
                }
                AddView((T)n);
                Layout();
            }, old, view);
        }

        public void AddRemoteView(string id, T view)
        {
            lock (m_lock)
            {
                if (m_remoteViews.ContainsKey(id))
                {
                    throw new ArgumentException("A remote view with id " + id + " is already added.", "id");
                }
                m_remoteIds.Add(id);
                m_remoteViews[id] = view;
            }
            DispatchToMainThread((v, unused) =>
            {
                AddView((T)v);
                Layout();
            }, view, null);
        }

        public bool RemoveRemoteView(string id)
        {
            T view;
            lock (m_lock)
            {
                if (!m_remoteViews.TryGetValue(id, out view))
                {
                    return false;
                }
                m_remoteViews.Remove(id);
                m_remoteIds.Remove(id);
            }
            DispatchToMainThread((v, unused) =>
            {
                RemoveView((T)v);
                Layout();
            }, view, null);
            return true;
        }

        public void RemoveRemoteViews()
        {
            foreach (var id in GetRemoteViewIds())
            {
                RemoveRemoteView(id);
            }
        }

        public T GetLocalView()
        {
            lock (m_lock)
            {
                return m_localView;
            }
        }

        /// <summary>Ids of the remote views, in the order they were added.</summary>
        public string[] GetRemoteViewIds()
        {
            lock (m_lock)
            {
                return m_remoteIds.ToArray();
            }
        }

        /// <summary>The remote views of the given ids that are still there, in the ids' order.</summary>
        public List<T> GetRemoteViews(string[] ids)
        {
            var views = new List<T>();
            lock (m_lock)
            {
                foreach (var id in ids)
                {
                    T view;
                    if (m_remoteViews.TryGetValue(id, out view))
                    {
                        views.Add(view);
                    }
                }
            }
            return views;
        }

        protected Layout GetLayout(int width, int height, int remoteCount, string[] remoteIds)
        {
            return Preset.GetLayout(width, height, remoteCount);
        }
    }
}
