/*
 * Reads drainage settings from an XML settings file once, at construction, and exposes them as
 * read-only values. The constructor loads the document and locates a single DrainageOptions
 * element. InitializeData then copies each of that element's attributes into a private field,
 * using a fixed default whenever an attribute is absent. Style names and the structures file stay
 * as text, and the unit codes and bench type become integers. Slope, cover, height, velocity and
 * curb values become doubles parsed with the invariant culture. Nothing is reread afterwards, so
 * the getters report the file as it was when the object was built.
 */
using System;
using System.Globalization;
using System.Xml;


namespace Syrofen.StormSewer.Support.InRoads
{
    public class InRoadsXinData
    {
        #region Private Members

        /// <summary>
        /// This is the DrainageOptions element found by OpenXmlFile. Every attribute lookup goes
        /// through it, so it must be set before InitializeData or ReadAttributeValue runs.
        /// </summary>
        XmlElement m_DrainageOptionElement;
        /// <summary>
        /// The loaded document is held for the life of the object, although all values are copied
        /// out of it at construction.
        /// </summary>
        XmlDocument m_XmlDoc;
        string m_fileName;
        string m_StructuresFile;
        /// <summary>
        /// Unit codes are stored as the integers found in the file, with 0 when the attribute is
        /// missing; no mapping to named units happens here.
        /// </summary>
        int m_AreaUnits;
        int m_DischargeUnits;
        int m_PondRoutingTimeUnits;

        //Styles
        string m_PipeCenterStyle;
        string m_PipeInsideStyle;
        string m_PipeOutsideStyle;
        string m_ChannelCenterStyle;
        string m_ChannelBottomStyle;
        string m_CulvertCenterStyle;
        string m_CulvertOutsideStyle;
        string m_ManholePointStyle;
        string m_ManholeInsideStyle;
        string m_ManholeOutsideStyle;
        string m_PumpPointStyle;
        string m_PumpInsideStyle;
        string m_PumpOutsideStyle;
        string m_InletPointStyle;
        string m_InletVaultInsideStyle;
        string m_InletVaultOutsideStyle;
        string m_AreaBoundaryStyle;

        //XIN settings parameters
        double m_InletCurbOpeningHeight;
        double m_PipeMinimumSlope;
        double m_PipeMaximumSlope;
        double m_PipeMinimumCover;
        double m_PipeMaximumCover;
        double m_PipeMinimumHeight;
        double m_PipeMaximumHeight;
        double m_PipeMinimumVelocity;
        double m_PipeMaximumVelocity;
        double m_ChannelMinimumSlope;
        double m_ChannelMaximumSlope;
        double m_ChannelMinimumVelocity;
        double m_ChannelMaximumVelocity;
        double m_CulvertMinimumSlope;
        double m_CulvertMaximumSlope;
        double m_CulvertMinimumVelocity;
        double m_CulvertMaximumVelocity;
        double m_CulvertMaximumBarrels;
        /// <summary>
        /// Integer read from BenchType, 1 when the attribute is absent.
        /// </summary>
        int m_BenchType;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: OpenXmlFile sets m_DrainageOptionElement, which InitializeData
        /// dereferences for every attribute. Any load or parse failure propagates out of the
        /// constructor, so the caller gets an exception rather than a partly filled object. Such
        /// failures include a missing file, malformed XML or a non-numeric value.
        /// </summary>
        public InRoadsXinData(string fileName)
        {
            m_fileName = fileName;

            OpenXmlFile();
            InitializeData();
        }

        #endregion


        /// <summary>
        /// Returns the named attribute's text from the DrainageOptions element, or defaultVal only
        /// when the attribute is absent. An attribute that is present with an empty value yields
        /// the empty string, not the default. For example, ReadAttributeValue("PumpPointStyle",
        /// "Default") gives "Default" when the element has no PumpPointStyle attribute.
        /// </summary>
        private string ReadAttributeValue(string attName, string defaultVal)
        {
            XmlAttribute attrib = m_DrainageOptionElement.Attributes[attName];
            if (attrib != null)
                return attrib.Value;

            return defaultVal;
        }

