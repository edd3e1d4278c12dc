using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Bentley.Map.Mobile.ICS.Plugin
{
    /// <summary>
    /// Plug-in settings stored in the job's XML configuration; the same shape is read back by
    /// XmlSerializer here and in DocumentProcessorPlugin.GetDataFromXml, so public property names
    /// define the stored element names.
    /// </summary>
    public class BmmpPluginData
    {
        private string m_displayModelMode = "";

        /// <summary>
        ///     Constructor that creates this from an XmlElement object
        /// </summary>
        /// <param name="xmlData">XmlElement object with the required data</param>
        public BmmpPluginData(XmlElement xmlData)
        {
            // XmlSerializer needs the public parameterless constructor below to build the
            // temporary instance.
            XmlSerializer ser = new XmlSerializer(typeof(BmmpPluginData));
            StringReader r = new StringReader(xmlData.OuterXml);
            BmmpPluginData data = ser.Deserialize(r) as BmmpPluginData;
            // Copies every public property from the deserialized instance onto this one, so a new
            // public property is carried over without touching this loop; each needs a public
            // getter on the deserialized copy and a public setter here, or SetValue throws.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                object value = data.GetType().GetProperty(p.Name).GetValue(data, null);
                p.SetValue(this, value, null);
            }
        }
        
        /// <summary>
        ///     Constructor that creates this from all the required values. Use this when
        ///     you want to construct this from a user interface.
        /// </summary>
        /// <param name="configFile">Fully qualified path name of xml configuration file.
        ///     See MapEnterprise help for details on the required xml structure.</param>
        /// <param name="debug">If true, turns on debugging (enables BMMP_DEBUG 
        ///     environment variable for MSPub processor)</param>
        public BmmpPluginData(string configFile, bool debug)
        {
            this.ConfigFile = configFile;
            this.Debug = debug;
        }

        public string ConfigFile { get; set; }

 
        /// <summary>
        ///     Constructor that creates this with default values. Use this when
        ///     you want to construct this from a user interface.
        /// </summary>
        public BmmpPluginData()
        {
            this.ConfigFile = "";
            this.Debug = false;

        }

        public bool Debug { get; set; }

        public string DisplayModelMode
        {
            set
            {
                // Values other than FILENAME or MODELNAME are silently ignored and the previous
                // value kept; a null value throws on ToUpper. Accepted values are stored
                // upper-cased, so "fileName" becomes "FILENAME".
                if (value.ToUpper().Equals("FILENAME") || value.ToUpper().Equals("MODELNAME"))
                {
                    m_displayModelMode = value.ToUpper();
                }
            }
            get
            {
                return m_displayModelMode;
            }
        }

        /// <summary>
        ///     Converts this object to an XmlElement object
        /// </summary>
        /// <returns>XmlElement object</returns>
        public XmlElement ToXmlElement()
        {
            // Round-trips through a string so the result is an element owned by a fresh
            // XmlDocument; callers importing it elsewhere may need ImportNode.
            XmlSerializer ser = new XmlSerializer(typeof(BmmpPluginData));
            StringWriter sw = new StringWriter();
            ser.Serialize(sw, this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            return doc.DocumentElement;
        }

     }
}
