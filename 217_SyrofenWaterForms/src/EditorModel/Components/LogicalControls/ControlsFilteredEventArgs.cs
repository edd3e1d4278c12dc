using System;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// Raised when a logical-control list has been filtered: which tab, how many of how many
	/// rows the filter kept, and whether the status bar shows the counts.
	/// </summary>
	public class ControlsFilteredEventArgs : EventArgs
	{
		public ControlsFilteredEventArgs(ControlToolbarType controlTab, int filterCount, int totalCount, bool showStatus)
		{
			ControlTab = controlTab;
			FilterCount = filterCount;
			TotalCount = totalCount;
			ShowStatus = showStatus;
		}

		public ControlToolbarType ControlTab { get; private set; }

		public int FilterCount { get; private set; }

		public int TotalCount { get; private set; }

		public bool ShowStatus { get; private set; }
	}

	/// <summary>
	/// Raised by the filter toolbar once a filter has run; RequiresRefresh asks the list to reload.
	/// </summary>
	public class FilterExecutedEventArgs : EventArgs
	{
		public FilterExecutedEventArgs(bool requiresRefresh)
		{
			RequiresRefresh = requiresRefresh;
		}

		public bool RequiresRefresh { get; private set; }
	}
}
