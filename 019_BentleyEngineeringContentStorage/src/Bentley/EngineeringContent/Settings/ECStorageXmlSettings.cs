using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections;

namespace Bentley.EngineeringContent.Settings
{
    /// <summary>
    /// <para>This class may be used to add settings to Engineering Content Storages that may be set using an XML settings document.  
    /// If settings are defined by a Storage Provider, they must contain a <see cref="IECOpenableStorage.OpenParameters">ECInstance of them</see> 
    /// that may be set by a client.</para>
    /// 
    /// <para>
    /// The basic Xml structure for ECStorageXmlSettings is as follows:
    /// <code>
    /// &lt;Settings xmlns="urn:x-bentley:ecgml:storagesettings"
    ///           xmlns:xsd="http://www.w3.org/2001/XMLSchema"&gt;
    ///     &lt;Setting name="ProxyUrl"&gt;
    ///         &lt;Create required="true"&gt;
    ///             &lt;DefaultValue&gt;http://proxyserver:8956&lt;/DefaultValue&gt;
    ///             &lt;Validation&gt;^http[s]?:\/\/[^:]+:\d+$&lt;/Validation&gt;
    ///         &lt;/Create>
    ///         &lt;Description&gt;
    ///             &lt;Resource&gt;SR.GetSetting_ProxyURLDescription&lt;/Resource&gt;
    ///         &lt;/Description&gt;
    ///         &lt;DisplayLabel&gt;
    ///             &lt;Resource>SR.GetSetting_ProxyURLDisplayLabel&lt;/Resource>
    ///         &lt;/DisplayLabel&gt;
    ///         &lt;Type&gt;xsd:string&lt;/Type&gt;
    ///     &lt;/Setting&gt;
    ///     &lt;Setting name="NumberOfTries"&gt;
    ///         &lt;Create&gt;
    ///             &lt;DefaultValue&gt;5&lt;/DefaultValue&gt;
    ///             &lt;Range>
    ///                 &lt;MinInclusive>1&lt;/MinInclusive>
    ///                 &lt;MaxInclusive>10&lt;/MaxInclusive>
    ///             &lt;/Range>
    ///         &lt;/Create&gt;
    ///         &lt;Description&gt;
    ///             &lt;Resource&gt;SR.GetSetting_NumberOfTriesDescription&lt;/Resource&gt;
    ///         &lt;/Description&gt;
    ///         &lt;DisplayLabel&gt;
    ///             &lt;Resource&gt;SR.GetSetting_NumberOfTriesDisplayLabel&lt;/Resource&gt;
    ///         &lt;/DisplayLabel&gt;
    ///         &lt;Type&gt;xsd:integer&lt;/Type&gt;
    ///     &lt;/Setting&gt;
    ///     
    ///     &lt;Setting name="EnumeratorId"&gt;
    ///         &lt;Validation&gt;^I\w{28}$&lt;/Validation&gt;
    ///         &lt;Search required="true" /&gt;
    ///         &lt;Description&gt;
    ///             &lt;Resource&gt;SR.GetSetting_EnumeratorIdDescription&lt;/Resource&gt;
    ///         &lt;/Description&gt;
    ///         &lt;DisplayLabel&gt;
    ///             &lt;Resource&gt;SR.GetSetting_EnumeratorIdDisplayLabel&lt;/Resource&gt;
    ///         &lt;/DisplayLabel&gt;
    ///         &lt;Type&gt;xsd:string&lt;/Type&gt;
    ///     &lt;/Setting&gt;
    /// &lt;/Settings&gt;
    /// </code>
    /// </para>
    /// </summary>
    public abstract class ECStorageXmlSettings : IEnumerable<ECStorageXmlSetting>
    {
        #region Constants
        
        /// <summary>
        /// Namespace for XML Schema
        /// </summary>
        private const string NAMESPACE_XSD = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// Namespace for storage settings
        /// </summary>
        public const string SETTINGS_NAMESPACE = "urn:x-bentley:ecgml:storagesettings";
        
        #endregion

        #region Fields

        /// <summary>
        /// The settings.
        /// </summary>
        private Dictionary<string, ECStorageXmlSetting> m_Settings = new Dictionary<string, ECStorageXmlSetting>();

        /// <summary>
        /// The resource manager.
        /// </summary>
        private ResourceManager m_resourceManager;

        #endregion