        #region Properties

        /// <summary>
        /// Empty string, not null, when the file names no structures file.
        /// </summary>
        public string StructuresFile
        {
            get{return m_StructuresFile;}
        }

        /// <summary>
        /// A stored 0 may mean either an explicit 0 in the file or a missing attribute, since both
        /// give the same value.
        /// </summary>
        public int AreaUnits
        {
            get{return m_AreaUnits;}
        }

        public int DischargeUnits
        {
            get{return m_DischargeUnits;}
        }

        public int PondRoutingTimeUnits
        {
            get{return m_PondRoutingTimeUnits;}
        }

        #region Style Properties

        public string PipeCenterStyle
        {
            get{return m_PipeCenterStyle;}
        }
        public string PipeInsideStyle
        {
            get{return m_PipeInsideStyle;}
        }
        public string PipeOutsideStyle
        {
            get{return m_PipeOutsideStyle;}
        }
        public string ChannelCenterStyle
        {
            get{return m_ChannelCenterStyle;}
        }
        public string ChannelBottomStyle
        {
            get{return m_ChannelBottomStyle;}
        }
        public string CulvertCenterStyle
        {
            get{return m_CulvertCenterStyle;}
        }
        public string CulvertOutsideStyle
        {
            get{return m_CulvertOutsideStyle;}
        }
        public string ManholePointStyle
        {
            get{return m_ManholePointStyle;}
        }
        public string ManholeInsideStyle
        {
            get{return m_ManholeInsideStyle;}
        }
        public string ManholeOutsideStyle
        {
            get{return m_ManholeOutsideStyle;}
        }
        public string PumpPointStyle
        {
            get{return m_PumpPointStyle;}
        }
        public string PumpInsideStyle
        {
            get{return m_PumpInsideStyle;}
        }
        public string PumpOutsideStyle
        {
            get{return m_PumpOutsideStyle;}
        }
        public string InletPointStyle
        {
            get{return m_InletPointStyle;}
        }
        public string InletVaultInsideStyle
        {
            get{return m_InletVaultInsideStyle;}
        }
        public string InletVaultOutsideStyle
        {
            get{return m_InletVaultOutsideStyle;}
        }
        public string AreaBoundaryStyle
        {
            get{return m_AreaBoundaryStyle;}
        }
        #endregion 

        /// <summary>
        /// Each limit is returned as stored. A value of 0.0 cannot tell an explicit zero apart from
        /// a missing attribute, because both give 0.0.
        /// </summary>
        public double InletCurbOpeningHeight
        {
            get{return m_InletCurbOpeningHeight;}
        }
        public double PipeMinimumSlope
        {
            get{return m_PipeMinimumSlope;}
        }
        public double PipeMaximumSlope
        {
            get{return m_PipeMaximumSlope;}
        }
        public double PipeMinimumCover
        {
            get{return m_PipeMinimumCover;}
        }
        public double PipeMaximumCover
        {
            get{return m_PipeMaximumCover;}
        }
        public double PipeMinimumHeight
        {
            get{return m_PipeMinimumHeight;}
        }
        public double PipeMaximumHeight
        {
            get{return m_PipeMaximumHeight;}
        }
        public double PipeMinimumVelocity
        {
            get{return m_PipeMinimumVelocity;}
        }
        public double PipeMaximumVelocity
        {
            get{return m_PipeMaximumVelocity;}
        }
        public double ChannelMinimumSlope
        {
            get{return m_ChannelMinimumSlope;}
        }
        public double ChannelMaximumSlope
        {
            get{return m_ChannelMaximumSlope;}
        }
        public double ChannelMinimumVelocity
        {
            get{return m_ChannelMinimumVelocity;}
        }
        public double ChannelMaximumVelocity
        {
            get{return m_ChannelMaximumVelocity;}
        }
        public double CulvertMinimumSlope
        {
            get{return m_CulvertMinimumSlope;}
        }
        public double CulvertMaximumSlope
        {
            get{return m_CulvertMaximumSlope;}
        }
        public double CulvertMinimumVelocity
        {
            get{return m_CulvertMinimumVelocity;}
        }
        public double CulvertMaximumVelocity
        {
            get{return m_CulvertMaximumVelocity;}
        }
	    public int BenchType
	    {
		    get{return m_BenchType;}
	    }

