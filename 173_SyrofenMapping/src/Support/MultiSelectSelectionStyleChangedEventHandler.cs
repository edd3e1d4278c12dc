/*
 * Serializable handler signature for IMultipleSelect's SelectionStyleChanged event.
 */
using System;

namespace Syrofen.Mapping.Support
{
[Serializable]
	public delegate void MultiSelectSelectionStyleChangedEventHandler(object sender, MultiSelectSelectionStyleChangedEventArgs e);
}
