/*
 * Declares the handler signature taking a sender and MapSelectionChangedEventArgs, following the
 * standard event pattern.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public delegate void MapSelectionChangedEventHandler(object sender, MapSelectionChangedEventArgs e);
}
