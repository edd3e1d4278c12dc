using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using IWshRuntimeLibrary;

namespace Syrofen.Integrator
{
	/// <summary>
	/// Everything that's shops do with managing MicroStation would go into a class like this.
	/// Things like install/uninstall, get MicroStation version, create shortcuts, etc.
	/// </summary>
	public class MicrostationIntegrator : IIntegrator
	{
		#region private data members

		protected string	m_sPlatformName = "MicroStation V8i";
		protected string	m_sPlatformExe = "ustation.exe";
		protected string	m_sPlatformIcon = ",1";
		private string		m_sPlatformExecutablePath = String.Empty;
		private string		m_sPlatformExecutableName = String.Empty;
		private MicrostationVersion m_microstationVersion = MicrostationVersion.v08117;
		private string		m_sVersion = String.Empty;
		private string		m_sProductName = String.Empty;
		private string		m_sShortcutFormat = String.Empty;
		private string		m_sStartMenuGroup = String.Empty;
		private string		m_sWorkspacePath = String.Empty;

		#endregion

		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sVersion">The product version to be found.</param>
		/// <param name="shortcutFormat">The format of the name being generated for shortcuts.</param>
		/// <param name="startMenuGroup">The Start menu group name.</param>
		/// <param name="productName">The product name.</param>
		public MicrostationIntegrator(string sVersion, string shortcutFormat, string startMenuGroup, string productName)
			: this(sVersion, shortcutFormat, startMenuGroup, productName, MicrostationVersion.v08117)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sVersion">The product version to be found.</param>
		/// <param name="shortcutFormat">The format of the name being generated for shortcuts.</param>
		/// <param name="startMenuGroup">The Start menu group name.</param>
		/// <param name="productName">The product name.</param>
		/// <param name="mstnVersion">The Microstation Version (ie: V8i or V8XM)</param>
		public MicrostationIntegrator(string sVersion, string shortcutFormat, string startMenuGroup, string productName, MicrostationVersion mstnVersion)
		{
			m_sShortcutFormat = shortcutFormat;
			m_sStartMenuGroup = startMenuGroup;
			m_sProductName = productName;
			m_microstationVersion = mstnVersion;
			// Decide on the microstation.exe or Microstation.exe
			if(m_microstationVersion == MicrostationVersion.v0821)
				m_sPlatformExe = "Microstation.exe";

				// open our product key
			RegistryKey key=null;
			try
			{
				// The override in PowerCivilIntegrator runs from here, after the v0821 exe choice
				// above, and overwrites m_sPlatformName, m_sPlatformExe and m_sPlatformIcon, so a
				// derived class's values win over the V8i defaults.
				key = GetProductRegKey(sVersion);
				if (key != null)
				{
					StringCollection sVals = new StringCollection();
					// Value names are lowered so the checks below match regardless of registry
					// casing; the GetValue calls still use the stored names.
					foreach (string sValue in key.GetValueNames())
						sVals.Add(sValue.ToLowerInvariant());

					// extract our platform folder
					if (sVals.Contains(@"programpath"))
					{
						m_sPlatformName = key.GetValue(@"DisplayProductName", string.Empty).ToString();
						// Drops the vendor word so the shortcut name built from m_sShortcutFormat
						// reads as the bare product; if DisplayProductName is absent the platform
						// name becomes empty.
						m_sPlatformName = m_sPlatformName.Replace(@"Bentley", "").Trim();
						
						m_sPlatformExecutablePath = key.GetValue(@"ProgramPath", string.Empty).ToString();
						// The executable name is built before the path is normalised, so a
						// ProgramPath ending in a separator still yields a folder without the
						// trailing slash.
						m_sPlatformExecutableName = Path.Combine(m_sPlatformExecutablePath, m_sPlatformExe);
						m_sPlatformExecutablePath = Path.GetDirectoryName(m_sPlatformExecutableName);
					}

					// extract our workspace folder
					if (sVals.Contains(@"workspacepath"))
					{
						m_sWorkspacePath = key.GetValue(@"WorkspacePath", string.Empty).ToString();
						// GetFullPath resolves relative or mixed separators; an empty
						// WorkspacePath value makes it throw, and the finally still closes the
						// key.
						m_sWorkspacePath = Path.GetFullPath(m_sWorkspacePath);
					}

					// extract product version
					if (sVals.Contains(@"version"))
						m_sVersion = key.GetValue(@"Version", string.Empty).ToString();
				}
			}
			finally
			{
				// close it up
				if( key != null )
					key.Close();
			}
		}

		#endregion

		#region IIntegrator

