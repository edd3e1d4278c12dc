using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FM.IceLink.WinForms
{
    /// <summary>
    /// Represents a Windows Forms layout manager.
    /// </summary>
    public class LayoutManager : FM.IceLink.LayoutManager<Control>
    {
        /// <summary>
        /// The container in which to lay out views.
        /// </summary>
        public Control Container
        {
            get;
            private set;
        }

        /// <summary>
        /// Create a new layout manager.
        /// </summary>
        /// <param name="container">The container in which to lay out views.</param>
        public LayoutManager(Control container)
            : this(container, null)
        {
        }

        /// <summary>
        /// Create a new layout manager.
        /// </summary>
        /// <param name="container">The container in which to lay out views.</param>
        /// <param name="preset">The layout preset to use.</param>
        public LayoutManager(Control container, LayoutPreset preset)
            : base(preset)
        {
            // The container is required because it is both the parent of every view and the
            // control used to marshal work onto the UI thread.
            if (container == null)
            {
                throw new Exception("Container cannot be null.");
            }
            Container = container;
            // Every resize of the container re-runs Layout, so views track the container size
            // without callers having to lay out again.
            Container.Resize += (s, e) => { Layout(); };
        }

        /// <summary>
        /// Add a view to the container.
        /// </summary>
        /// <param name="view">The view to add.</param>
        protected override void AddView(Control view)
        {
            Container.Controls.Add(view);
        }

        /// <summary>
        /// Remove a view from the container.
        /// </summary>
        /// <param name="view">The view to remove.</param>
        protected override void RemoveView(Control view)
        {
            Container.Controls.Remove(view);
        }

        /// <summary>
        /// Invoke an action on the main thread.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="arg1">Argument 1.</param>
        /// <param name="arg2">Argument 2.</param>
        protected override void DispatchToMainThread(Action2<object, object> action, object arg1, object arg2)
        {
            // The action is dispatched asynchronously, so it may run after this method returns,
            // and it is dropped if the container is disposed or has no handle yet.
            Utility.DispatchToMainThread(Container, () =>
            {
                action(arg1, arg2);
            });
        }

        /// <summary>
        /// Perform a layout.
        /// </summary>
        public override void Layout()
        {
            var localView = GetLocalView();
            var remoteViewIds = GetRemoteViewIds();
            var remoteViews = GetRemoteViews(remoteViewIds);
            // Frames are computed from the container's current pixel size and the number of remote
            // views, so the frame count is expected to match remoteViews.
            var layout = GetLayout(Container.Width, Container.Height, remoteViews.Count, remoteViewIds);

            //local
            if (localView != null)
            {
                var localFrame = layout.LocalFrame;
                localView.Location = new System.Drawing.Point(localFrame.X, localFrame.Y);
                localView.Width = localFrame.Width;
                localView.Height = localFrame.Height;
                // In float-local mode the local view is raised above the others so it stays
                // visible where it overlaps the remote views.
                if (Mode == LayoutMode.FloatLocal)
                {
                    localView.BringToFront();
                }
            }

            //remote
            var remoteFrames = layout.RemoteFrames;
            // Remote views are matched to frames by index, so remoteViews must hold at least as
            // many entries as remoteFrames.
            for (int x = 0; x < remoteFrames.Length; x++)
            {
                var remoteFrame = remoteFrames[x];
                var remoteView = remoteViews[x];
                remoteView.Location = new System.Drawing.Point(remoteFrame.X, remoteFrame.Y);
                remoteView.Width = remoteFrame.Width;
                remoteView.Height = remoteFrame.Height;
                // In float-remote mode each remote view is raised in turn, so the last one in
                // the list ends up on top.
                if (Mode == LayoutMode.FloatRemote)
                {
                    remoteView.BringToFront();
                }
            }
        }
    }
}
