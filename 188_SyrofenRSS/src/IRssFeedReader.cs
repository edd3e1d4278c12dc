using System;

namespace Syrofen.RSS
{
    /// <summary>
    /// Reads the subscribed feeds and hands the items gathered so far to its listeners after each
    /// feed.
    /// </summary>
    public interface IRssFeedReader
    {
        event EventHandler<RSSEventArgs> OnRSSFeedProcessEventHandler;

        void InitializeRSS();

        void ProcessRSSFeeds();
    }
}
