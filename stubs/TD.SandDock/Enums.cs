// Stand-in for TD.SandDock (outside docking library): the enumerations, event arguments,
// delegates and language strings that the parts use.
using System;
using System.ComponentModel;
using System.Drawing;

namespace TD.SandDock
{
	/// <summary>Where a dock control currently is: closed, docked at an edge or a tabbed document.</summary>
	public enum DockSituation
	{
		None,
		Docked,
		Document,
		Floating
	}

	/// <summary>What Close does with the control: hide it for a later Open, or dispose of it.</summary>
	public enum DockControlCloseAction
	{
		HideOnly,
		Dispose
	}

	public class DockControlEventArgs : EventArgs
	{
		public DockControlEventArgs(DockControl dockControl)
		{
			DockControl = dockControl;
		}

		public DockControl DockControl { get; private set; }
	}

	public class DockControlClosingEventArgs : CancelEventArgs
	{
		public DockControlClosingEventArgs(DockControl dockControl, bool cancel) : base(cancel)
		{
			DockControl = dockControl;
		}

		public DockControl DockControl { get; private set; }
	}

	public class ShowControlContextMenuEventArgs : EventArgs
	{
		public ShowControlContextMenuEventArgs(DockControl dockControl, Point position)
		{
			DockControl = dockControl;
			Position = position;
		}

		public DockControl DockControl { get; private set; }

		/// <summary>The clicked point in the client coordinates of DockControl.</summary>
		public Point Position { get; private set; }
	}

	public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);
	public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);
	public delegate void ShowControlContextMenuEventHandler(object sender, ShowControlContextMenuEventArgs e);

	/// <summary>Texts shown by the docking user interface.</summary>
	public static class SandDockLanguage
	{
		public static string AutoHideText = "Auto Hide";
		public static string CloseText = "Close";
		public static string ScrollLeftText = "Scroll Left";
		public static string ScrollRightText = "Scroll Right";
	}
}
