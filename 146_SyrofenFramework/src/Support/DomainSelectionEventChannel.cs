/*
 * Passes a new domain selection to the SelectionChanged listeners, with the channel itself as
 * sender; with no listener attached, NotifySelectionChanged does nothing.
 */
namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Hands a new domain selection to its listeners.
    /// </summary>
    public class DomainSelectionEventChannel : IDomainSelectionEventChannel
    {
        public event DomainSelectionChangedHandler SelectionChanged;

        public void NotifySelectionChanged(SelectionSetItemCollection aselectionSetItems)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new DomainSelectionChangedEventArgs(aselectionSetItems));
            }
        }
    }
}
