/*
 * Loads the installer configuration XML and builds one version definition for each AutoCADVersion
 * Version attribute. Install writes every definition and gathers failure text in Exceptions.
 * Uninstall deletes each definition and then removes links.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace Syrofen.Integrator.AutoCAD
{
	public class
	AutoCADInstaller
	{
		private ArrayList m_autoCADVersions;
		private string m_Exceptions= string.Empty;

		public AutoCADInstaller(	string sourcePath, 
									string shortcutFormat,
									bool createDesktopShortcuts,
									string culture,
									string shortcutFile)
		{	
			XmlDocument xmlDocument = new XmlDocument();
			XmlTextReader reader = new XmlTextReader(sourcePath);
			// With a null resolver, external DTDs and entities in the file are not fetched.
			reader.XmlResolver = null;
			xmlDocument.Load(reader);

			SupportLibrary.DebugMessage(@"AutoCADInstaller:AutoCADInstaller");

			// set the directory the DLLs were installed to	
			string installPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\";

			m_autoCADVersions = new ArrayList();

			XmlElement productNode = (XmlElement) xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Product");
			string product = productNode.GetAttribute("Name");
			// The XPath is absolute, so productNode only supplies the document; versions come in
			// document order.
			XmlNodeList nodeList = productNode.SelectNodes("/AutoCADInstallerConfiguration/Product/AutoCADVersion/@Version");
			foreach (XmlNode node in nodeList)
			{
				m_autoCADVersions.Add(new AutoCADVersionDefinition(xmlDocument, node.Value, product, installPath, shortcutFormat, createDesktopShortcuts, culture, shortcutFile));
			}
		}

		public void Install()
		{
			// Write reports errors through the shared string instead of throwing, so read
			// Exceptions after this loop.
			for (int i= 0; i< m_autoCADVersions.Count; i++)
			{
				((AutoCADVersionDefinition)m_autoCADVersions[i]).Write(ref m_Exceptions);
			}
		}

		public void Uninstall()
		{
			// Delete throws on failure, which skips the remaining versions and RemoveLinks.
			for (int i= 0; i< m_autoCADVersions.Count; i++)
			{
				((AutoCADVersionDefinition)m_autoCADVersions[i]).Delete();
			}

			SupportLibrary.RemoveLinks();
		}

		public string Exceptions
		{
			get
			{
				// Stays empty until a Write fails and keeps growing across repeated Install calls.
				return m_Exceptions;
			}
		}
	}
}
