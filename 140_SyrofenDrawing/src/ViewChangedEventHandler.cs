/*
 * Declares the handler signature taking a sender and ViewChangedEventArgs.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public delegate void ViewChangedEventHandler(object sender, ViewChangedEventArgs e);
}
