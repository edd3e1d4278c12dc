/*
 * Carries the labels of the tab being left and the tab being entered for tab-change events; NONE
 * is a public label string callers can pass for either side.
 */
using System;

namespace Syrofen.Framework.UI.Integration
{
	/// <summary>
	/// TabChanging/TabChanged event class.
	/// </summary>
	public class TabChangeEventArgs : EventArgs
	{
		public const string NONE = "None";

		public TabChangeEventArgs(string previousTabLabel, string newTabLabel)
		{
			PreviousTabLabel = previousTabLabel;
			NewTabLabel = newTabLabel;
		}

		public string PreviousTabLabel { get; private set; }
		public string NewTabLabel { get; private set; }
	}
}
