/*
 * Serializable handler signature for ISinglePick's SelectionEnded event and its arguments.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	[Serializable]
	public delegate void SelectionEndedEventHandler(object sender, SelectionEndedEventArgs e);
}
