/*
 * Serializable handler signature for IMultiplePick's SelectionEnded event and its arguments.
 */
using System;

namespace Syrofen.Mapping.Support
{
	[Serializable]
	public delegate void MultiPickSelectionEndedEventHandler(object sender, MultiPickSelectionEndedEventArgs e);
}
