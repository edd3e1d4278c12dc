/*
 * Declares the handler type that receives a sender and CaptureStoppedEventArgs.
 */
namespace Syrofen.Framework.Application
{
    public delegate void CaptureStoppedEventHandler(object sender, CaptureStoppedEventArgs e);
}