        /// <summary>
        /// Get the stream containing the settings document.
        /// </summary>
        /// <returns>
        /// A Stream containing the settings document.
        /// </returns>
        protected abstract Stream GetSettingsDocumentStream();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ECStorageXmlSettings"/> class. 
        /// </summary>
        /// <param name="settingsUseCase">
        /// Use case settings to look for, (Update, Create, etc)
        /// </param>
        /// <param name="resourceManager">
        /// Resource manager for localizing settings.
        /// </param>
        public ECStorageXmlSettings(string settingsUseCase, ResourceManager resourceManager)
        {
            // GetSettingsDocumentStream is called from this base constructor before any derived
            // constructor body runs. An override must therefore not depend on fields that the
            // derived constructor sets.
            m_resourceManager = resourceManager;

            // Create a resolver with global namespaces
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
            // These prefixes are used only for the XPath queries here. The document may use any
            // prefix, but its elements must be in SETTINGS_NAMESPACE to be found.
            namespaceManager.AddNamespace("gset", SETTINGS_NAMESPACE);
            namespaceManager.AddNamespace("xsd", NAMESPACE_XSD);
            
            XmlDocument oSettingsDocument = new XmlDocument();
            // With no resolver, any external DTDs or entities the document references are not
            // fetched.
            oSettingsDocument.XmlResolver = null;
            
            oSettingsDocument.Load(GetSettingsDocumentStream());

            // settingsUseCase is placed into the XPath as it is, so it must be a plain element
            // name such as Create. Setting elements are matched at any depth. A Setting without
            // that use-case child is not loaded at all.
            string xpathFormat = string.Format("//gset:Setting/gset:{0}", settingsUseCase);
            XmlNodeList settingsNodes = oSettingsDocument.SelectNodes(xpathFormat, namespaceManager);

            foreach(XmlElement parameterElement in settingsNodes)
            {
                // For a non-null element, ParseSetting either returns a setting or throws. If two
                // Settings share a name, the later one overwrites the earlier.
                ECStorageXmlSetting parameter = this.ParseSetting(parameterElement, namespaceManager);
                if(parameter != null)
                {
                    m_Settings[parameter.Name] = parameter;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ECStorageXmlSetting">Setting</see>  for a particular name.
        /// </summary>
        /// <value>
        /// The setting with the specified name, or <c>null</c> if one couldn't be found.
        /// </value>
        public ECStorageXmlSetting this[string settingsName]
        {
            get
            {
                ECStorageXmlSetting setting;
                // A null name throws ArgumentNullException from the dictionary. An unknown name
                // returns null.
                m_Settings.TryGetValue(settingsName, out setting);
                return setting;
            }
        }

        /// <summary>
        /// Gets the resource manager for localized settings.
        /// </summary>
        /// <value>
        /// The resource manager.
        /// </value>
        protected ResourceManager ResourceManager
        {
            get { return m_resourceManager; }
        }

        #region IEnumerable<ECStorageXmlSetting> Members

        /// <summary>
        /// Returns an enumerator that iterates through the ECStorageXmlSetting collection
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<ECStorageXmlSetting> GetEnumerator()
        {
            // The enumeration order follows the dictionary, which does not promise document order.
            return m_Settings.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through the ECStorageXmlSetting collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Sets the proper ECStorageXmlSettings from the ECInstance of the OpenParameters.
        /// </summary>
        /// <param name="openParameters">The OpenParameters for the Engineering Content Storage.</param>        
        protected void ParseOpenParameters(IECInstance openParameters)
        {
            // Each assignment to Value is validated and may throw ApplicationException. Settings
            // already handled keep their new values. openParameters must expose a property for
            // every setting name.
            foreach (ECStorageXmlSetting setting in this)
            {
                if (!openParameters[setting.Name].IsNull)
                {
                    setting.Value = openParameters[setting.Name].StringValue;
                }
                else
                {
                    // Fallback order: the instance value first, then DefaultValue, then a zero
                    // value for Boolean and integer types.
                    if (setting.DefaultValue != null)
                    {
                        setting.Value = setting.DefaultValue;
                    }
                    else
                    {
                        // String, AnyURI and QName settings with no default are not assigned here,
                        // so they keep whatever value they already had.
                        switch (setting.Type)
                        {
                            case ECStorageXmlSetting.SettingType.Boolean:
                                setting.Value = "false";
                                break;
                            case ECStorageXmlSetting.SettingType.Integer:
                            case ECStorageXmlSetting.SettingType.PositiveInteger:
                                setting.Value = "0";
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a settings XmlElement into an ECStorageXmlSetting instance.
        /// </summary>
        /// <param name="oElem_UseCase">Settings XmlElement.</param>
        /// <param name="namespaceManager">
        /// Xml namespaces from the XmlDocument containing the settings.
        /// </param>
        /// <returns>
        /// An ECStorageXmlSetting instance that contains the settings attributes.
        /// </returns>
        private ECStorageXmlSetting ParseSetting(XmlElement oElem_UseCase, XmlNamespaceManager namespaceManager)
        {
            if (oElem_UseCase == null)
                return null;

            // The parent Setting must carry a name attribute and a gset:Type child. Both are read
            // without null checks, so a missing one throws NullReferenceException.
            string sName = oElem_UseCase.ParentNode.Attributes["name"].Value;

            string sType_XmlNamespaceAndValue = oElem_UseCase.ParentNode.SelectSingleNode("gset:Type", namespaceManager).InnerText;
            ECStorageXmlSetting.SettingType type = ParseType(sName, sType_XmlNamespaceAndValue, namespaceManager);

            // The use case is the element's local name, for example Create, so it is stored
            // without a prefix.
            string useCase = oElem_UseCase.LocalName;

            ECStorageXmlSetting setting = new ECStorageXmlSetting(sName, type, useCase);

            // Handle attributes
            if (oElem_UseCase.Attributes["required"] != null)
            {
                // required is read from the use-case element, but isAdvanced is read from the
                // enclosing Setting.
                setting.IsRequired = ParseBoolean(oElem_UseCase.Attributes["required"].Value);
            }
            if (oElem_UseCase.ParentNode.Attributes["isAdvanced"] != null)
            {
                setting.IsAdvanced = ParseBoolean(oElem_UseCase.ParentNode.Attributes["isAdvanced"].Value);
            }

            // Handle elements
            foreach (XmlNode oElem_Scope in new XmlNode[] { oElem_UseCase.ParentNode, oElem_UseCase })
            foreach (XmlNode oElem_Any in oElem_Scope.ChildNodes)
            {
                // DefaultValue, Validation and Range are taken from the Setting's own children and
                // then from the use-case element, whose values override. If an element appears
                // more than once, the last one wins.
                if (oElem_Any is XmlElement)
                {
                    switch (oElem_Any.LocalName)
                    {
                        case "DefaultValue":
                            setting.DefaultValue = oElem_Any.InnerText;
                            break;
                        case "Validation":
                            // The pattern is stored as written; when it is used, it is anchored
                            // with ^ and $.
                            setting.RegexPattern = oElem_Any.InnerText;

                            if (oElem_Any.Attributes["ignoreCase"] != null)
                            {
                                setting.IgnoreCase = ParseBoolean(oElem_Any.Attributes["ignoreCase"].Value);
                            }
                            break;
                        case "Range":
                            setting.Range = ParseRange(oElem_Any, namespaceManager);
                            break;
                    }
                }
            }

            // Description and DisplayLabel are read only from inside the use-case element. Copies
            // placed directly under Setting are ignored.
            foreach (XmlNode oElem_Any in oElem_UseCase.ChildNodes)
            {
                if (oElem_Any is XmlElement)
                {
                    switch (oElem_Any.LocalName)
                    {
                        case "Description":
                            // A Resource child takes precedence over a Value child, and its text
                            // is looked up as a resource name. ResourceManager.GetString returns
                            // null for an unknown name. A Resource child requires that a resource
                            // manager was supplied.
                            if (oElem_Any.SelectSingleNode("gset:Resource", namespaceManager) != null)
                            {
                                string resourceDescription = oElem_Any.SelectSingleNode("gset:Resource", namespaceManager).InnerText;
                                setting.Description = ResourceManager.GetString(resourceDescription);
                            }
                            else if (oElem_Any.SelectSingleNode("gset:Value", namespaceManager) != null)
                            {
                                setting.Description = oElem_Any.SelectSingleNode("gset:Value", namespaceManager).InnerText;
                            }
                            break;
                        case "DisplayLabel":
                            if (oElem_Any.SelectSingleNode("gset:Resource", namespaceManager) != null)
                                setting.DisplayLabel = ResourceManager.GetString(oElem_Any.SelectSingleNode("gset:Resource", namespaceManager).InnerText);
                            else
                                setting.DisplayLabel = oElem_Any.InnerText;
                            break;
                    }
                }
            }

            return setting;
        }

        /// <summary>
        /// Parses a string representation of a boolean value and returns the <see cref="System.Boolean"/> representation. 
        /// </summary>
        /// <param name="sValue">String to parse.</param>
        /// <returns>Boolean value of the sValue argument.</returns>
        private static bool ParseBoolean(string sValue)
        {
            // "true" in any case and "1" give true. Every other text gives false, including "yes"
            // and "0".
            return sValue.ToLower().CompareTo("true") == 0 || sValue.CompareTo("1") == 0;
        }

        /// <summary>
        /// Parses a string into a setting type.
        /// </summary>
        /// <param name="sName">Name of the setting.</param>
        /// <param name="sType">Type of the setting.</param>
        /// <param name="namespaceManager">Xml Namespaces from the document where the setting is defined</param>
        /// <returns>A very strongly typed version of the setting type.</returns>
        private ECStorageXmlSetting.SettingType ParseType(string sName, string sType, XmlNamespaceManager namespaceManager)
        {
            // For example, "xsd:integer" splits into "xsd" and "integer". Text without a colon is
            // rejected, and parts after a second colon are ignored.
            string[] xpathTypeValue = sType.Split(new string[] { ":" }, StringSplitOptions.None);
            
            if (xpathTypeValue.Length < 2)
            {
                throw new ApplicationException(string.Format("Setting '{0}' has an invalid type '{1}'", sName, sType));
            }

            // The prefix is resolved against the fixed manager built in the constructor, not
            // against the document's own declarations. So only the prefix "xsd" is accepted.
            if (namespaceManager.LookupNamespace(xpathTypeValue[0]) != NAMESPACE_XSD)
            {
                throw new ApplicationException(string.Format("Setting '{0}' has an unrecognized type '{1}'", sName, sType));
            }

            ECStorageXmlSetting.SettingType type;
            try
            {
                // The enum name is matched case-insensitively, so "integer", "positiveInteger" and
                // "anyURI" all parse. Enum.Parse also accepts a numeric text such as "3".
                type = (ECStorageXmlSetting.SettingType)Enum.Parse(typeof(ECStorageXmlSetting.SettingType), xpathTypeValue[1], true);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("Setting '{0}' has an unrecognized type '{1}'", sName, sType), ex);
            }
            return type;
        }

        /// <summary>
        /// Parses a XmlNode into a ECStorageXmlSettingsRange
        /// </summary>
        /// <param name="oRangeNode">The XmlNode with range information</param>
        /// <param name="namespaceManager">Xml Namespaces from the document where the node is defined</param>
        /// <returns>A valid ECStorageXmlSettingsRange</returns>
        private ECStorageXmlSetting.SettingRange ParseRange(XmlNode oRangeNode, XmlNamespaceManager namespaceManager)
        {
            // An absent bound stays null, which means that side is unbounded. If both an inclusive
            // and an exclusive bound are given, the inclusive one is used.
            ECStorageXmlSetting.SettingRange range = new ECStorageXmlSetting.SettingRange();

            XmlNode oRange_MinInclusive = oRangeNode.SelectSingleNode("gset:MinInclusive", namespaceManager);
            XmlNode oRange_MinExclusive = oRangeNode.SelectSingleNode("gset:MinExclusive", namespaceManager);
            XmlNode oRange_MaxInclusive = oRangeNode.SelectSingleNode("gset:MaxInclusive", namespaceManager);
            XmlNode oRange_MaxExclusive = oRangeNode.SelectSingleNode("gset:MaxExclusive", namespaceManager);

            if (oRange_MinInclusive != null)
            {
                range.Min = new ECStorageXmlSetting.RangeValue(true, StringToDouble(oRange_MinInclusive.InnerText));
            }
            else if (oRange_MinExclusive != null)
            {
                range.Min = new ECStorageXmlSetting.RangeValue(false, StringToDouble(oRange_MinExclusive.InnerText));
            }

            if (oRange_MaxInclusive != null)
            {
                range.Max = new ECStorageXmlSetting.RangeValue(true, StringToDouble(oRange_MaxInclusive.InnerText));
            }
            else if (oRange_MaxExclusive != null)
            {
                range.Max = new ECStorageXmlSetting.RangeValue(false, StringToDouble(oRange_MaxExclusive.InnerText));
            }

            return range;
        }

        internal static double StringToDouble(string value)
        {
            try
            {
                // This tests whether the current culture reads a comma as the decimal separator.
                // The separators in the value are then swapped to match that culture.
                if (Convert.ToDouble("1,1") == 1.1d)
                {
                    // For example, in a comma-decimal culture "2.5" becomes "2,5" and parses as
                    // 2.5.
                    return Convert.ToDouble(value.Replace(".", ","));
                }
                return Convert.ToDouble(value.Replace(",", "."));
            }
            catch
            {
                // Unparsable text gives NaN instead of throwing. NaN fails any range bound that is
                // present.
                return double.NaN;
            }
        }
    }
}
