using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrofen.RSS
{
    /// <summary>
    /// The feeds the reader reads, kept as an OPML file (Utilities.SUBSCRIBED_FEEDS_FILE_NAME) in
    /// the settings folders that Utilities.SetPaths names.
    /// </summary>
    [XmlRoot("opml")]
    public class SubscribedRSSFeeds
    {
        [XmlAttribute("version")]
        public string Version = "1.0";

        [XmlArray("body")]
        [XmlArrayItem("outline")]
        public List<Outline> Outlines = new List<Outline>();
    }

    /// <summary>
    /// One subscribed feed. Category and Region, when set, are the codes of the items to keep
    /// (e.g. "GE,NE" and "R1"); empty keeps every item.
    /// </summary>
    public class Outline
    {
        [XmlAttribute("text")]
        public string Text;

        [XmlAttribute("type")]
        public string Type;

        [XmlAttribute("language")]
        public string Language;

        [XmlAttribute("xmlUrl")]
        public string XmlUrl;

        [XmlAttribute("buddiName")]
        public string BuddiName;

        [XmlAttribute("category")]
        public string Category;

        [XmlAttribute("region")]
        public string Region;
    }
}
