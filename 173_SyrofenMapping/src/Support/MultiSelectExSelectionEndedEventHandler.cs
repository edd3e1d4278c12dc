/*
 * Serializable handler signature for the SelectionEnded event that IMultipleSelectEx declares.
 */
using System;

namespace Syrofen.Mapping.Support
{
	[Serializable]
	public delegate void MultiSelectExSelectionEndedEventHandler(object sender, MultiSelectExSelectionEndedEventArgs e);
}
