/*
 * Registers one installed AutoCAD product, identified by a version and a product code, and creates
 * launch shortcuts for it. The constructor reads the product's name and install folder from
 * HKEY_LOCAL_MACHINE. It then reads the shortcut options, the executable, the script and the Start
 * Menu group from the XML configuration. It also derives the Civil 3D or MEP flag from the product
 * code. Write hands the application key to ApplicationsKeyManager and then builds the shortcuts.
 * Delete removes the key and the Start Menu entries in the same order.
 */
namespace Syrofen.Integrator.AutoCAD
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;
	using Microsoft.Win32;
	using IWshRuntimeLibrary;

	public class AutoCADProductDefinition
	{
		//**************************************************************************
		private string m_productName;
		/// <summary>
		/// CreateShortcuts appends m_scriptName to this value without a separator, so the script
		/// path is only well formed when this ends with a backslash.
		/// </summary>
		private string m_installPath;
		/// <summary>
		/// Subfolder under the all-users Programs folder that holds Start Menu links. It comes from
		/// StartMenuGroup, or else from a fixed parent folder plus the product name.
		/// </summary>
		private string m_startMenuGroup;
		/// <summary>
		/// Composite format string whose {0} receives the AutoCAD product name; for Civil 3D that
		/// name has " Imperial" appended.
		/// </summary>
		private string m_shortcutFormat;
		private string m_autoCADProductName;
		/// <summary>
		/// The AcadLocation value; acad.exe and AecBase.dbx are resolved inside this folder.
		/// </summary>
		private string m_autoCADInstallDir;
		/// <summary>
		/// Empty when the Product element has no Exe attribute; the value is only used to locate
		/// the shortcut icon.
		/// </summary>
		private string m_exeName;
		/// <summary>
		/// The version-level Script attribute wins over the product-level one. If neither is set
		/// this stays null, and string concatenation treats it as empty.
		/// </summary>
		private string m_scriptName;

		/// <summary>
		/// Set from two characters of the product code; at most one of the two flags can be true.
		/// </summary>
		private bool m_bIsCivil3D;
		private bool m_bIsMEP;

		/// <summary>
		/// Starts from the constructor argument; the XML can only turn it off, never on.
		/// </summary>
		private bool m_bCreateDesktopShortcuts;
		/// <summary>
		/// Set only by ProgFileShortcut="1"; when true, shortcuts go to the install folder instead
		/// of the Start Menu and desktop.
		/// </summary>
		private bool m_bCreateProgFileShortcuts;

		private AutoCAD.ApplicationsKeyManager m_appKeyManager;

		//**************************************************************************
		public AutoCADProductDefinition (XmlDocument xmlDocument, 
			string autoCADVersion, 
			string productCode, 
			string productName,
			string installPath,
            string shortcutFormat,
			bool createDesktopShortcuts)
		{
			m_installPath = installPath;

			m_shortcutFormat = shortcutFormat;

			m_bCreateDesktopShortcuts = createDesktopShortcuts;

			// For example, version "R18.1" with code "ACAD-1234:409" gives
			// "Software\Autodesk\AutoCAD\R18.1\ACAD-1234:409".
			string prodInstallKeyName = "Software\\Autodesk\\AutoCAD\\"
				+ autoCADVersion
				+ "\\"
				+ productCode;

			// OpenSubKey returns null for a missing key, and then every field keeps its default
			// value.
			RegistryKey acadKey = Registry.LocalMachine.OpenSubKey(prodInstallKeyName);
			if (acadKey != null)
			{
				m_autoCADProductName = (string)acadKey.GetValue("ProductName");
				m_autoCADInstallDir = (string)acadKey.GetValue("AcadLocation");

				m_appKeyManager = new AutoCAD.ApplicationsKeyManager(xmlDocument, autoCADVersion, productCode, m_installPath);

                // check for explicit override of desktop shortcut default 
                XmlNode acadVersionNode = xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Product/AutoCADVersion[@Version='" + autoCADVersion + "']");
                // The configuration must contain an AutoCADVersion element for this version,
                // because the node is cast and used without a null check.
                if (((XmlElement)acadVersionNode).HasAttribute("DesktopShortcut"))
                {
                    // if desktop shortcut is explicitely set to 0, override the arg
                    if (((XmlElement)acadVersionNode).GetAttribute("DesktopShortcut") == "0")
                    {
                        // Only the exact value "0" disables desktop shortcuts; any other value
                        // keeps the argument.
                        m_bCreateDesktopShortcuts = false;
                    }

                   
                }

                // if it is explicitely set to 1, the shortcut is created in the product folder
                if (((XmlElement)acadVersionNode).HasAttribute("ProgFileShortcut"))
                {
                    if (((XmlElement)acadVersionNode).GetAttribute("ProgFileShortcut") == "1")
                    {
                        // Only the exact value "1" enables install-folder shortcuts; absent or
                        // other values leave the flag false.
                        m_bCreateProgFileShortcuts = true;
                    }


                }


                //If there is an exe defined at the product level, get it.  Otherwise leave it empty.
				XmlElement productNode = (XmlElement)xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Product");
				// The Name attribute is later used as the /p profile argument and as the Start
				// Menu subfolder removed on uninstall.
				m_productName = productNode.GetAttribute("Name");

				if (productNode.HasAttribute("Exe"))
				{
					m_exeName = productNode.GetAttribute("Exe");
				}
				else
				{
					m_exeName = string.Empty;
				}

                // script can be specified per version
                if (((XmlElement)acadVersionNode).HasAttribute("Script"))
                {
                    m_scriptName = ((XmlElement)acadVersionNode).GetAttribute("Script");
                }
                else if (productNode.HasAttribute("Script"))
                {
                    m_scriptName = productNode.GetAttribute("Script");
                }

				if (productNode.HasAttribute("StartMenuGroup"))
				{
					m_startMenuGroup = productNode.GetAttribute("StartMenuGroup");
				}
				else
				{
					//This is a bandaid in case there is no 'StartMenuGroup' attribute set.
					m_startMenuGroup = "Bentley\\" + productName;
				}

				// Length above 8 guarantees that characters 7 and 8 exist. For "ACAD-1234:409",
				// Substring(7, 2) is "34", so neither flag is set; "00" marks Civil 3D and "06"
				// marks MEP.
				if (productCode.Length > 8)
				{
					if (productCode.Substring(7, 2) == "00")
					{
						m_bIsCivil3D = true;
					}
					else if (productCode.Substring(7, 2) == "06")
					{
						m_bIsMEP = true;
					}
				}
			}

		}

		//**************************************************************************
		public void Write(ref string exceptions)
		{
			// Application keys are written before the shortcuts are built.
			m_appKeyManager.Write(ref exceptions);
			CreateShortcuts();
		}

		//**************************************************************************
		public void Delete()
		{
			m_appKeyManager.Delete();
			DeleteShortcuts();
		}

		//**************************************************************************
		private void CreateShortcuts()
		{
			SupportLibrary.DebugMessage("AutoCADProductDefinition:CreateShortcuts()");

			// The shortcut always launches acad.exe from the AutoCAD folder; the application's own
			// exe only supplies the icon.
			string exePath = System.IO.Path.Combine(m_autoCADInstallDir, "acad.exe");
			string workingDirectory = m_installPath;
			// For example, install path "C:\App\" and script "start.scr" give /b
			// "C:\App\start.scr".
			string scriptLoadCommand = "/b \"" + m_installPath + m_scriptName + "\"";
			string shortcutName = m_autoCADProductName;

			// Civil 3D gets a placeholder profile, loads AecBase.dbx and starts in UserDataCache
			// with a trailing backslash. Its name is tagged " Imperial" so a Metric twin can be
			// made by text replacement.
			if (m_bIsCivil3D)
			{
				shortcutName = shortcutName + " Imperial";
				scriptLoadCommand = scriptLoadCommand + " /p \"<<C3D_Imperial>>\"";
				scriptLoadCommand = scriptLoadCommand + " /ld \"" + System.IO.Path.Combine(m_autoCADInstallDir, "AecBase.dbx") + "\"";
				workingDirectory = System.IO.Path.Combine(m_autoCADInstallDir, "UserDataCache") + "\\";

			}
			else if (m_bIsMEP)
			{
				// MEP uses the product name as the profile, loads AecBase.dbx and adds /product
				// "MEP".
				scriptLoadCommand = scriptLoadCommand + " /p \"" + m_productName + "\"";
				scriptLoadCommand = scriptLoadCommand + " /ld \"" + System.IO.Path.Combine(m_autoCADInstallDir, "AecBase.dbx") + "\"";
				scriptLoadCommand = scriptLoadCommand + " /product \"MEP\"";
				workingDirectory = System.IO.Path.Combine(m_autoCADInstallDir, "UserDataCache") + "\\";
			}
			else
			{
				scriptLoadCommand = scriptLoadCommand + " /p \"" + m_productName + "\"";
			}



			// For example, the format "{0} - App" with "AutoCAD 2012" gives "AutoCAD 2012 - App".
			string newShortcutName = string.Format(CultureInfo.InvariantCulture, m_shortcutFormat, new object[] { shortcutName });

            // shortcut in the install folder only
			if (m_bCreateProgFileShortcuts)
			{
				// Install-folder shortcuts are exclusive: when chosen, no Start Menu or desktop
				// link is made.
				if (SupportLibrary.IsAuthorizedForWrite(System.IO.Path.Combine(m_installPath, newShortcutName + ".lnk")))
				{
					// The icon is resource index 2 of the application exe. If no Exe attribute is
					// set, m_exeName is empty and Path.Combine yields the install folder itself.
					SupportLibrary.CreateLink(m_installPath, newShortcutName, exePath, scriptLoadCommand, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");
					// create 'Metric' link

					if (m_bIsCivil3D)
					{
						// Replace changes every "Imperial" in the arguments and the name,
						// including any that appear in the paths or product names.
						string metricShortcutCmdLineArgs = scriptLoadCommand.Replace("Imperial", "Metric");
						string metricShortcutName = newShortcutName.Replace("Imperial", "Metric");
						SupportLibrary.CreateLink(m_installPath, metricShortcutName, exePath, metricShortcutCmdLineArgs, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");
					}
				}
			}

            // 'Start Menu' only or 'Start Menu' & 'Desktop'
            else
			{

                // The WSH shell object is used only to resolve the all-users special folders.
                IWshShell WshShell = new WshShell();


                object specialFolder = "AllUsersPrograms";
                string acadShortcutFolder = WshShell.SpecialFolders.Item(ref specialFolder).ToString();
                string appShortcutFolder = Path.Combine(acadShortcutFolder, m_startMenuGroup);

				// Write access is checked only for the main link's path; the Metric link is
				// created under the same check.
				if (SupportLibrary.IsAuthorizedForWrite(System.IO.Path.Combine(appShortcutFolder, newShortcutName + ".lnk")))
				{

					SupportLibrary.CreateLink(appShortcutFolder, newShortcutName, exePath, scriptLoadCommand, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");
					// create 'Metric' start menu link
					if (m_bIsCivil3D)
					{
						string metricShortcutCmdLineArgs = scriptLoadCommand.Replace("Imperial", "Metric");
						string metricShortcutName = newShortcutName.Replace("Imperial", "Metric");
						SupportLibrary.CreateLink(appShortcutFolder, metricShortcutName, exePath, metricShortcutCmdLineArgs, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");
					}
				}

                // desktop shortcut is only created if m_bCreateDesktopShortcuts is true
				specialFolder = "AllUsersDesktop";
				acadShortcutFolder = WshShell.SpecialFolders.Item(ref specialFolder).ToString();
				// Path.Combine with a single argument returns it unchanged, so links go straight
				// onto the all-users desktop.
				appShortcutFolder = Path.Combine(acadShortcutFolder);

				if (SupportLibrary.IsAuthorizedForWrite(System.IO.Path.Combine(appShortcutFolder, newShortcutName + ".lnk")))
				{
                    // An existing desktop link is removed first, so a run with desktop shortcuts
                    // disabled still clears the old main link.
                    SupportLibrary.DeleteLink(appShortcutFolder, newShortcutName);
                    if (m_bCreateDesktopShortcuts)
                    {
                        
                        SupportLibrary.CreateLink(appShortcutFolder, newShortcutName, exePath, scriptLoadCommand, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");

                        // create 'Metric' desktop link
                        if (m_bIsCivil3D)
                        {
                            string metricShortcutCmdLineArgs = scriptLoadCommand.Replace("Imperial", "Metric");
                            string metricShortcutName = newShortcutName.Replace("Imperial", "Metric");
                            SupportLibrary.CreateLink(appShortcutFolder, metricShortcutName, exePath, metricShortcutCmdLineArgs, workingDirectory, System.IO.Path.Combine(m_installPath, m_exeName) + ",2");
                        }
                    }
				}
			}



		}

		//**************************************************************************
		private void DeleteShortcuts()
		{
			// Passes the XML product Name, which names the Start Menu subfolder to delete.
			RemoveProgramGroup(m_productName);
		}

		//**************************************************************************
		private void RemoveProgramGroup(string productName)
		{
			// This uses the all-users Programs folder, the same one creation used.
			IWshShell WshShell = new WshShell();
			object specialFolder = "AllUsersPrograms";
			// Resolves the same group folder that CreateShortcuts writes into.
			string groupPath = Path.Combine(WshShell.SpecialFolders.Item(ref specialFolder).ToString(), m_startMenuGroup);
			string shortcutFolderPath = groupPath + @"\" + productName;

			if (Directory.Exists(groupPath))
			{
				// Rebuilds the exact link name that CreateShortcuts produced, including the "
				// Imperial" suffix for Civil 3D.
				string shortcutName = string.Format(CultureInfo.InvariantCulture, m_shortcutFormat, new object[] { m_bIsCivil3D ? m_autoCADProductName + " Imperial" : m_autoCADProductName });
				SupportLibrary.DeleteLink(groupPath, shortcutName);
				if (m_bIsCivil3D)
				{
					SupportLibrary.DeleteLink(groupPath, shortcutName.Replace("Imperial", "Metric"));
				}
			}

			// The product subfolder is removed with everything in it.
			if (Directory.Exists(shortcutFolderPath))
			{
				Directory.Delete(shortcutFolderPath, true);
			}
			// The group folder is removed only once nothing else is left in it, so groups shared
			// with other products survive.
			if (Directory.Exists(groupPath) && IsDirectoryEmpty(groupPath))
			{
				Directory.Delete(groupPath, true);
			}
		}

		//**************************************************************************
		private bool IsDirectoryEmpty(string directory)
		{
			// Both subfolders and files count, so a group holding only an empty subfolder is not
			// empty.
			return (Directory.GetDirectories(directory).Length == 0 && Directory.GetFiles(directory).Length == 0);
		}
	}
}
