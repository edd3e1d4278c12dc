using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// Simple utility to handle XML node menupulation, parsing, and extraction.
    /// </summary>
    public class XmlUtility
    {
        private string m_XmlString;
        private XmlDocument m_Doc;
        private XPathNavigator m_Nav;
        private bool m_ReadOnly;

        /// <summary>
        /// Create an XmlUtility instance.
        /// </summary>
        /// <param name="xmlString">Data representation in Xml notation.</param>
        public XmlUtility(string xmlString) : this(xmlString, false)
        {

        }

        /// <summary>
        /// Create an XmlUtility instance.
        /// </summary>
        /// <param name="xmlString">Data representation in Xml notation.</param>
        /// <param name="readOnlyFlag">ReadOnly Flag.</param>
        public XmlUtility(string xmlString, bool readOnlyFlag)
        {
            // Null and empty text are rejected before parsing, so callers get BadArgumentException
            // rather than an XmlException.
            if (xmlString == null || xmlString == string.Empty)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }
            m_XmlString = xmlString;
            m_ReadOnly = readOnlyFlag;

            m_Doc = new XmlDocument();
            // External DTDs and entities are not fetched while the text is loaded. Any document
            // that relies on them must be self-contained.
            m_Doc.XmlResolver = null;
            try
            {
                m_Doc.LoadXml(xmlString);
            }
            catch (XmlException ex)
            {
                string msg = StringResourceManager.LocalizedString.GetString("BadXMLFormat");
                // The parser exception is passed as the inner exception so its position details
                // are preserved.
                throw new BadXmlFormatException(msg, ex);
            }
            
            // The navigator is created before the document reference is dropped, and it keeps the
            // parsed tree reachable. In read-only mode, only queries that go through m_Nav still
            // work.
            m_Nav = m_Doc.CreateNavigator();
            if (readOnlyFlag)
            {
                m_Doc = null;
            }
        }
    
        /// <summary>
        /// Get a value indicating whether this instance is read only.
        /// </summary>
        /// <remarks>
        /// When readonly is true, the following methods are not supported and
        /// will throw a ReadOnlyException:
        /// UpdateOrAddRootAttr, UpdateOrAddAttr, AppendFragmentElement, UpdateOrAddElement,
        /// GetNodeListFromXPath.
        /// </remarks>
        public bool IsReadOnly
        {
            get { return m_ReadOnly; }
        }

        /// <summary>
        /// Get the root node name of the xml.
        /// </summary>
        public string DocumentElementName
        {
            get { return GetElementNameFromXPath("/"); }
        }

        /// <summary>
        /// Get XML document which may have been modified.
        /// </summary>
        public string Xml
        {
            // In read-only mode no document is kept, so this returns an empty string rather than
            // the text.
            get { return IsReadOnly ? string.Empty : m_Doc.InnerXml; }
        }

        /// <summary>
        /// Get original XML document.
        /// </summary>
        public string OriginalXml
        {
            // In read-only mode this also returns an empty string, even though the original text
            // is still held.
            get { return IsReadOnly ? string.Empty : m_XmlString; }
        }

        /// <summary>
        /// Update a root element.
        /// </summary>
        /// <param name="attribName">Name of the attribute.</param>
        /// <param name="attribValue">Value of the attribute.</param>
        public void UpdateOrAddRootAttr(string attribName, string attribValue)
        {
            string msg = StringResourceManager.LocalizedString.GetString("ReadOnlyChangeFailure");
            if (IsReadOnly)
            {
                throw new ReadOnlyException(msg);
            }
            // An empty value is accepted and produces an empty attribute, but the name must be
            // non-empty.
            if (attribName == null || attribName == string.Empty || attribValue == null)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }
            if (m_Doc.DocumentElement.Attributes[attribName] == null)
            {
                XmlAttribute newAttr = m_Doc.CreateAttribute(attribName);
                m_Doc.DocumentElement.SetAttributeNode(newAttr);
            }
           // The value is set through the indexer, which is valid because the attribute now exists
           // in both branches.
           m_Doc.DocumentElement.Attributes[attribName].Value = attribValue;
        }

        /// <summary>
        /// Add an attribute to specified node.
        /// </summary>
        /// <param name="elementXPath">Element xpath.</param>
        /// <param name="attribName">Name of the attribute.</param>
        /// <param name="attribValue">Value of the attribute.</param>
        public void UpdateOrAddAttr(string elementXPath, string attribName, string attribValue)
        {
            string msg = StringResourceManager.LocalizedString.GetString("ReadOnlyChangeFailure");
            if (IsReadOnly)
            {
                throw new ReadOnlyException(msg);
            }
            if (elementXPath == null || elementXPath == string.Empty || attribName == null || attribName == string.Empty ||
                attribValue == null)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }

            XmlAttribute attrib = null;
            // The path is evaluated relative to the document element, so "a/b" means a child "a"
            // of the root.
            XmlElement elem = (XmlElement)m_Doc.DocumentElement.SelectSingleNode(elementXPath);
            if (elem == null)
            {
                //Add new element
                elem = m_Doc.DocumentElement;
                foreach (string step in elementXPath.Split('/'))
                {
                    XmlElement child = (XmlElement)elem.SelectSingleNode(step);
                    if (child == null)
                    {
                        child = m_Doc.CreateElement(step);
                        elem.AppendChild(child);
                    }
                    elem = child;
                }
            }
            else
            {
                attrib = elem.Attributes[attribName];
            }
            // For a newly created element, attrib is still null here, so the attribute is always
            // added.
            if (attrib == null)
            {
                attrib = m_Doc.CreateAttribute(attribName);
                elem.SetAttributeNode(attrib);
            }
            elem.Attributes[attribName].Value = attribValue;
        }

        /// <summary>
        /// Add a set of nodes to a specified element.
        /// </summary>
        /// <param name="elementXPath">Element xpath.</param>
        /// <param name="newElementXmlText">The set of new nodes.</param>
        public void AppendFragmentElement(string elementXPath, string newElementXmlText)
        {
            string msg = StringResourceManager.LocalizedString.GetString("ReadOnlyChangeFailure");
            if (IsReadOnly)
            {
                throw new ReadOnlyException(msg);
            }
            // Empty fragment text is allowed and leaves the element unchanged.
            if (elementXPath == null || elementXPath == string.Empty || newElementXmlText == null)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }

            XmlElement elem = (XmlElement)m_Doc.DocumentElement.SelectSingleNode(elementXPath);
            if (elem == null)
            {
                msg = StringResourceManager.LocalizedString.GetString("BadXPathNoElement");
                throw new BadArgumentException(msg);
            }
            XmlDocumentFragment docFrag = m_Doc.CreateDocumentFragment();
            // Setting InnerXml parses the text here, and malformed text throws XmlException. The
            // fragment may hold several top-level nodes, and an empty string appends nothing.
            docFrag.InnerXml = newElementXmlText;
            elem.AppendChild(docFrag);
        }

        /// <summary>
        /// Add a new element to specified element.
        /// </summary>
        /// <remarks>
        /// If the parent element does not exist, an error is thrown.
        /// </remarks>
        /// <param name="elementParentXPath">XPath to the parent element to contain the new element.</param>
        /// <param name="elementXPath">XPath to new element to add.</param>
        /// <param name="newElementText">XML formated text for new element.</param>
        public void UpdateOrAddElement(string elementParentXPath, string elementXPath, string newElementText)
        {
            if (IsReadOnly)
            {
                throw new ReadOnlyException(StringResourceManager.LocalizedString.GetString("ReadOnlyChangeFailure"));
            }
            if (elementParentXPath == null || elementParentXPath == string.Empty ||
                elementXPath == null || elementXPath == string.Empty||
                newElementText == null)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }

            // The "//" prefix finds the first element with this name anywhere in the document. A
            // same-named element under a different parent is updated, and the parent path is only
            // used when no match exists.
            XmlElement elem = (XmlElement)m_Doc.DocumentElement.SelectSingleNode("//" + elementXPath);
            if (elem == null)
            {
                elem = m_Doc.CreateElement(elementXPath);
                XmlElement parent = (XmlElement)m_Doc.DocumentElement.SelectSingleNode("//" + elementParentXPath);
                if (parent == null)
                {
                    string msg = string.Format(StringResourceManager.LocalizedString.GetString("NoParentElementError"),
                                               elementParentXPath);
                    throw new BadElementException(msg);
                }
                parent.AppendChild(elem);

                //Now set the new element's Xml as the InnerXml.
                XmlDocumentFragment docFrag = m_Doc.CreateDocumentFragment();
                docFrag.InnerXml = newElementText;
                elem.AppendChild(docFrag);
            }
            else
            {
                // Setting InnerXml replaces all existing children of the element.
                elem.InnerXml = newElementText;
            }
        }

        /// <summary>
        /// Get the first non-empty Element value from the given node name.
        /// </summary>
        /// <param name="elementName">Name of the elements.</param>
        /// <returns>XML text representing the element.</returns>
        public string GetElementValue(string elementName)
        {
            if (elementName == null)
            {
                throw new BadArgumentException(StringResourceManager.NullArgText);
            }
            // Unlike the other getters, an empty name returns an empty string instead of throwing.
            if (elementName == string.Empty)
            {
                return string.Empty;
            }
            XPathNavigator nav = GetNodeFromXPath("//" + elementName);
            if (nav == null)
            {
                return string.Empty;
            }
            // Value is the concatenated text of all descendant text nodes, trimmed. The first
            // match in document order is used even when its text is empty.
            return nav.Value.Trim(); ;
        }

        /// <summary>
        /// Get XML representing an element denoted by XPath
        /// </summary>
        /// <param name="elementXPath">XPath for an element</param>
        /// <returns>XML text representing the element.</returns>
        public string GetElement(string elementXPath)
        {
            if (elementXPath == null)
            {
                throw new BadArgumentException(StringResourceManager.NullArgText);
            }
            if (elementXPath == string.Empty)
            {
                return string.Empty;
            }

            // If the path selects an attribute or text node, the cast throws InvalidCastException.
            m_Nav.MoveToRoot();
            XmlElement node = (XmlElement)((XmlDocument)m_Nav.UnderlyingObject).DocumentElement.SelectSingleNode(elementXPath);
            if (node == null)
            {
                return string.Empty;
            }
            return node.OuterXml;
        }

        /// <summary>
        /// Get attribute value of the first element.
        /// </summary>
        /// <param name="elementName">Name of desired element.</param>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns>Attribute value, if element or the attribute is not present, an empty string is returned.</returns>
        public string GetAttrValue(string elementName, string attrName)
        {
            if (elementName == null || elementName == string.Empty || attrName == null || attrName == string.Empty)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }

            XPathNavigator nav = GetNodeFromXPath("//" + elementName);
            if (nav == null)
            {
                return string.Empty;
            }
            // The empty namespace URI means only attributes in no namespace match.
            return nav.GetAttribute(attrName, "");
        }

        /// <summary>
        /// Get attribute values of the root element.
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns>Attribute value, if the attribute is not present, an empty string is returned.</returns>
        public string GetRootAttrValue(string attrName)
        {
            if (attrName == null || attrName == string.Empty)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }
            m_Nav.MoveToRoot();
            m_Nav.MoveToChild(XPathNodeType.Element);
            return m_Nav.GetAttribute(attrName, "");
        }

        /// <summary>
        /// Get the number of nodes.
        /// </summary>
        /// <param name="XPathStr">XPath to the set of nodes.</param>
        /// <returns>Number of nodes.</returns>
        public int GetNodeCount(string XPathStr)
        {
            if (XPathStr == null || XPathStr == string.Empty)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }
            XPathNodeIterator nodeList = GetNodesFromXPath(XPathStr);
            return nodeList.Count;
        }

        /// <summary>
        /// Get nodes, given XPath.
        /// </summary>
        /// <param name="XPathStr">string expression following XPath convention.</param>
        /// <returns>List of nodes satisfying conditions of expression.</returns>
        public XmlNodeList GetNodeListFromXPath(string XPathStr)
        {
            if (IsReadOnly)
            {
                throw new ReadOnlyException(StringResourceManager.LocalizedString.GetString("ReadOnlyChangeFailure"));
            }
            if (XPathStr == null || XPathStr == string.Empty)
            {
                throw new BadArgumentException(StringResourceManager.NullEmptyArgText);
            }

            XmlElement root = m_Doc.DocumentElement;
            // The path is evaluated relative to the document element, not the document node.
            return root.SelectNodes(XPathStr);
        }


        #region Private methods.
        private XPathNavigator GetNodeFromXPath(string XPathString)
        {
            XPathNodeIterator iter = GetNodesFromXPath(XPathString);
            // Count walks a clone of the iterator, so MoveNext afterwards still lands on the first
            // node in document order.
            if (iter.Count == 0)
            {
                return null;
            }
            iter.MoveNext();
            return iter.Current;
        }

        private string GetElementNameFromXPath(string XPathString)
        {
            XPathNavigator nav = GetNodeFromXPath(XPathString);
            // The path "/" selects the document node, which has no name. Stepping to its first
            // element child gives the element name.
            if (nav.NodeType == XPathNodeType.Root)
            {
                nav.MoveToChild(XPathNodeType.Element);
            }
            return nav.Name;
        }

        private XPathNodeIterator GetNodesFromXPath(string XPathString)
        {
            // Each query first resets the shared navigator to the document node. This way results
            // do not depend on where an earlier call left it.
            m_Nav.MoveToRoot();
            // A path with invalid syntax throws XPathException here.
            XPathExpression expr = m_Nav.Compile(XPathString);
            return m_Nav.Select(expr);
        }
        #endregion

        /// <summary>
        /// Formats an xml string for readability
        /// </summary>
        /// <param name="xmlText">The xml text to format</param>
        /// <returns>Formatted xml text</returns>
        public static string FormatXmlText(string xmlText)
        {
            StringWriter sw = new StringWriter();
            try
            {
                XmlTextWriter xtw = new XmlTextWriter(sw);
                xtw.Formatting = Formatting.Indented;
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.LoadXml(xmlText);

                XmlNodeList connectorPasswords = xd.SelectNodes("//connectorPassword");
                foreach (XmlNode connectorPassword in connectorPasswords)
                {
                    // The original text is kept only for its length.
                    string asterisksNumber = connectorPassword.InnerText;
                    connectorPassword.InnerText = "*";
                    // The single asterisk is padded to the original length. For example, "secret"
                    // (6 characters) becomes "******". An empty password becomes "*", because
                    // PadLeft never shortens a string.
                    connectorPassword.InnerText = connectorPassword.InnerText.PadLeft(asterisksNumber.Length, '*');
                }

                // WriteContentTo writes every child of the document, including any declaration and
                // comments outside the root.
                xd.WriteContentTo(xtw);
                xtw.Flush();
            }
            catch
            {
                //If the xml is bad, so it cannot be loaded, simply return it so the error case can be handled properly.
                return xmlText;
            }
            finally
            {
                // Closing a StringWriter keeps its buffer, so ToString below still returns the
                // written text.
                sw.Close();
            }
            return sw.ToString();
        }
    }
}