        #endregion

        #region Private Methods

        private void OpenXmlFile()
        {
            m_XmlDoc = new XmlDocument();
            // Clearing the resolver stops the load from fetching external DTDs or entities
            // referenced by the document, so only the named file is read.
            m_XmlDoc.XmlResolver = null;
            // Load throws if the file cannot be opened or is not well-formed XML, and the
            // constructor then fails.
            m_XmlDoc.Load(m_fileName);
            // Each indexer returns the first child element with that name, or null. If CivilIni or
            // DrainageOptionsCollection is missing, the chained lookup throws
            // NullReferenceException here. If only DrainageOptions is missing, the field is null
            // and the first attribute read in InitializeData throws instead. Only the first
            // DrainageOptions element is used, even if the collection holds several.
            m_DrainageOptionElement = m_XmlDoc["CivilIni"]["DrainageOptionsCollection"]["DrainageOptions"];
        }

        private void InitializeData()
        {
            //Load the .xin parameters
			string sfile = "";
            // These opening steps inline the same lookup that ReadAttributeValue performs: keep
            // the default unless the attribute exists, then store the value.
            XmlAttribute attrib = m_DrainageOptionElement.Attributes["StructuresFile"];
            if (attrib != null)
				sfile = attrib.Value;
			m_StructuresFile = sfile;

            string au = "0";
            attrib = m_DrainageOptionElement.Attributes["AreaUnits"];
            if (attrib != null)
                au = attrib.Value;
            // Convert.ToInt32 throws FormatException for a value that is not an integer, such as
            // "2.5". A missing attribute leaves "0", which gives 0.
            m_AreaUnits = Convert.ToInt32(au);
            
            string du = "0";
            attrib = m_DrainageOptionElement.Attributes["DischargeUnits"];
            if (attrib != null)
                du = attrib.Value;
            m_DischargeUnits = Convert.ToInt32(du);

            string pr = "0";
            attrib = m_DrainageOptionElement.Attributes["PondRoutingTimeUnits"];
            if (attrib != null)
                pr = attrib.Value;
            m_PondRoutingTimeUnits = Convert.ToInt32(pr);

            //Styles
            string pipeCenterStyle = "Default";
            // Each style that is read inline here also falls back to "Default", so it behaves
            // exactly like the helper-based styles further down.
            attrib = m_DrainageOptionElement.Attributes["PipeCenterStyle"];
            if (attrib != null)
                pipeCenterStyle = attrib.Value;
            m_PipeCenterStyle = pipeCenterStyle;

            string pipeInsideStyle = "Default";
            attrib = m_DrainageOptionElement.Attributes["PipeInsideStyle"];
            if (attrib != null)
                pipeInsideStyle = attrib.Value;
            m_PipeInsideStyle = pipeInsideStyle;

            string pipeOutsideStyle = "Default";
            attrib = m_DrainageOptionElement.Attributes["PipeOutsideStyle"];
            if (attrib != null)
                pipeOutsideStyle = attrib.Value;
            m_PipeOutsideStyle = pipeOutsideStyle;

            string channelCenterStyle = "Default";
            attrib = m_DrainageOptionElement.Attributes["ChannelCenterStyle"];
            if (attrib != null)
                channelCenterStyle = attrib.Value;
            m_ChannelCenterStyle = channelCenterStyle;

            string channelBottomStyle = "Default";
            attrib = m_DrainageOptionElement.Attributes["ChannelBottomStyle"];
            if (attrib != null)
                channelBottomStyle = attrib.Value;
            m_ChannelBottomStyle = channelBottomStyle;

            string culvertCenterStyle = "Default";
            attrib = m_DrainageOptionElement.Attributes["CulvertCenterStyle"];
            if (attrib != null)
                culvertCenterStyle = attrib.Value;
            m_CulvertCenterStyle = culvertCenterStyle;

            // The remaining styles use the helper. A style attribute that is present with empty
            // text is stored as empty, not as "Default".
            m_CulvertOutsideStyle = ReadAttributeValue("CulvertOutsideStyle","Default");
            m_ManholePointStyle = ReadAttributeValue("ManholePointStyle","Default");
            m_ManholeInsideStyle = ReadAttributeValue("ManholeInsideStyle","Default");
            m_ManholeOutsideStyle = ReadAttributeValue("ManholeOutsideStyle","Default");
            m_PumpPointStyle = ReadAttributeValue("PumpPointStyle","Default");
            m_PumpInsideStyle = ReadAttributeValue("PumpInsideStyle","Default");
            m_PumpOutsideStyle = ReadAttributeValue("PumpOutsideStyle","Default");
            m_InletPointStyle = ReadAttributeValue("InletPointStyle","Default");
            m_InletVaultInsideStyle = ReadAttributeValue("InletVaultInsideStyle","Default");
            m_InletVaultOutsideStyle = ReadAttributeValue("InletVaultOutsideStyle","Default");
            m_AreaBoundaryStyle = ReadAttributeValue("AreaBoundaryStyle","Default");

            m_InletCurbOpeningHeight = Convert.ToDouble(ReadAttributeValue("InletCurbOpeningHeight","6.000"), CultureInfo.InvariantCulture);
            m_PipeMinimumSlope = Convert.ToDouble(ReadAttributeValue("PipeMinimumSlope","0.00"), CultureInfo.InvariantCulture);
            m_PipeMaximumSlope = Convert.ToDouble(ReadAttributeValue("PipeMaximumSlope","0.00"), CultureInfo.InvariantCulture);
            m_PipeMinimumCover = Convert.ToDouble(ReadAttributeValue("PipeMinimumCover","0.00"), CultureInfo.InvariantCulture);
            m_PipeMaximumCover = Convert.ToDouble(ReadAttributeValue("PipeMaximumCover","0.00"), CultureInfo.InvariantCulture);
            m_PipeMinimumHeight = Convert.ToDouble(ReadAttributeValue("PipeMinimumHeight","0.00"), CultureInfo.InvariantCulture);
            m_PipeMaximumHeight = Convert.ToDouble(ReadAttributeValue("PipeMaximumHeight","0.00"), CultureInfo.InvariantCulture);
            m_PipeMinimumVelocity = Convert.ToDouble(ReadAttributeValue("PipeMinimumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_PipeMaximumVelocity = Convert.ToDouble(ReadAttributeValue("PipeMaximumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_ChannelMinimumSlope = Convert.ToDouble(ReadAttributeValue("ChannelMinimumSlope","0.00"), CultureInfo.InvariantCulture);
            m_ChannelMaximumSlope = Convert.ToDouble(ReadAttributeValue("ChannelMaximumSlope","0.00"), CultureInfo.InvariantCulture);
            m_ChannelMinimumVelocity = Convert.ToDouble(ReadAttributeValue("ChannelMinimumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_ChannelMaximumVelocity = Convert.ToDouble(ReadAttributeValue("ChannelMaximumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_CulvertMinimumSlope = Convert.ToDouble(ReadAttributeValue("CulvertMinimumSlope","0.00"), CultureInfo.InvariantCulture);
            m_CulvertMaximumSlope = Convert.ToDouble(ReadAttributeValue("CulvertMaximumSlope","0.00"), CultureInfo.InvariantCulture);
            m_CulvertMinimumVelocity = Convert.ToDouble(ReadAttributeValue("CulvertMinimumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_CulvertMaximumVelocity = Convert.ToDouble(ReadAttributeValue("CulvertMaximumVelocity","0.00"), CultureInfo.InvariantCulture);
            m_CulvertMaximumBarrels = Convert.ToDouble(ReadAttributeValue("CulvertMaximumBarrels","0.00"), CultureInfo.InvariantCulture);
            // BenchType is parsed without a culture argument, unlike the doubles above. A missing
            // attribute gives "1", which gives 1.
            m_BenchType = Convert.ToInt32(ReadAttributeValue("BenchType","1"));
        }

        #endregion
    }




}
