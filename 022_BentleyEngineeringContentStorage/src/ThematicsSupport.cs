/*
 * Reads theme color settings from XML elements: a fixed RGB triple, and three maps from a numeric
 * key (elevation, intensity or category) to a color definition string, each with an
 * interpolate-colors switch. Internal constructors build the maps from child elements. Each map
 * has its own binary-serialization format that packs all entries into one newline-separated text
 * field and rebuilds the dictionary from it on deserialization. A flags enumeration lists the
 * kinds of thematic style column, which can be combined.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Runtime.Serialization;


namespace Bentley.EngineeringContent.Storage.Oracle.Support
    {

    /// <summary>
    /// The three channels are set only by the internal XML constructor and exposed read-only.
    /// </summary>
    [Serializable ()]
    public sealed class ThemeRGBColor
        {

        private int m_redDimension;

        public int RedDimension
            {
            get { return m_redDimension; }
            }

        private int m_greenDimension;

        public int GreenDimension
            {
            get { return m_greenDimension; }
            }

        private int m_blueDimension;

        public int BlueDimension
            {
            get { return m_blueDimension; }
            }

        /// <summary>
        /// A missing or non-integer attribute leaves that channel at 0, because TryParse writes 0
        /// on failure. No range check is made, so values outside 0 to 255 pass through.
        /// </summary>
        internal ThemeRGBColor (XmlElement element)
            {
            int.TryParse (element.GetAttribute ("dimensionR"), out m_redDimension);
            int.TryParse (element.GetAttribute ("dimensionG"), out m_greenDimension);
            int.TryParse (element.GetAttribute ("dimensionB"), out m_blueDimension);
            }
        }

    /// <summary>
    /// The serialization below replaces the base dictionary's own format, so only the entries and
    /// the interpolation flag are stored.
    /// </summary>
    [Serializable ()]
    public sealed class ThemeElevationColor : Dictionary<double, string>, ISerializable
        {

        #region Construction

        private bool m_interpolateColors;

        public bool InterpolateColors
            {
            get { return m_interpolateColors; }
            set { m_interpolateColors = value; }
            }

        internal ThemeElevationColor (XmlElement element)
            {
            // GetElementsByTagName searches all descendants in document order, not just direct
            // children, and only in the parent's namespace. A repeated elevation value makes Add
            // throw ArgumentException.
            foreach (XmlElement child in element.GetElementsByTagName ("colorAtElevation", element.NamespaceURI))
                {
                // double.Parse uses the invariant culture and throws if the attribute is absent or
                // not numeric.
                double elevation       = double.Parse (child.GetAttribute ("elevation"), CultureInfo.InvariantCulture);
                string colorDefinition = child.GetAttribute ("color");
                Add (elevation, colorDefinition);
                }
            m_interpolateColors = false;
            // TryParse sets the flag to false when the attribute is missing or is not a
            // case-insensitive true or false, so the default is no interpolation.
            bool.TryParse (element.GetAttribute ("interpolateColors"), out m_interpolateColors);
            }

        /// <summary>
        /// The formatter calls this on deserialization, and it expects the contents text written by
        /// GetObjectData: one key:color pair per line.
        /// </summary>
        internal ThemeElevationColor (SerializationInfo info, StreamingContext context)
            {
            string contents    = info.GetString ("contents");
            char[] split1      = new char[] { '\n' };
            char[] split2      = new char[] { ':' };
            string[] segments1 = contents.Split (split1);
            foreach (string record in segments1)
                {
                // AppendLine ends lines with Environment.NewLine, so on Windows a record keeps a
                // trailing carriage return after the split on line feed. The empty segment after
                // the final newline is skipped.
                string line = record.TrimEnd ('\r');
                if (line.Length == 0)
                    continue;
                // Only the text between the first and second colon becomes the color, and a line
                // with no colon makes segments2[1] throw IndexOutOfRangeException.
                string[] segments2 = line.Split (split2);
                // The key is parsed with the current culture, the same culture that formatted
                // entry.Key in GetObjectData.
                double elevation   = double.Parse (segments2[0]);
                string color       = segments2[1];
                Add (elevation, color);
                }
            m_interpolateColors = info.GetBoolean ("interpolateColors");
            }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// For example, an entry 12.5 mapped to FF0000 with interpolation on stores
        /// interpolateColors as true and contents as "12.5:FF0000" plus a newline, and the
        /// constructor above reverses this.
        /// </summary>
        void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
            {
            info.AddValue ("interpolateColors", m_interpolateColors);
            StringBuilder contents = new StringBuilder ();
            foreach (KeyValuePair<double, string> entry in this)
                {
                contents.AppendLine (entry.Key + ":" + entry.Value);
                }
            info.AddValue ("contents", contents.ToString ());
            }

        #endregion

        }

    /// <summary>
    /// Same layout and serialization format as ThemeElevationColor, keyed by intensity and filled
    /// from colorAtIntensity elements.
    /// </summary>
    [Serializable ()]
    public sealed class ThemeIntensityColor : Dictionary<double, string>, ISerializable
        {

        #region Construction

        private bool m_interpolateColors;

        public bool InterpolateColors
            {
            get { return m_interpolateColors; }
            set { m_interpolateColors = value; }
            }

        /// <summary>
        /// A missing or non-numeric intensity attribute throws FormatException from double.Parse,
        /// and a duplicate intensity throws on Add.
        /// </summary>
        internal ThemeIntensityColor (XmlElement element)
            {
            foreach (XmlElement child in element.GetElementsByTagName ("colorAtIntensity", element.NamespaceURI))
                {
                double intensity       = double.Parse (child.GetAttribute ("intensity"), CultureInfo.InvariantCulture);
                string colorDefinition = child.GetAttribute ("color");
                Add (intensity, colorDefinition);
                }
            m_interpolateColors = false;
            bool.TryParse (element.GetAttribute ("interpolateColors"), out m_interpolateColors);
            }

        /// <summary>
        /// Parses records the same way as ThemeElevationColor, including skipping blank lines.
        /// </summary>
        internal ThemeIntensityColor (SerializationInfo info, StreamingContext context)
            {
            string contents    = info.GetString ("contents");
            char[] split1      = new char[] { '\n' };
            char[] split2      = new char[] { ':' };
            string[] segments1 = contents.Split (split1);
            foreach (string record in segments1)
                {
                string line = record.TrimEnd ('\r');
                if (line.Length == 0)
                    continue;
                string[] segments2 = line.Split (split2);
                double intensity   = double.Parse (segments2[0]);
                string color       = segments2[1];
                Add (intensity, color);
                }
            m_interpolateColors = info.GetBoolean ("interpolateColors");
            }

        #endregion

        #region ISerializable implementation

        void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
            {
            info.AddValue ("interpolateColors", m_interpolateColors);
            StringBuilder contents = new StringBuilder ();
            foreach (KeyValuePair<double, string> entry in this)
                {
                contents.AppendLine (entry.Key + ":" + entry.Value);
                }
            info.AddValue ("contents", contents.ToString ());
            }

        #endregion

        }

    /// <summary>
    /// Same pattern again, keyed by a category read from colorAtCategory elements, so every
    /// category must be numeric.
    /// </summary>
    [Serializable ()]
    public sealed class ThemeCategoryColor : Dictionary<double, string>, ISerializable
        {

        #region Construction

        private bool m_interpolateColors;

        public bool InterpolateColors
            {
            get { return m_interpolateColors; }
            set { m_interpolateColors = value; }
            }

        internal ThemeCategoryColor (XmlElement element)
            {
            foreach (XmlElement child in element.GetElementsByTagName ("colorAtCategory", element.NamespaceURI))
                {
                double category        = double.Parse (child.GetAttribute ("category"), CultureInfo.InvariantCulture);
                string colorDefinition = child.GetAttribute ("color");
                Add (category, colorDefinition);
                }
            m_interpolateColors = false;
            bool.TryParse (element.GetAttribute ("interpolateColors"), out m_interpolateColors);
            }

        /// <summary>
        /// The interpolation flag is read separately from the entries, and GetBoolean throws if it
        /// is absent.
        /// </summary>
        internal ThemeCategoryColor (SerializationInfo info, StreamingContext context)
            {
            string contents    = info.GetString ("contents");
            char[] split1      = new char[] { '\n' };
            char[] split2      = new char[] { ':' };
            string[] segments1 = contents.Split (split1);
            foreach (string record in segments1)
                {
                string line = record.TrimEnd ('\r');
                if (line.Length == 0)
                    continue;
                string[] segments2 = line.Split (split2);
                double category     = double.Parse (segments2[0]);
                string color       = segments2[1];
                Add (category, color);
                }
            m_interpolateColors = info.GetBoolean ("interpolateColors");
            }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Entries are written in the dictionary's enumeration order, which is not needed on reload
        /// because lookups go by key.
        /// </summary>
        void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
            {
            info.AddValue ("interpolateColors", m_interpolateColors);
            StringBuilder contents = new StringBuilder ();
            foreach (KeyValuePair<double, string> entry in this)
                {
                contents.AppendLine (entry.Key + ":" + entry.Value);
                }
            info.AddValue ("contents", contents.ToString ());
            }

        #endregion

        }

    /// <summary>
    /// Each named member is a separate bit, so members combine with |. For example, STYLE_COLOR |
    /// STYLE_TEXTURE_URL is 0x9, and a bitwise and tests a single bit.
    /// </summary>
    [Flags]
    public enum ThematicColumnType
        {
        /// <summary>
        /// Zero means no column kind is set. HasFlag(NOT_SET) is true for every value, so test it
        /// with equality instead.
        /// </summary>
        NOT_SET                  = 0,
        STYLE_COLOR              = 0x1,
        STYLE_TEXTURE_REFERENCE  = 0x2,
        STYLE_TEXTURE_COORDS     = 0x4,
        STYLE_TEXTURE_URL        = 0x8,
        STYLE_TEXTURE_BINARY     = 0x10
        }

    }