		/// <summary>
		/// Do the actual installation.
		/// </summary>
		/// <param name="currentPath"></param>
		/// <param name="iconPath"></param>
		/// <param name="bCreateDesktopShortcut"></param>
		public void Integrate(string currentPath, string iconPath, bool bCreateDesktopShortcut)
		{
			string ProductArgument = String.Empty;
			string ProductConfigFile = String.Empty;
			string ProductUserFile = String.Empty;
			string ProductProjectFile = String.Empty;
			string UserFileVersionLine = String.Empty;
			string UserFileSoftwareLineLine = String.Empty;

				// shortcut argument selecting the product workspace
			ProductArgument = (m_microstationVersion == MicrostationVersion.v0821 ? "\"-wp" : "\"-wu") + m_sProductName + "\"";

				// constructing configuration files
			ProductConfigFile = m_sProductName + ".cfg";    //powercivilaa.cfg;
			ProductUserFile = m_sProductName + ".ucf";      //powercivilaa.ucf;
			ProductProjectFile = m_sProductName + ".pcf";   //powercivilaa.pcf;
			
			UserFileVersionLine = "MS" + m_sProductName.ToUpper() + "_APPVER =";		//  MSPOWERCIVILAA_APPVER = 08.01
         UserFileSoftwareLineLine =  "MS" + m_sProductName.ToUpper() + "_APPDIR =";		//  MSPOWERCIVILAA_APPDIR = C:/Program
                                                                                    //  Files (x86)/Bentley/PowerCivil for Americas V8i/

			// build source and target file paths
			string sourceFile = Path.Combine(currentPath, ProductConfigFile);
			// Nothing is installed unless the product .cfg exists next to the installer;
			// ProductArgument is never empty here, so only the file check decides.
			if (ProductArgument.Length > 0 && File.Exists(sourceFile))
			{
					// edit the Product config file we build on the spot
				UpdatePathInCfgFile(sourceFile, m_sProductName);
				
				// build program file path
				string programPath = Path.Combine(m_sPlatformExecutablePath, m_sPlatformExe);
				
				// establish the shortcut path
				string shortcutPath = string.Format(CultureInfo.InvariantCulture, m_sShortcutFormat, m_sPlatformName);

					// Create application shortcuts in Start menu
					// get system's shortcut path
				WshShell shell = new WshShell();
				object sPath = @"AllUsersPrograms";
				// Start menu links go into a group folder under the all-users Programs folder, so
				// writing them needs rights over the all-users profile.
				string link_path = Path.Combine(shell.SpecialFolders.Item(ref sPath).ToString(), m_sStartMenuGroup);

					// create a complete link
				SupportLibrary.CreateLink(link_path, shortcutPath, programPath, ProductArgument, m_sPlatformExecutablePath, iconPath + m_sPlatformIcon);
				SupportLibrary.DebugMessage("Integrate() " + m_sPlatformName + " / creating shortcuts in Start menu");

					// remove all previous desktop links //
				sPath = @"AllUsersDesktop";
				link_path = shell.SpecialFolders.Item(ref sPath).ToString();
				// The desktop link is always deleted first, so turning the desktop option off on a
				// reinstall removes a link left by an earlier run.
				SupportLibrary.DeleteLink(link_path, shortcutPath);

				if (bCreateDesktopShortcut)
				{
						// Create application shortcuts on desktop
					SupportLibrary.CreateLink(link_path, shortcutPath, programPath, ProductArgument, m_sPlatformExecutablePath, iconPath + m_sPlatformIcon);
					SupportLibrary.DebugMessage("Integrate() " + m_sPlatformName + " / creating shortcuts on desktop");
				}


				// copy main configuration file - cfg
				string targetFile = Path.Combine(m_sPlatformExecutablePath, Path.Combine(@"config\appl", ProductConfigFile));
				if (File.Exists(sourceFile))
				{
						// create target folder
					SupportLibrary.CreateDirectory(Path.GetDirectoryName(targetFile));

						// open our source file
					File.Copy(sourceFile, targetFile, true);
					SupportLibrary.DebugMessage("Integrate() " + m_sPlatformName + " / updated config file: " + targetFile);
				}

				// copy user config file
				sourceFile = Path.Combine(currentPath, ProductUserFile);
				// The user file is copied only when none exists, so a user's edited .ucf is kept;
				// the line patching below still runs on it every time.
				targetFile = Path.Combine(m_sWorkspacePath, Path.Combine(@"Users", ProductUserFile));
				if (File.Exists(sourceFile))
				{
						// create target folder
					if (!File.Exists(targetFile))
					{
						SupportLibrary.CreateDirectory(Path.GetDirectoryName(targetFile));
						// open our source file
						File.Copy(sourceFile, targetFile, true);
						SupportLibrary.DebugMessage("Integrate() " + m_sPlatformName + " / updated user file: " + targetFile);
					}

					if (File.Exists(targetFile))
					{
						TextReader tr = File.OpenText(targetFile);
						StringCollection sc = new StringCollection();
						while (tr.Peek() >= 0)
						{
							sc.Add(tr.ReadLine());
								// set version line
							if (sc[sc.Count - 1].StartsWith(UserFileVersionLine))
								sc[sc.Count - 1] = UserFileVersionLine + " 8" + m_sVersion.Substring(2, 2);
							// Points the application folder variable at the folder the installer
							// runs from, so the user file follows the add-on's current location.
							if (sc[sc.Count - 1].StartsWith(UserFileSoftwareLineLine))
								sc[sc.Count - 1] = UserFileSoftwareLineLine + " " + currentPath;
   
								// comment out GeoGraphics checking, so not to warn users when GG is not installed
							if (sc[sc.Count - 1].StartsWith("        %error Unable to locate required GeoGraphics"))
								sc[sc.Count - 1] = "#" + sc[sc.Count - 1];
						}
						tr.Close();

						// The reader is closed before CreateText truncates the same file;
						// reversing the order fails on the sharing lock.
						TextWriter tw = File.CreateText(targetFile);
						for (int i = 0; i < sc.Count; i++)
							tw.WriteLine(sc[i]);
						tw.Close();
					}
				}

				// Copy PowerCivil Project Manager Support File - PCF - No need for ProjectWise Workspaces for Microstation 08.2-
				// Now lets copy the projectwise project file over to the workspace project folder, overwriting
				// with whatever was there before. Workspace must have already been migrated.
				if (ProductProjectFile.Length > 0)
				{
					// build source and target file paths
					sourceFile = Path.Combine(currentPath, ProductProjectFile);
					// The v0821 layout keeps project files directly under Projects; older versions
					// use Projects\Examples. Uninstall uses the same choice and must stay in step.
					targetFile = Path.Combine(m_sWorkspacePath, Path.Combine(m_microstationVersion == MicrostationVersion.v0821 ? @"Projects" : @"Projects\Examples", ProductProjectFile));
					if (File.Exists(sourceFile))
					{
						// create target folder
						SupportLibrary.CreateDirectory(Path.GetDirectoryName(targetFile));
						// Creates the project's own folder tree with dgn, out and printprep
						// subfolders; Uninstall deletes only the .pcf and leaves these folders and
						// the user .ucf in place.
						SupportLibrary.CreateDirectory(Path.Combine(Path.GetDirectoryName(targetFile), m_sProductName));
						SupportLibrary.CreateDirectory(Path.Combine(Path.GetDirectoryName(targetFile), m_sProductName + @"\dgn"));
						SupportLibrary.CreateDirectory(Path.Combine(Path.GetDirectoryName(targetFile), m_sProductName + @"\out"));
						SupportLibrary.CreateDirectory(Path.Combine(Path.GetDirectoryName(targetFile), m_sProductName + @"\printprep"));

						// open our source file
						File.Copy(sourceFile, targetFile, true);
						SupportLibrary.DebugMessage("Integrate() " + m_sPlatformName + " / updated config file: " + targetFile);
					}
				}
			}
		}

