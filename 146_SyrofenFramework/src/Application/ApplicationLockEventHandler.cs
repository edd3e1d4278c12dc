/*
 * Declares the handler type that receives a sender and ApplicationLockEventArgs.
 */
namespace Syrofen.Framework.Application
{
    public delegate void ApplicationLockEventHandler(object sender, ApplicationLockEventArgs e);
}
