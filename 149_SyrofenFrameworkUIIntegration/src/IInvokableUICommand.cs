/*
 * Contract for giving a command the WPF FrameworkElement it uses as its dispatcher element.
 */
using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    public interface IInvokableUICommand
    {
        void SetDispatcherElement(FrameworkElement dispatcherElement);
    }
}   // Syrofen.Framework.UI.Integration
