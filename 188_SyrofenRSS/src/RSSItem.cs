using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace Syrofen.RSS
{
    /// <summary>
    /// An RSS 2.0 document as Utilities.DeserializeFromUrl reads it: the channel and its items.
    /// Elements that the reader does not show are skipped.
    /// </summary>
    [XmlRoot("rss")]
    public class RSSXML
    {
        [XmlElement("channel")]
        public RSSChannel Channel;
    }

    public class RSSChannel
    {
        [XmlElement("item")]
        public List<RSSItem> Items = new List<RSSItem>();
    }

    /// <summary>
    /// One feed item. Its categories carry the category, region and version codes that
    /// RssFeedTool reads.
    /// </summary>
    public class RSSItem
    {
        private const int SIMPLE_DESCRIPTION_LENGTH = 200;

        public string title;

        public string link;

        /// <summary>
        /// HTML text; the reader makes its site-relative links absolute.
        /// </summary>
        public string description;

        public string author;

        [XmlElement(Namespace = "http://purl.org/dc/elements/1.1/")]
        public string creator;

        /// <summary>
        /// The date as the feed writes it (RFC 822, e.g. "Mon, 06 Jan 2025 10:00:00 GMT").
        /// </summary>
        [XmlElement("pubDate")]
        public string pubDateString;

        [XmlElement("category")]
        public List<string> Categories = new List<string>();

        /// <summary>
        /// The date of pubDateString; an item without a readable date is the oldest.
        /// </summary>
        [XmlIgnore]
        public DateTime pubDate
        {
            get
            {
                DateTime date;
                if (!string.IsNullOrEmpty(pubDateString) &&
                    DateTime.TryParse(pubDateString, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date))
                {
                    return date;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The description as plain text, cut after about SIMPLE_DESCRIPTION_LENGTH characters.
        /// </summary>
        [XmlIgnore]
        public string simpleDescription
        {
            get { return RssFeedReader.GetRestrictedString(description ?? string.Empty, SIMPLE_DESCRIPTION_LENGTH); }
        }
    }
}
