/*
 * Reads the application-key settings for one AutoCAD version from the installer configuration XML,
 * then writes them to or removes them from the local-machine registry. The constructor does all
 * the XML reading and caches the results in fields, so Write and Delete touch only the registry.
 * Write creates a root key with three values plus one subkey holding one named value, and appends
 * any failure to the caller's text. Delete removes the root key's whole tree and throws on
 * failure.
 */
using System;
using Microsoft.Win32;
using System.Xml;

namespace Syrofen.Integrator.AutoCAD
{
	//----------------------------------------------------------------------
	// This class is used to manage the Applications subkeys of AutoCAD
	//----------------------------------------------------------------------
	public class
	ApplicationsKeyManager
	{
		private string m_regPath;
		private string m_appRootKeyName;
		private string m_description;
		private int m_loadCtrls;
		private string m_loader;
		private string m_subKeyName;
		private string m_keyName;
		private string m_keyValue;

		public ApplicationsKeyManager(XmlDocument xmlDocument, string autoCADVersion, string productCode, string installPath)
		{
			// Registry path under HKLM; for example, version "R17.0" and product code "X" end in
			// "\R17.0\X\Applications".
			m_regPath= "Software\\Autodesk\\AutoCAD\\" + autoCADVersion + "\\" + productCode + "\\Applications";

			// The version is pasted into the XPath as is; if no element matches, versionNode is
			// null and the next line throws.
			XmlNode versionNode= xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Product/AutoCADVersion[@Version='" + autoCADVersion + "']");
			XmlNode appRootNode= versionNode.SelectSingleNode("ApplicationKeys").SelectSingleNode("ApplicationRootKey");
			XmlElement appRootNodeElem= (XmlElement)appRootNode;
			m_appRootKeyName= appRootNodeElem.GetAttribute("RootKeyName");
			m_description= appRootNodeElem.GetAttribute("Description");
			// Plain concatenation, so installPath must already end in a separator, as
			// AutoCADInstaller supplies.
			m_loader= installPath + appRootNodeElem.GetAttribute("Loader");
			// GetAttribute returns an empty string when the attribute is missing, which makes
			// int.Parse throw.
			m_loadCtrls= int.Parse(appRootNodeElem.GetAttribute("LoadCtrls"));
			XmlNode subKeyNode= appRootNode.SelectSingleNode("Subkey");

			XmlElement subKeyNodeElem= (XmlElement)subKeyNode;
			m_subKeyName= subKeyNodeElem.GetAttribute("Name");

			// Only the first Command element in the document is taken, whichever version is being
			// built.
			XmlNode commandNode= xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Commands/Command");
			XmlElement commandNodeElem= (XmlElement) commandNode;
			m_keyName= commandNodeElem.GetAttribute("Name");
			m_keyValue= commandNodeElem.GetAttribute("Value");
		}

		//----------------------------------------------------------------------
		// This function writes the Appications subkeys used when loading AutoCAD
		//----------------------------------------------------------------------
		public void Write(ref string exceptions)
		{
			RegistryKey applicationsKey= null;
			RegistryKey appRootKey= null;
			RegistryKey subKey= null;
			try
			{
				// OpenSubKey returns null if the Applications key is absent; the CreateSubKey call
				// then throws and is reported below like any other failure.
				applicationsKey= Registry.LocalMachine.OpenSubKey(m_regPath, true);
				appRootKey = applicationsKey.CreateSubKey(m_appRootKeyName);

				appRootKey.SetValue("Description", m_description);
				// An int is stored as a DWORD value.
				appRootKey.SetValue("LoadCtrls", m_loadCtrls);
				appRootKey.SetValue("Loader", m_loader);

				subKey = appRootKey.CreateSubKey(m_subKeyName);
				subKey.SetValue(m_keyName, m_keyValue);
			}
			catch (Exception )
			{
				// The failure is appended rather than rethrown, so the caller's loop goes on to
				// the remaining versions.
				exceptions += "\nError writing Applications subkey:" + m_appRootKeyName;
			}
			finally
			{
				if (subKey != null) subKey.Close();
				if (appRootKey != null) appRootKey.Close();
				if (applicationsKey != null) applicationsKey.Close();
			}
		}

		//----------------------------------------------------------------------
		// This function deletes the Appications subkeys used when loading AutoCAD
		//----------------------------------------------------------------------
		public void Delete()
		{
			RegistryKey applicationsKey= null;
			try
			{
				applicationsKey= Registry.LocalMachine.OpenSubKey(m_regPath, true);
				if (SupportLibrary.SubKeyExists(m_appRootKeyName, applicationsKey))
				{
					applicationsKey.DeleteSubKeyTree(m_appRootKeyName);
				}
			}
			catch (Exception)
			{
				// Unlike Write, this throws, so the uninstall loop stops at the first failing
				// version.
				throw new ApplicationException("Error deleting applications subkey: " + m_appRootKeyName);
			}
			finally
			{
				if (applicationsKey != null) applicationsKey.Close();
			}
		}
	}
}
