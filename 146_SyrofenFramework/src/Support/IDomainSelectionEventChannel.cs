/*
 * Event channel that raises changes to the domain selection.
 */
namespace Syrofen.Framework.Support
{
    public interface IDomainSelectionEventChannel : IEventChannel
    {
        event DomainSelectionChangedHandler SelectionChanged;
    }
}
