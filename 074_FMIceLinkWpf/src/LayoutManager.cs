using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FM.IceLink.Wpf
{
    /// <summary>
    /// A layout manager capable of layout out collages.
    /// </summary>
    public class LayoutManager : FM.IceLink.LayoutManager<System.Windows.FrameworkElement>
    {
        /// <summary>
        /// The container.
        /// </summary>
        public Canvas Container 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutManager"/> class.
        /// </summary>
        /// <param name="container">A container.</param>
        public LayoutManager(Canvas container) : this(container, null)
        {  
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutManager"/> class.
        /// </summary>
        /// <param name="container">A container.</param>
        /// <param name="preset">A preset.</param>
        public LayoutManager(Canvas container, LayoutPreset preset) : base(preset)
        {
            if (container == null)
            {
                throw new Exception("Container cannot be null.");
            }
            Container = container;

            // Queued to the container's dispatcher, so the handler is attached on the UI thread
            // even when the manager is built on another thread.
            Container.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                // Dynamically rearrange on any size change.
                Container.SizeChanged += (s, e) =>
                {
                    Layout();
                };
            }));
        }

        protected override void AddView(System.Windows.FrameworkElement view)
        {
            // Each view is wrapped in its own Grid. Layout sizes and positions that Grid, and
            // RemoveView finds a view by it.
            Grid grid = new Grid();
            grid.Children.Add(view);
            Container.Children.Add(grid);
        }

        protected override void RemoveView(System.Windows.FrameworkElement view)
        {
            // Only the first Grid holding the view is removed. The loop breaks right after the
            // removal, so the collection is not changed during enumeration.
            foreach (var child in Container.Children)
            {
                Grid grid = child as Grid;
                if (grid != null && grid.Children.Contains(view))
                {
                    grid.Children.Remove(view);
                    Container.Children.Remove(grid);
                    break;
                }
            }
        }

        protected override void DispatchToMainThread(Action2<object, object> action, object arg1, object arg2)
        {
            Utility.DispatchToMainThread(Container.Dispatcher, () => 
            {
                action(arg1, arg2);
            });
        }

        /// <summary>
        /// Performs layout based on the underlying preset.
        /// </summary>
        public override void Layout() 
        {
            // Get the local view.
            var localView = GetLocalView();

            // Get the current combined views, any ordering should be accounted for 
            // as the method call leverages the preset.
            var remoteIds = GetRemoteViewIds();
            var remoteViews = GetRemoteViews(remoteIds);

            // Calculate the layout.
            var layout = GetLayout(
                (int)Container.ActualWidth,
                (int)Container.ActualHeight,
                remoteViews.Count,
                remoteIds
            );

            // Apply local layout.
            if (localView != null)
            {
                // Get the parent Grid container that encapsulates the local view.
                localView = (Grid)localView.Parent;

                var localLayout = layout.LocalFrame;
                localView.Width = localLayout.Width;
                localView.Height = localLayout.Height;
                Canvas.SetTop(localView, localLayout.Y);
                Canvas.SetLeft(localView, localLayout.X);
                if (Mode == LayoutMode.FloatLocal)
                {
                    // With a floating local view, the remotes take z-indexes 0 to count-1 and the
                    // local view goes above them all. For example, with 3 remotes the local view
                    // gets 3.
                    Panel.SetZIndex(localView, remoteViews.Count);
                }
                else if (Mode == LayoutMode.FloatRemote)
                {
                    // With floating remotes, the local view is at the bottom and the remotes take
                    // 1 to count.
                    Panel.SetZIndex(localView, 0);
                }
            }

            // Apply remote layouts.
            var remoteLayouts = layout.RemoteFrames;
            for (int i = 0; i < remoteLayouts.Length; i++)
            {
                var remoteLayout = remoteLayouts[i];
                // Assumes the preset returns one frame per remote view, in the same order as
                // remoteViews.
                var remoteView = remoteViews[i];

                // Get the parent Grid container that encapsulates the remote view.
                remoteView = (Grid)remoteView.Parent;

                remoteView.Width = remoteLayout.Width;
                remoteView.Height = remoteLayout.Height;
                Canvas.SetTop(remoteView, remoteLayout.Y);
                Canvas.SetLeft(remoteView, remoteLayout.X);
                if (Mode == LayoutMode.FloatLocal)
                {
                    Panel.SetZIndex(remoteView, i);
                }
                else if (Mode == LayoutMode.FloatRemote)
                {
                    Panel.SetZIndex(remoteView, i + 1);
                }
            }
        }
    }
}
