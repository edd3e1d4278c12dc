/*
 * Serializable handler signature for IMultiplePick's InteractionModeChanged event.
 */
using System;

namespace Syrofen.Mapping.Support
{
[Serializable]
	public delegate void InteractionModeChangedEventHandler(object sender, InteractionModeChangedEventArgs e);
}
