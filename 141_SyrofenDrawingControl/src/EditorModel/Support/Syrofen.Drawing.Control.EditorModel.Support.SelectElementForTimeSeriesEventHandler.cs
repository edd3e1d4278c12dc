/*
 * Callback type that takes one SelectElementForTimeSeriesEventArgs and returns nothing.
 */
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
	public delegate void SelectElementForTimeSeriesEventHandler( SelectElementForTimeSeriesEventArgs args );
}
