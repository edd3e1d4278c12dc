/*
 * Event channel that raises element change notices.
 */
namespace Syrofen.Framework.Support
{
    public interface IElementEventChannel : IEventChannel
    {
        event ElementsChangeHandler ElementsChanged;
    }
}
