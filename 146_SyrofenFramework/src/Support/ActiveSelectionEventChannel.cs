namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Tells its listeners that the active selection changed; the object whose selection it is
    /// comes to them as the sender.
    /// </summary>
    public class ActiveSelectionEventChannel : IEventChannel
    {
        public event ActiveSelectionChangedEventHandler ActiveSelectionChanged;

        public void NotifyActiveSelectionChanged(object asender, bool aboolEnsureVisible)
        {
            if (ActiveSelectionChanged != null)
            {
                ActiveSelectionChanged(asender, new ActiveSelectionChangedEventArgs(asender, aboolEnsureVisible));
            }
        }
    }
}
