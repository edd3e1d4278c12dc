namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
	using System;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Resources;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Globalization;
	using Bentley.Exceptions;
	using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
    using System.Runtime.Serialization.Formatters.Soap;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// Represents a row in the USER_SDO_THEMES VIEW. Theme instances cannot be created on the fly. A Theme is the definition of a thematic layer within an Oracle 10.2.0.1 database
	/// </summary>
	[Serializable()]
	public sealed class Theme
	{
		/// <summary>
		/// The lazy set is not locked, so two threads may each build a ResourceManager; both are
		/// the same, and the last one written is kept.
		/// </summary>
		static private ResourceManager m_stringResourceManager;

		internal static ResourceManager StringResourceManager
		{
			get
			{
				if (m_stringResourceManager == null)
				{
					Assembly providerInterfacesAssembly = Assembly.GetAssembly(typeof(Theme));
					m_stringResourceManager = new ResourceManager("Bentley.EngineeringContent.Storage.Oracle.Support.LocalizableStrings", providerInterfacesAssembly);  
				}
				return m_stringResourceManager;
			}
		}

		/// <summary>
		/// Left null until ThemeCache first links a column to this theme; readers must check for
		/// null.
		/// </summary>
		internal IList<ThematicColumnInfo> AssociatedColumns
		{
			get { return m_associatedColumns; }
			set { m_associatedColumns = value; }
		}

		#region Private Fields
		private string m_owner;			// owner of theme
		private string m_name;			// name of theme
		private string m_description;	// description of theme

		private string m_baseTable;				// base table on which theme is defined
		private string m_themeColumn;			// column in base table on which theme is defined
		private string m_themeType;				// type of theme
		private bool m_hasSRID;
		private int m_srid;
		/// <summary>
		/// This is parsed from the definition's themeType attribute and is kept separate from
		/// m_themeType, which comes from the constructor.
		/// </summary>
		private string m_parsedThemeType;		// parsed theme type

		private ThemeLOD m_lod;
		private ThemeStyle m_style;
		private IList<ThematicColumnInfo> m_associatedColumns;
		#endregion

		#region Public Properties
		/// <summary>
		/// Owner of the theme
		/// </summary>
		public string Owner
		{
			get{return m_owner;}
		}
		/// <summary>
		/// Name of the theme
		/// </summary>
		public string Name
		{
			get{return m_name;}
		}
		/// <summary>
		/// Description of the theme
		/// </summary>
		public string Description
		{
			get{return m_description;}
		}
		/// <summary>
		/// Theme column
		/// </summary>
		public string ThemeColumn
		{
			get{return m_themeColumn;}
		}
		/// <summary>
		/// Base table of the theme
		/// </summary>
		public string BaseTable
		{
			get{return m_baseTable;}
		}
		/// <summary>
		/// Type of the theme
		/// </summary>
		public string ThemeType
		{
			get{return m_themeType;}
		}
		/// <summary>
		/// Indicates whether the theme has a SRID
		/// </summary>
		public bool HasSRID
		{
			get{return m_hasSRID;}
		}
		/// <summary>
		/// SRID of the theme
		/// </summary>
		public int SRID
		{
			get{return m_srid;}
		}
		/// <summary>
		/// LOD information of the theme
		/// </summary>
		public ThemeLOD LOD
		{
			get{return m_lod;}
		}
		/// <summary>
		/// Theme style information as parsed from XML column definition
		/// </summary>
		public ThemeStyle Style
		{
			get{return m_style;}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a new theme by parsing the XML content
		/// </summary>
		public Theme(string owner, string name, string description, string baseTable, string themeColumn, string themeType, string definition)
		{
			m_owner = owner;
			m_name = name;
			m_description = description;
			m_baseTable = baseTable;
			m_themeType = themeType;
			m_themeColumn = themeColumn;

			// A malformed definition throws XmlException from LoadXml, and a missing themeType
			// attribute throws, so no Theme is made from bad XML.
			InitializeFromDefinition(definition);
		}
		#endregion

		#region Private Methods
		private void InitializeFromDefinition(String definition)
		{
			// Create an XmlDocument
			XmlDocument themeDocument = new XmlDocument();
			themeDocument.LoadXml(definition);
			XmlElement themeElement = themeDocument.DocumentElement;
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(themeDocument.NameTable);
			// The prefix is bound to the root element's own namespace, so lookups work whatever
			// namespace URI the definition uses.
			nsmgr.AddNamespace("sdovis3d", themeElement.NamespaceURI);
			XmlAttribute themeTypeAttribute = themeElement.GetAttributeNode("themeType");
			if (themeTypeAttribute == null)
				throw ThrowingPolicy.Apply(new ProgrammerException("Required attribute themeType not defined."));
			m_parsedThemeType = themeTypeAttribute.Value;

			// When the srid attribute is missing or not an integer, HasSRID is false and SRID is
			// 0.
			m_hasSRID = GetAttribute(themeElement, "srid", out m_srid);

			////////////////////////////
			// Default style parsing //
			///////////////////////////
			XmlElement defaultStyleElement = themeElement.SelectSingleNode("sdovis3d:defaultStyle", nsmgr) as XmlElement;
			// Style and LOD stay null when their elements are missing; callers must check.
			if( null != defaultStyleElement)
				m_style = new ThemeStyle(defaultStyleElement, nsmgr);

            ////////////
            // LOD    //
            ////////////
            XmlElement lodElement = themeElement.SelectSingleNode("sdovis3d:lod", nsmgr) as XmlElement;
            if (null != lodElement)
                m_lod = new ThemeLOD(lodElement, nsmgr);
        }

		internal static bool GetAttribute(XmlElement element, string attributeName, out int outVal)
		{
			XmlAttribute attribute = element.GetAttributeNode(attributeName);
			outVal = 0;
			bool foundIt = (null != attribute);
			if(foundIt)
			{
				// TryParse leaves outVal at 0 on failure, so false always comes with 0.
				foundIt = Int32.TryParse(attribute.Value, out outVal);
			}
			return foundIt;
		}

		internal static bool GetAttribute(XmlElement element, string attributeName, out double outVal)
		{
			XmlAttribute attribute = element.GetAttributeNode(attributeName);
			outVal = 0.0;
			bool foundIt = (null != attribute);
			if(foundIt)
			{
				// XML numbers use a decimal point, so parsing uses the invariant culture.
				foundIt = Double.TryParse(attribute.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out outVal);
			}
			return foundIt;
		}
		#endregion
	}
}