		/// <summary>
		/// Uninstall our installed package.
		/// </summary>
		public void Uninstall()
		{
			string ProductConfigFile = String.Empty;
			string ProductUserFile = String.Empty;
			string ProductProjectFile = String.Empty;

			ProductConfigFile = m_sProductName + ".cfg";		//powercivilaa.cfg;
			ProductUserFile = m_sProductName + ".ucf";			//powercivilaa.ucf;
			ProductProjectFile = m_sProductName + ".pcf";		//powercivilaa.pcf;

			if (ProductConfigFile.Length > 0)
			{
					// construct shortcut path
				string shortcutPath = string.Format(CultureInfo.InvariantCulture, m_sShortcutFormat, m_sPlatformName);

					// get system's shortcut path
				WshShell shell = new WshShell();
				// Integrate creates links under "AllUsersPrograms", so this looks under the
				// same special folder.
				object sPath = @"AllUsersPrograms";
				string link_path = Path.Combine(shell.SpecialFolders.Item(ref sPath).ToString(), m_sStartMenuGroup);

				// remove links
				SupportLibrary.DeleteLink(link_path, shortcutPath);

				// remove all previous desktop links
				sPath = @"AllUsersDesktop";
				link_path = shell.SpecialFolders.Item(ref sPath).ToString();
				SupportLibrary.DeleteLink(link_path, shortcutPath);

					// get our target file path
				string targetFile = Path.Combine(m_sPlatformExecutablePath, Path.Combine(@"config\appl", ProductConfigFile));
				if (File.Exists(targetFile))
					File.Delete(targetFile);	// get rid of cfg file

				if (ProductProjectFile.Length > 0)
				{
					// get our target file path
					targetFile = Path.Combine(m_sWorkspacePath, Path.Combine(m_microstationVersion == MicrostationVersion.v0821 ? @"Projects" : @"Projects\Examples", ProductProjectFile));
					if (File.Exists(targetFile))
						File.Delete(targetFile);	// get rid of PCF file
				}
			}
		}

