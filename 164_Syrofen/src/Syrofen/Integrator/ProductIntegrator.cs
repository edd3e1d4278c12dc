using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;

namespace Syrofen.Integrator
{
	/// <summary>
	/// This class handles the integration of the product across supported platforms.
	/// </summary>
	public class
	ProductIntegrator
	{
		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *
		#region " Data "

		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *

		/// <summary>Indicates the current status of the integration process.</summary>
		private string	m_sStatus					= string.Empty;

		/// <summary>The installation directory of the application.</summary>
		private string	m_sInstallDir				= string.Empty;

		/// <summary>All the integratable platforms detected.</summary>
		private ArrayList	m_platforms;

		/// <summary>The executable file name of the application.</summary>
		private string	m_sExeName					= string.Empty;

		/// <summary>Flag to enable ArcGIS integration.</summary>
		private bool	m_bArcGIS					= false;

		/// <summary>Flag to enable ArcGIS extension integration.</summary>
		private bool	m_bArcGISExt				= false;

		/// <summary>The MicroStation version to integrate.</summary>
		private MicrostationVersion	 m_microstationVersion;

		/// <summary>The PowerCivil for Americas version to integrate.</summary>
		private PowerCivilUSVersion	 m_powerCivilUsVersion;

		/// <summary>Flag to perform uninstall.</summary>
		private bool	m_bUninstall				= false;

		/// <summary>Flag to indicate to create a desktop shortcut during integration.</summary>
		private bool	m_bCreateDesktopShortcut	= false;

		/// <summary>A descriptive name of the application.</summary>
		private string	m_sName						= string.Empty;

		/// <summary>The shortcut name format from the command line argument.</summary>
		private string	m_sShortcutFormat			= string.Empty;

		/// <summary>The Start Menu Group from the command line argument.</summary>
		private string	m_sStartMenuGroup			= string.Empty;

		/// <summary>The culture name from the command line argument.</summary>
		private string	m_sCultureName				= string.Empty;

		/// <summary>The version of AutoCAD to integrate.</summary>
		private string	m_sAutoCADVersion			= string.Empty;

		#endregion

		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *
		#region " Construction "

		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *

		/// <summary>
		/// This is used to abstract the integration cleanly.
		/// </summary>
		public ProductIntegrator(string[] sArgs)
		{
			// parse the command line arguments
			for(int i = 0; i < sArgs.Length; i++)
			{
				//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
				// All Application
				//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

				switch (sArgs[i].ToUpper(CultureInfo.InvariantCulture))
				{
					// Value switches read sArgs[i + 1] without advancing i, so the value is also
					// tested as a switch on the next pass; a value spelled like a switch, such as
					// "/R", would also take effect.
					case "/INSTALLDIR":
					case "/I":
						if (i+1 < sArgs.Length)
						{
							// A directory that doesn't exist is ignored, and the default below
							// (the directory of this executable) is used instead.
							if (Directory.Exists(sArgs[i + 1]))
								m_sInstallDir = Path.GetFullPath(sArgs[i + 1]);
						}
						break;

					case "/EXENAME":
					case "/E":
						if (i+1 < sArgs.Length)
						{
							m_sExeName = sArgs[i + 1];
						}
						break;
				
					case "/NAME":
					case "/N":
						if (i + 1 < sArgs.Length)
						{
							m_sName = sArgs[i + 1];
						}
						break;

					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// ArcGIS Integration
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

					case "/GIS":
						// A bare /GIS registers ArcMap without the extension; /GISEXT below also
						// sets m_bArcGIS, so either switch alone is enough.
						m_bArcGIS = true;
						break;

					case "/GISEXT":
						m_bArcGIS = true;
						m_bArcGISExt = true;
						break;

					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// AutoCAD Integration
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
				
					case "/ACAD":
						if (i + 1 < sArgs.Length)
						{
							m_sAutoCADVersion = sArgs[i + 1];
						}
						break;
					
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// MicroStation Integration
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

					case "/MS811":
						// Only the last MicroStation switch counts; an earlier one is overwritten.
						m_microstationVersion = MicrostationVersion.v0811;
						break;

					case "/MS8117":
						m_microstationVersion = MicrostationVersion.v08117;
						break;
					
					case "/MS821":
						m_microstationVersion = MicrostationVersion.v0821;
						break;

					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// PowerCivil for Americas Integration
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

					case "/PWCUS811":
						m_powerCivilUsVersion = PowerCivilUSVersion.v0811;
						break;

					case "/PWCUS8117":
						m_powerCivilUsVersion = PowerCivilUSVersion.v08117;
						break;
					
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// Uninstall Options
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

					case "/REMOVE":
					case "/R":
						// /REMOVE only picks UninstallAll over IntegrateAll; detection runs the
						// same way for both, so the same platform switches must be passed to
						// remove what was added.
						m_bUninstall = true;
						break;

					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
					// Miscellaneous Options
					//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

					case "/FORMAT":
					case "/F":
						if (i + 1 < sArgs.Length)
						{
							m_sShortcutFormat = sArgs[i + 1];
						}
						break;
					
					case "/GROUP":
					case "/G":
						if (i + 1 < sArgs.Length)
						{
							m_sStartMenuGroup = sArgs[i + 1];
						}
						break;
					
					case "/CULTURE":
					case "/C":
						if (i + 1 < sArgs.Length)
						{
							m_sCultureName = sArgs[i + 1].Trim();
						}
						break;
					
					case "/DESKLINK":
					case "/D":
						if (i + 1 < sArgs.Length)
						{
							// Use == or != here because the InnoSetup parameter is 0 or 1.
							if (sArgs[i + 1].Trim() != "0")
								m_bCreateDesktopShortcut = true;
						}
						break;
					
					case "/SHORTCUTFILE":
					case "/S":
						if (i + 1 < sArgs.Length)
						{
							// this must be run prior to calling the SupportLibrary.DebugMessage function
							SupportLibrary.SetIniFilename(sArgs[i + 1].Trim());
						}
						break;
					
					case "/DEBUG":
						SupportLibrary.SetDebug();
						break;
				}
			}
        
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
			// Parameters that need defaults if not set by an argument
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

			if (m_sInstallDir.Length == 0)
				m_sInstallDir = Path.GetDirectoryName(Application.ExecutablePath);

			// The name is the only required switch; the shortcut format, Start Menu group and
			// language folder paths are built from it.
			if(m_sName.Length == 0)
				throw new ApplicationException("There was a problem integrating.  The product name argument is missing.");

			// For example, a name of "Survey" gives "Survey for {0}", with {0} left for each
			// integrator to fill.
			if(m_sShortcutFormat.Length == 0)
				m_sShortcutFormat = m_sName + " for {0}";

			if(m_sStartMenuGroup.Length == 0)
				m_sStartMenuGroup = @"Bentley\" + m_sName;
			
			// This must follow the defaults above, because the integrators are constructed with
			// the shortcut format, group and name.
			BuildIntegrationList();	
			
			if (m_bUninstall)
				UninstallAll();
			else
				IntegrateAll();
		}

		#endregion

		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *
		#region " Private Methods "

		//  *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  *  *  *  *
		/// <summary>
		/// Interrogates the system and returns all integratable platforms.
		/// </summary>
		private void BuildIntegrationList()
		{
			SupportLibrary.DebugMessage(@"BuildIntegrationList()");
			m_platforms = new ArrayList();

			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
			// ArcGIS Integration
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

			if (m_bArcGIS)
			{
				IIntegrator integrator = new ArcMapIntegrator(m_sShortcutFormat, m_sStartMenuGroup, m_bArcGISExt);
				if (integrator.Valid)
					m_platforms.Add(integrator);
			}

			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
			// AutoCAD Integration
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

			if (m_sAutoCADVersion.Length > 0)
			{
				AutoCADDetector detector = new AutoCADDetector();

				for (int i=0; i < detector.InstalledProducts.Count; i++)
				{
					AutoCADProduct prod = (AutoCADProduct)detector.InstalledProducts[i];
					// This is an exact, case-sensitive string match, so every installed product
					// with that version string is added, and several may be.
					if (m_sAutoCADVersion == prod.Version)
					{
						IIntegrator integrator = new AutoCADIntegrator(prod.Version, prod.ProductCode);
						m_platforms.Add(integrator);
					}
				}
			}

			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
			// MicroStation Integration
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

			if (m_microstationVersion == MicrostationVersion.v0811 || m_microstationVersion == MicrostationVersion.v08117 || m_microstationVersion == MicrostationVersion.v0821)
			{
				RegistryKey msSubKey = null;
				try
				{
					msSubKey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\MicroStation");
					if (msSubKey != null)
					{
						string[] rootKeys = msSubKey.GetSubKeyNames();
						SupportLibrary.DebugMessage(String.Format("Found {0} MicroStation registry keys", rootKeys.Length.ToString()));
			
						// look at each root key (MicroStation install instance) and see if it is a supported version to integrate
						for (int i = 0; i < rootKeys.Length; i++)
						{
							// Only GUID-named subkeys are treated as install instances; other
							// subkeys under the MicroStation key are skipped.
							if (rootKeys[i].StartsWith("{"))
							{
								// The per-instance key is never closed; only msSubKey is closed in
								// the finally block.
								RegistryKey msGUIDSubKey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\MicroStation\" + rootKeys[i]);
								if(msGUIDSubKey != null)
								{
									object oMsVersion = msGUIDSubKey.GetValue("Version");
									if (oMsVersion != null && VerifyMinimumVersion(m_microstationVersion, oMsVersion.ToString()))
									{
										IIntegrator microstation = new MicrostationIntegrator(rootKeys[i], m_sShortcutFormat, m_sStartMenuGroup, m_sName, m_microstationVersion);
										if (microstation.Valid)
										{
											m_platforms.Add(microstation);
											SupportLibrary.DebugMessage(@"Added supported MicroStation version: " + oMsVersion.ToString());
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					if(msSubKey != null) msSubKey.Close();
				}
			}

			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *
			// PowerCivil for Americas Integration
			//   *  *  *  *  *  *  *  *  *  *  *  *  *  * *  *  *  *  *  *  *  *  *  *  * *  *

			if (m_powerCivilUsVersion == PowerCivilUSVersion.v0811 || m_powerCivilUsVersion == PowerCivilUSVersion.v08117)
			{
				RegistryKey pwcusSubKey = null;
				try
				{
					pwcusSubKey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\PowerCivil");
					if (pwcusSubKey != null)
					{
						string[] rootKeys = pwcusSubKey.GetSubKeyNames();
						SupportLibrary.DebugMessage(@"Found " + rootKeys.Length.ToString() + " PowerCivil 8.11 registry keys");
			
						for (int i = 0; i < rootKeys.Length; i++)
						{
							if (rootKeys[i].StartsWith("{"))
							{
								RegistryKey pwcusGUIDSubKey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\PowerCivil\" + rootKeys[i]);
								if(pwcusGUIDSubKey != null)
								{
									object oPwcusVersion = pwcusGUIDSubKey.GetValue("Version");
									if (oPwcusVersion != null && oPwcusVersion.ToString().StartsWith(@"0811"))
									{
										// pad the build number to 5 places in length
										string sPwcVersion = string.Empty;
										// A build of one or two digits is padded to three so the
										// comparison is ordinal on equal-length strings. For
										// example, "08110504" gives "05" + "0" + "04" = "05004",
										// and "081107227" gives "07" + "227" = "07227".
										if (oPwcusVersion.ToString().Length == 8)
											sPwcVersion = oPwcusVersion.ToString().Substring(4, 2) + "0" + oPwcusVersion.ToString().Substring(6, 2);
										else if (oPwcusVersion.ToString().Length == 9)
											sPwcVersion = oPwcusVersion.ToString().Substring(4, 2) + oPwcusVersion.ToString().Substring(6, 3);
										
										// Any other length leaves sPwcVersion empty, and an empty
										// string compares below either minimum, so that instance
										// is skipped.
										string sMinVersion = @"05004";	// 8.11.00.04 PowerCivil v8i release
										if (m_powerCivilUsVersion == PowerCivilUSVersion.v08117)
											sMinVersion = @"07227";		// 8.11.07.27 PowerCivil v8i (SELECTseries 1) release
										if (sPwcVersion.CompareTo(sMinVersion) >= 0)
										{
											IIntegrator powercivil = new PowerCivilIntegrator(rootKeys[i], m_sShortcutFormat, m_sStartMenuGroup, m_sName);
											if (powercivil.Valid)
											{
												m_platforms.Add(powercivil);
												SupportLibrary.DebugMessage(@"Added supported PowerCivil for Americas 8.11 version: " + sPwcVersion);
											}
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					if(pwcusSubKey != null) pwcusSubKey.Close();
				}
			}
		}

		/// <summary>
		/// Integrates across all supported platforms.
		/// </summary>
		private void IntegrateAll()
		{
			for(int i=0; i < m_platforms.Count; i++)
			{
				IIntegrator integrator = (IIntegrator) m_platforms[i];
				integrator.Integrate(m_sInstallDir, Path.Combine(m_sInstallDir, m_sExeName), m_bCreateDesktopShortcut);

				CopyLanguageFiles(integrator);

				// Only AutoCAD and ArcMap receive a config file. The last argument is true only
				// for ArcMap without the extension.
				if (integrator is AutoCADIntegrator || integrator is ArcMapIntegrator)
				{
					ConfigFile config = new ConfigFile();
					config.WriteConfig(integrator, m_sName, m_sCultureName, m_sExeName, m_sInstallDir, !(integrator is AutoCADIntegrator) && !m_bArcGISExt);
				}
			}
		}

		/// <summary>
		/// Uninstalls across all supported platforms.
		/// </summary>
		private void UninstallAll()
		{
			for(int i=0; i < m_platforms.Count; i++)
			{
				IIntegrator integrator = (IIntegrator) m_platforms[i];
				// Language files and config are cleaned before the integrator's own Uninstall,
				// while its PlatformExecutablePath is still used for the paths.
				RemoveLanguageFiles(integrator);

				ConfigFile config = new ConfigFile();
				config.CleanConfig(integrator, m_sName, m_sCultureName);
				integrator.Uninstall();
			}

			// Shortcuts are removed once, after every platform is done, rather than per platform.
			SupportLibrary.RemoveLinks();
		}

		/// <summary>
		/// Verifies if the detected version meets the minimum version required
		/// </summary>
		private bool VerifyMinimumVersion(MicrostationVersion mstnVersion, string version)
		{
			// remove the .'s so a string compare easily works
			version = version.Replace(".", "");
			// An 8-digit version such as "08110502" becomes "081105002", matching the 9-digit
			// minimums below, so an ordinal compare orders them correctly.
			if (version.ToString().Length == 8)
				version = version.Substring(0,6) + "0" + version.Substring(6,2);

			SupportLibrary.DebugMessage(@"VerifyMinimumVesion: " + version);

			// check for the minimum version handling formatting inconsistencies (:2d filler needs to be zero)
			if (mstnVersion == MicrostationVersion.v0811)
			{
				// String comparison is only valid here because both sides have 9 digits; a version
				// of any other length compares by character and may pass or fail wrongly.
				return (version.CompareTo(@"081105002") >= 0); //8.11.05.02 MicroStation v8i initial release.
			}
			else if (mstnVersion == MicrostationVersion.v08117)
			{
				return (version.CompareTo(@"081107171") >= 0); //8.11.07.17 MicroStation v8i (SELECTseries 1) release.
			}
			else if (mstnVersion == MicrostationVersion.v0821)
			{
				return (version.CompareTo(@"082103025") >= 0);
			}

			// Any other enum value, including the default when no /MS switch was given, never
			// qualifies.
			return false;
		}

		/// <summary>
		/// Copy product specific Language files to the platforms path.
		/// </summary>
		private void CopyLanguageFiles(IIntegrator tIntegrator)
		{
			// Without a culture there is no language folder to copy, so nothing happens.
			if (m_sCultureName != string.Empty)
			{
				try
				{
					string sourceLanguageDir = Path.Combine(m_sInstallDir, m_sCultureName);

					if (Directory.Exists(tIntegrator.PlatformExecutablePath) && Directory.Exists(sourceLanguageDir))
					{
						// The target is <platform>\Bentley\<name>\<culture>, and
						// RemoveLanguageFiles deletes it from the <name> level up.
						string targetLanguageDir = Path.Combine(tIntegrator.PlatformExecutablePath, Path.Combine("Bentley", m_sName + @"\" + m_sCultureName)); 
						Directory.CreateDirectory(targetLanguageDir);

						if (Directory.Exists(targetLanguageDir))
						{
							string [] sFiles = Directory.GetFiles(sourceLanguageDir);
							for (int i = 0; i < sFiles.Length; i++)
								File.Copy(sFiles[i], Path.Combine(targetLanguageDir, Path.GetFileName(sFiles[i])), true);
						}
					}
				}
				catch(Exception)
				{
					// A failed copy is silently dropped, so the integration of that platform and
					// the ones after it still goes on.
					return;
				}
			}
		}

		/// <summary>
		/// Removes all product specific Language folders in the platforms path.
		/// </summary>
		private void RemoveLanguageFiles(IIntegrator tIntegrator)
		{
			if (m_sCultureName != string.Empty)
			{
				try
				{
					if (Directory.Exists(tIntegrator.PlatformExecutablePath))
					{
						string targetLanguageParentDir = Path.Combine(tIntegrator.PlatformExecutablePath, Path.Combine("Bentley", m_sName));
						if (Directory.Exists(targetLanguageParentDir))
						{
							// The whole product folder goes, including every culture and not just
							// the current one.
							Directory.Delete(targetLanguageParentDir, true);
							// This non-recursive delete throws if another product still has a
							// folder under Bentley; the catch then swallows it, which leaves that
							// folder in place.
							Directory.Delete(Path.Combine(tIntegrator.PlatformExecutablePath, "Bentley"));
						}
					}
				}
				catch(Exception)
				{
					return;
				}
			}
		}
		#endregion
	}
}
