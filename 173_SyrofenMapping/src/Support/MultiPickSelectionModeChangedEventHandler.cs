/*
 * Serializable handler signature for IMultiplePick's SelectionModeChanged event and its arguments.
 */
using System;

namespace Syrofen.Mapping.Support
{
	[Serializable]
	public delegate void MultiPickSelectionModeChangedEventHandler(object sender, MultiPickSelectionModeChangedEventArgs e);
}
