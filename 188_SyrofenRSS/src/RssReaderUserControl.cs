using System;

namespace Syrofen.RSS
{
    /// <summary>
    /// The news reader as the stand-alone program docks it. Its feeds are those of the subscription
    /// file in the user settings folder (SubscribedRSSFeeds.xml): the settings button reads that
    /// file again and refreshes the feeds.
    /// </summary>
    public class RssReaderUserControl : RssReader
    {
        protected override void SettingsButton_Click(object sender, EventArgs e)
        {
            Reset();
            ReadRssFeedsAsync();
        }
    }
}
