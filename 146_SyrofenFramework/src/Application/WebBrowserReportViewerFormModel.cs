/*
 * Tracks an XML report file and the XSLT stylesheet used to render it, and remembers the
 * stylesheet given at construction as the default. ChangeXSLTPath rewrites the stylesheet
 * reference inside the XML file and saves it back. WriteHtmlFile applies the current stylesheet to
 * produce an HTML file, and Close deletes the XML file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
	public class WebBrowserReportViewerFormModel : SyrofenFormModel
	{
		private string m_strDefaultXSLTPathFileName;
		private string m_strXMLPathFileName;

		private string m_strXSLTPathFileName;

		public WebBrowserReportViewerFormModel(IApplicationModel aapplicationModel, string astrXMLPathFileName, string astrXSLTPathFileName)
			:base("WebBrowserReportViewerFormModel", aapplicationModel)
		{
			m_strXMLPathFileName = astrXMLPathFileName;
			m_strXSLTPathFileName = astrXSLTPathFileName;
			m_strDefaultXSLTPathFileName = astrXSLTPathFileName;
		}

		public void Close()
		{
			try
			{
				// Deletion errors are swallowed, so Close never throws.
				if(File.Exists(XMLPathFileName))
				{
					File.Delete(XMLPathFileName);
				}
			}
			catch
			{
			}
		}

		public void ChangeXSLTPath(string astrXSLTPathFileName)
		{
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading does not fetch external resources that the XML refers to.
            xmldoc.XmlResolver = null;
            
            xmldoc.Load(XMLPathFileName);
			// The start skips the six characters href=" to reach the path, and the end sits just
			// past the first ".xsl". For href="c:\r\a.xsl" the substring is c:\r\a.xsl. Replace
			// then swaps every occurrence of that text in the document, not just the one in the
			// reference.
			int iStartIndex = xmldoc.InnerXml.IndexOf("href=") + 6;
			int intEndIndex = xmldoc.InnerXml.IndexOf(".xsl") + 4;
			int intLength = intEndIndex - iStartIndex;

			string stringCurrentXSLTPathFileName = xmldoc.InnerXml.Substring(iStartIndex, intLength);
			xmldoc.InnerXml = xmldoc.InnerXml.Replace(stringCurrentXSLTPathFileName, astrXSLTPathFileName);
			xmldoc.Save(XMLPathFileName);

			m_strXSLTPathFileName = astrXSLTPathFileName;
		}

		/// <summary>
		/// Reads the XML and the current XSLT path at call time, and overwrites the output file if
		/// it already exists.
		/// </summary>
		public void WriteHtmlFile(string astrOutputFileName) 
        {
            // Load XSLT document
            XslCompiledTransform xslt = new XslCompiledTransform();
            XPathDocument myXPathDocument = new XPathDocument(XMLPathFileName);
            xslt.Load(XSLTPathFileName);
            using (StreamWriter htmlFile = new StreamWriter(astrOutputFileName, false))
            {
                // Do the transform
                xslt.Transform(myXPathDocument, null, htmlFile);
            }
        }
		
		public string DefaultXSLTFileName
		{
			get
			{
				return m_strDefaultXSLTPathFileName;
			}
		}

		public string InitialDefaultXSLTDirectory
		{
			get
			{
				return Path.GetDirectoryName(m_strDefaultXSLTPathFileName);
			}
		}

		public string XMLPathFileName
		{
			get
			{
				return m_strXMLPathFileName;
			}
		}

		public string XSLTPathFileName
		{
			get
			{
				return m_strXSLTPathFileName;
			}
			set
			{
				m_strXSLTPathFileName = value;
			}
		}

	}
}