		/// <summary>
		/// Get the executable path.
		/// </summary>
		public string PlatformExecutablePath
		{
			get
			{
				return m_sPlatformExecutablePath;
			}
		}

		/// <summary>
		/// Get the route to the platform executable.
		/// </summary>
		public string PlatformExecutableName
		{
			get
			{
				return m_sPlatformExecutableName;
			}
		}
		
		/// <summary>
		/// Get the name of our platform. Sometimes it's different depending on the product.
		/// </summary>
		public string PlatformName
		{
			get
			{
				return m_sPlatformName;
			}
		}

		/// <summary>
		/// Get whether we were able to find a valid MicroStation installation.
		/// </summary>
		public bool Valid
		{
			get
			{
				// A valid install needs both the executable and the workspace folder; the
				// constructor leaves either empty when its registry value is missing, so callers
				// should check this before Integrate or Uninstall.
				return File.Exists(m_sPlatformExecutableName) && Directory.Exists(m_sWorkspacePath);
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Find the MicroStation registration key.
		/// HKLM\SOFTWARE\Bentley\MicroStation\08.XX (32-bit version)
		/// </summary>
		/// <param name="sVersion"></param>
		/// <returns></returns>
		public virtual RegistryKey GetProductRegKey(string sVersion)
		{
			// Opened read-only; returns null when the version key does not exist, which leaves
			// every path empty.
			return Registry.LocalMachine.OpenSubKey(string.Format(CultureInfo.InvariantCulture,
				@"SOFTWARE\Bentley\MicroStation\{0}", sVersion), false);
		}

		#endregion

		#region internal utilities

		/// <summary>
		/// Write the MS_PCN_ROOTDIR to the file.
		/// </summary>
		/// <param name="sourceFile"></param>
		/// <param name="productName"></param>
		private void UpdatePathInCfgFile(string sourceFile, string productName)
		{
			// open our file
			string[] lines = File.ReadAllLines(sourceFile);
			// For product name "abc" the key is "MS_ABC_ROOTDIR"; ToUpper follows the current
			// culture, unlike the invariant formatting used elsewhere.
			string lookupString = @"MS_" + productName.ToUpper() + "_ROOTDIR";
			// find our product root directory
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].StartsWith(lookupString))
				{
					// Config files take forward slashes and the trailing slash marks a folder, for
					// example C:\Add\abc.cfg gives "MS_ABC_ROOTDIR = C:/Add/". Only the first
					// match is rewritten.
					lines[i] = lookupString + " = " + Path.GetDirectoryName(sourceFile).Replace("\\", "/") + "/";
					break;
				}
			}
			// The source file is rewritten in place before it is copied, so the install folder
			// must be writable.
			File.WriteAllLines(sourceFile, lines);
		}

		#endregion
	}

	internal class PowerCivilIntegrator : MicrostationIntegrator
	{
		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sVersion">The product version to be found.</param>
		/// <param name="shortcutFormat">The format of the name being generated for shortcuts.</param>
		/// <param name="startMenuGroup">The Start menu group name.</param>
		/// <param name="productName">The product name.</param>
		public PowerCivilIntegrator(string sVersion, string shortcutFormat, string startMenuGroup, string productName)
			: base(sVersion, shortcutFormat, startMenuGroup, productName)
		{
		}
		#endregion

		#region public methods

		/// <summary>
		/// Get our registry key. Either 32-bit or 64-bit if possible.
		/// HKLM\SOFTWARE\Bentley\PowerCivil\08.XX (both x86 and x64)
		/// HKLM\SOFTWARE\Wow6432Node\Bentley\PowerCivil\08.XX (64-bit only)
		/// </summary>
		/// <param name="sVersion">The product version to be found.</param>
		/// <returns></returns>
		public override RegistryKey GetProductRegKey(string sVersion)
		{
			SupportLibrary.DebugMessage("PowerCivilIntegrator:GetProductRegKey version" + sVersion);
			// These fields are set here because the base constructor calls this virtual method
			// before the derived constructor body runs.
			m_sPlatformName = "PowerCivil for Americas V8i";
			m_sPlatformExe = "PowerCivil.exe";
			m_sPlatformIcon = ",3";
			return Registry.LocalMachine.OpenSubKey(string.Format(CultureInfo.InvariantCulture,
				@"SOFTWARE\Bentley\PowerCivil\{0}", sVersion), false);
		}

		#endregion
	}
}
