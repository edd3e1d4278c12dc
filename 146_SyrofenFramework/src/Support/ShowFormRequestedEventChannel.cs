namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Asks its listeners to show a form of the given type for the given context.
    /// </summary>
    public class ShowFormRequestedEventChannel : IShowFormRequestedEventChannel
    {
        public event ShowFormRequestedHandler ShowFormRequested;

        public void NotifyShowFormRequested(ShowFormRequestType ashowFormRequestType, object acontext)
        {
            if (ShowFormRequested != null)
            {
                ShowFormRequested(this, new ShowFormRequestedEventArgs(ashowFormRequestType, acontext));
            }
        }
    }
}
