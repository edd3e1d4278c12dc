namespace Bentley.Bedrock.Redistributable.SSO
{
    using System;
    using System.Xml;
    using System.Web;
    using System.Web.Security;
    using System.Collections;
    using Bentley.Bedrock.Redistributable.BUDDI;
    using System.Web.UI;

    public class UserData
    {
        /// <summary>
        /// Every UserData resolves its service URL through a discovery server on the local machine,
        /// not the Buddi default.
        /// </summary>
        private Buddi buddi = new Buddi("http://localhost/webservices/discovery/discovery.asmx");
        private UserDataProxy userDataProxy;
        private XmlNode userXml;

        public UserData(int iRegion)
        {
            // The user-data endpoint is resolved once, at construction, for the given region.
            userDataProxy = new UserDataProxy(buddi.GetUrl("UserDataWebService", iRegion));
        }

        public System.Collections.ArrayList GetBupaListByEmail(string emailAddress)
        {
            System.Collections.ArrayList BupaList = new ArrayList();

            XmlNode userXmlDoc = userDataProxy.GetBupaListByEmail(emailAddress);
            if (userXmlDoc != null)
            {
                XmlNodeList Bupas = userXmlDoc.SelectNodes("//Bupa");
                if (Bupas != null)
                    foreach (XmlNode BupaNode in Bupas)
                    {
                        BupaList.Add(BupaNode.InnerText);
                    }
            }
            return BupaList;
        }

        public void GetUserDataByBupa(string bupa)
        {
            // The other members read userXml, so this must be called first or they throw on null.
            userXml = userDataProxy.GetUserDataByBupa(bupa);
        }

        public string[] AllEntitltments
        {
            get
            {
                XmlNodeList webrights = userXml.SelectNodes("//webrights/right");
                if (webrights != null)
                {
                    int iCount = webrights.Count;
                    string[] strArray = new string[iCount];

                    for (int i = 0; i < iCount; i++)
                    {
                        // Each right must have a name attribute, or this throws.
                        strArray[i] = webrights[i].Attributes["name"].InnerText;
                    }
                    return strArray;
                }
                return null;
            }
        }

        // Wrapper on top of getEntitlement, otherwise other apps would have to call it two different ways
        // if it was just a method.
        public string Entitlement
        {
            get { return getEntitlement();}
        }

        	//
		// This function needs to map user entitlement logic based on Buddi web rights
		// These rights need to be defined by product managing where these rights are defined
		//   and also where access to them is possible (in the authentication service)
		// If the entitlement string is not found as a web rights on the user
		//  then "NONE" should be returned.
		private string getEntitlement()
		{
            // The order sets precedence. The first right the user holds wins, so reordering these
            // checks changes the result for users with several rights.
            if (HasWebRight("BentleyEmployee"))
                return "BentleyEmployee";
            else if (HasWebRight("EnterpriseTraining"))
                return "EnterpriseTraining";
            else if (HasWebRight("EtsDistanceLearning"))
                return "EtsDistanceLearning";
            else if (HasWebRight("AcademicCMLA"))
                return "AcademicCMLA";
            else if (HasWebRight("BentleyLearn"))
                return "BentleyLearn";
            else if (HasWebRight("ELSFOURHOUR"))
                return "ELSFOURHOUR";
            else if (HasWebRight("SelectOnDemand"))
                return "SelectOnDemand";
            else if (HasWebRight("SelectSupport"))
                return "SelectSupport";
            else if (HasWebRight("Reseller"))
                return "Reseller";

            return "NONE";
		}

		//
		// Public method that checks if user has web right passed in.
		// Returns true if web right exists, else false.
		public bool HasWebRight(string sWebRight)
		{
			// case sensitive!
			XmlNode xmlNode = userXml.SelectSingleNode("//webrights/right[@name='" + sWebRight + "']");
			// The right name is placed inside single quotes in the XPath, so a name containing a
			// quote throws.
			return xmlNode == null ? false : true;
		}

		// Profile Information
		public string UserId
		{
			// "/@id" selects an attribute of the document root, which is never present, so this
			// always returns an empty string.
			get { return GetXPathInnerText("/@id"); }
		}
		public string Login
		{
			get { return GetXPathInnerText("//profile/login"); }
		}
		public string Culture
		{
			get {return GetXPathInnerText("//profile/culture"); }
		}
		public string CultureInfoCode
		{
			get {return GetXPathInnerText("//profile/cultureInfo"); }
		}
		public string FirstName
		{
			get {return GetXPathInnerText("//profile/firstname"); }
		}
		public string LastName
		{
			get {return GetXPathInnerText("//profile/lastname"); }
		}
		public string TelePhone
		{
			get {return GetXPathInnerText("//profile/telephone"); }
		}
		public string TelephoneExtension
		{
			get {return GetXPathInnerText("//profile/telephoneExtension"); }
		}
		public string Email
		{
			get {return GetXPathInnerText("//profile/email"); }
		}

		// Company Information
		public string VerticalName
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/name");}
		}
		public string VerticalMapName
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/mapname"); }
		}
		public string VerticalSubtype
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/subtype"); }
		}
		public string VerticalSubtypeName
		{
			get{return GetXPathInnerText("//company/company/verticalmarket/subtypename");}
		}
		public string CompanyID
		{
			get {return GetXPathInnerText("//company/@id");}
		}
		public string CompanyName
		{
			get{return GetXPathInnerText("//company/@name");}
		}
		public string CompanyIntegrationID
		{
			get {return GetXPathInnerText("//company/@integrationid");}
		}
		public string SiteID
		{
			get{return GetXPathInnerText("//company/company/@id");}
		}
		public string SiteName
		{
			get{return GetXPathInnerText("//company/company/@name");}
		}
		public string SiteIntegrationID
		{
			get{return GetXPathInnerText("//company/company/@integrationid");}
		}

		//
		// Helper function for fetching any inner text based on xpath passed in.
		// Returns String.Empty if invalid xpath was passed in.  It would be easy
		// to change it to throw an exception if so desired.
		private string GetXPathInnerText(string sXPath)
		{
			// case sensitive!
			XmlNode xmlNode = userXml.SelectSingleNode(sXPath);
			if(xmlNode != null)
				return xmlNode.InnerText;

			return String.Empty;
		}
    }

    /// <summary>
    /// Description of AuthUser.
    /// </summary>
    public class AuthUser
    {
        // XmlDocument containing the user information from Buddi.
        private XmlNode userXml;

        public AuthUser(XmlNode oXmlNodeUser)
        {
            // This changes the caller's node in place. Lookups run on a copy whose nodes carry
            // no namespace, because XPath matches names by their real namespace.
            // Remove all reference to the namespace so that we can access data by node names alone.
            oXmlNodeUser.Attributes.RemoveNamedItem("xmlns");
            XmlDocument doc = new XmlDocument();
            userXml = doc.AppendChild(CopyWithoutNamespace(doc, (XmlElement)oXmlNodeUser));
        }

        private static XmlElement CopyWithoutNamespace(XmlDocument doc, XmlElement source)
        {
            XmlElement copy = doc.CreateElement(source.LocalName);
            foreach (XmlAttribute attr in source.Attributes)
                if (attr.Name != "xmlns" && attr.Prefix != "xmlns")
                    copy.SetAttribute(attr.LocalName, attr.Value);
            foreach (XmlNode child in source.ChildNodes)
            {
                if (child is XmlElement)
                    copy.AppendChild(CopyWithoutNamespace(doc, (XmlElement)child));
                else
                    copy.AppendChild(doc.ImportNode(child, true));
            }
            return copy;
        }

        //
		// Helper function for fetching any inner text based on xpath passed in.
		// Returns String.Empty if invalid xpath was passed in.  It would be easy
		// to change it to throw an exception if so desired.
		private string GetXPathInnerText(string sXPath)
		{
			// case sensitive!
			XmlNode xmlNode = userXml.SelectSingleNode(sXPath);
			if(xmlNode != null)
				return xmlNode.InnerText;

			return String.Empty;
		}

        //
		// This function returns the entire XmlNode object representation
		// of our user
		public XmlNode ToXmlNode()
		{
			return userXml;
		}

        		//
		// Return a list of sites that the there user belongs to
		// Since no new data structure was invented to represent such information
		//   a hash table of space site is returned
		public Hashtable Sites
		{
			get
			{
				Hashtable sites = new Hashtable();

				// Multi-site admins get every organization from their agreements. Other users get
				// only their own site.
				if (HasWebRight("MultiSiteAdmin"))
				{
					XmlNodeList xmlNodeList = userXml.SelectNodes("//agreements/agreement/entitlement/organization");
					if (xmlNodeList != null)
					{
						foreach(XmlNode xmlTempNode in xmlNodeList)
						{
							XmlAttribute xmlSiteId = xmlTempNode.Attributes["id"];
							XmlAttribute xmlSiteName = xmlTempNode.Attributes["name"];
							if (xmlSiteId != null && xmlSiteName != null)
							{
								string sSiteId = xmlSiteId.InnerText.Trim();
								string sSiteName = xmlSiteName.InnerText.Trim();
								// Duplicates will not be added
								if (!sites.ContainsKey(sSiteId))
								{
									try
									{
										// The first name seen for an id is kept, and later
										// duplicates are skipped.
										sites.Add(sSiteId, sSiteName);
									}
									catch
									{
									}
								}
							}
						}
					}
				}
				else
				{
					// Duplicates will not be added
					try{ sites.Add(SiteID.Trim(), SiteName.Trim()); }
					catch{}
				}
				return sites;
			}
		}

        public Hashtable SAPSites
		{
			get
			{
				Hashtable sitecodes = new Hashtable();

				if (HasWebRight("MultiSiteAdmin"))
				{
					XmlNodeList xmlNodeList = userXml.SelectNodes("//agreements/agreement/entitlement/organization");
					if (xmlNodeList != null)
					{
						foreach (XmlNode xmlTempNode in xmlNodeList)
						{
							// check as attribute
							XmlNode xmlSiteCode = xmlTempNode.Attributes["integrationid"];
							XmlNode xmlSiteName = xmlTempNode.Attributes["name"];
							// check as element
							if (xmlSiteCode == null)
							{
								xmlSiteCode = xmlTempNode.SelectSingleNode("integrationid");
							}
							if (xmlSiteName == null)
							{
								xmlSiteName = xmlTempNode.SelectSingleNode("name");
							}
							if (xmlSiteCode != null && xmlSiteName != null)
							{
								string sSiteCode = xmlSiteCode.InnerText.Trim();
								string sSiteName = xmlSiteName.InnerText.Trim();
								// Duplicates will not be added
								if (!sitecodes.ContainsKey(sSiteCode))
								{
									try
									{
										sitecodes.Add(sSiteCode, sSiteName);
									}
									catch
									{
									}
								}
							}
						}
					}
				}
				else
				{
					// Duplicates will not be added
					try{ sitecodes.Add(SiteIntegrationID.Trim(), SiteName.Trim()); }
					catch{}
				}
				return sitecodes;
			}
		}

        //
		// Return an array of strings representing the different webrights
		// that this user has.
		public string[] WebRights
		{
			get
			{
				XmlNodeList webrights = userXml.SelectNodes("//webrights/right");
				if (webrights != null)
				{
					int iCount = webrights.Count;
					string[] strArray = new string[iCount];

					for (int i = 0; i < iCount; i++)
					{
						strArray[i] = webrights[i].Attributes["name"].InnerText;
					}
					return strArray;
				}
				return null;
			}
		}

		//
		// Public method that checks if user has web right passed in.
		// Returns true if web right exists, else false.
		public bool HasWebRight(string sWebRight)
		{
			// case sensitive!
			XmlNode xmlNode = userXml.SelectSingleNode("//webrights/right[@name='" + sWebRight + "']");
			return xmlNode == null ? false : true;
		}

		// Profile Information
		public string UserId
		{
			get { return GetXPathInnerText("/@id"); }
		}
		public string Login
		{
			get { return GetXPathInnerText("//profile/login"); }
		}
		public string Culture
		{
			get {return GetXPathInnerText("//profile/culture"); }
		}
		public string CultureInfoCode
		{
			get {return GetXPathInnerText("//profile/cultureInfo"); }
		}
		public string FirstName
		{
			get {return GetXPathInnerText("//profile/firstname"); }
		}
		public string LastName
		{
			get {return GetXPathInnerText("//profile/lastname"); }
		}
		public string TelePhone
		{
			get {return GetXPathInnerText("//profile/telephone"); }
		}
		public string TelephoneExtension
		{
			get {return GetXPathInnerText("//profile/telephoneExtension"); }
		}
		public string Email
		{
			get {return GetXPathInnerText("//profile/email"); }
		}

		// Company Information
		public string VerticalName
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/name");}
		}
		public string VerticalMapName
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/mapname"); }
		}
		public string VerticalSubtype
		{
			get {return GetXPathInnerText("//company/company/verticalmarket/subtype"); }
		}
		public string VerticalSubtypeName
		{
			get{return GetXPathInnerText("//company/company/verticalmarket/subtypename");}
		}
		public string CompanyID
		{
			get {return GetXPathInnerText("//company/@id");}
		}
		public string CompanyName
		{
			get{return GetXPathInnerText("//company/@name");}
		}
		public string CompanyIntegrationID
		{
			get {return GetXPathInnerText("//company/@integrationid");}
		}
		public string SiteID
		{
			get{return GetXPathInnerText("//company/company/@id");}
		}
		public string SiteName
		{
			get{return GetXPathInnerText("//company/company/@name");}
		}
		public string SiteIntegrationID
		{
			get{return GetXPathInnerText("//company/company/@integrationid");}
		}
    }
}
