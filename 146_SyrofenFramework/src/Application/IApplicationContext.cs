/*
 * Reports the mode the application was started in and a flag for an observing CAD host.
 */
namespace Syrofen.Framework.Application
{
    public interface IApplicationContext
    {
        ApplicationMode ApplicationMode { get; }

        bool IsAutoCADObserving { get; }
    }
}
