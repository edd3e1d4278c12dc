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

        /// <summary>
        /// As above, telling the listeners whether the form shows a temporary element (202's profile
        /// actions: a profile made for one look, not kept in the profile list).
        /// </summary>
        public void NotifyShowFormRequested(ShowFormRequestType ashowFormRequestType, object acontext, bool aisTemporary)
        {
            if (ShowFormRequested != null)
            {
                ShowFormRequested(this, new ShowFormRequestedEventArgs(ashowFormRequestType, acontext, aisTemporary));
            }
        }
    }
}
