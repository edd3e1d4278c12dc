/*
 * Handles one AutoCAD version on the machine. If the version's registry key exists, it builds an
 * AutoCADProductDefinition for every ACAD product code whose acad.exe is present. It also composes
 * a command line for ProductIntegrator. Write writes each product and then runs the integrator.
 * Delete deletes each product and runs the integrator with " /r" appended. Every public call
 * rechecks that the version is still installed, and does nothing when it is not.
 */
namespace Syrofen.Integrator.AutoCAD
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Linq;
	using System.Collections.Generic;
	using Microsoft.Win32;
    using System.Windows.Forms;

	public class AutoCADVersionDefinition
	{
		//**************************************************************************
		private string m_installPath;
		private string m_productName;
		private string m_version;
		/// <summary>
		/// Stays null when the version is not installed; it is only read after the same installed
		/// check passes.
		/// </summary>
		private string m_args;
		/// <summary>
		/// Holds AutoCADProductDefinition instances, one per qualifying product code; it may be
		/// empty.
		/// </summary>
		private ArrayList m_autoCADProducts;
		private static string AutoCADRegistryPath = @"Software\Autodesk\AutoCAD\";

		//**************************************************************************
		public AutoCADVersionDefinition(System.Xml.XmlDocument xmlDocument,
			string autoCADVersion, 
			string productName,
			string installPath,
			string shortcutFormat,
			bool createDesktopShortcuts, 
			string culture,
            string shortcutFile)
		{

			m_autoCADProducts = new ArrayList();
			m_version = autoCADVersion;
			m_installPath = installPath;
			m_productName = productName;

			System.Xml.XmlElement acadVersionNode = (System.Xml.XmlElement)xmlDocument.SelectSingleNode(
				"/AutoCADInstallerConfiguration/Product/AutoCADVersion[@Version='" + m_version + "']");


			// When the version is absent, no products or arguments are built, and Write and Delete
			// do nothing.
			if (this.IsVersionInstalled(m_version))
			{
				System.Xml.XmlElement productNode = (System.Xml.XmlElement)xmlDocument.SelectSingleNode("/AutoCADInstallerConfiguration/Product");
				string exeName = productNode.GetAttribute("Exe");

				// Builds the Integrator command line. The product name, exe name and shortcut
				// file are quoted because RunIntegrator keeps quoted segments intact; the culture
				// is not quoted, so a space in it splits the argument.
				m_args = "/acad " + autoCADVersion + 
					" /n \"" + productName + 
					"\" /e \"" + exeName + "\"" + 
					" /c " + culture +
                    (createDesktopShortcuts ? " /d 1" : "");

                // Add the LISP shortcut file if provided
                // It must be passed on the command-line - if not, the Integrator will create it from scratch
                if (shortcutFile.Length > 0)
                {
                    // The shortcut file is quoted and appended last. For example: /acad R18.1 /n
                    // "My App" /e "app.exe" /c en-US /d 1 /s "C:\x.lsp".
                    m_args = m_args + " /s \"" + shortcutFile + "\"";
                }

				this.InitializeProducts(shortcutFormat, xmlDocument, createDesktopShortcuts);
				

			}

		}

		//**************************************************************************
		public void Write(ref string exceptions)
		{

			if (this.IsVersionInstalled(m_version))
			{

				// All products are written before the integrator runs.
				for (int i = 0; i < m_autoCADProducts.Count; i++)
				{
					((AutoCAD.AutoCADProductDefinition)m_autoCADProducts[i]).Write(ref exceptions);
				}

                // Run Integrator here
                this.RunIntegrator(m_args);
			}

		}

		//**************************************************************************
		public void Delete()
		{

			if (this.IsVersionInstalled(m_version))
			{

				for (int i = 0; i < m_autoCADProducts.Count; i++)
				{
					((AutoCAD.AutoCADProductDefinition)m_autoCADProducts[i]).Delete();
				}

                // Run Integrator here
                this.RunIntegrator(m_args + " /r");
			}

		}

        private void RunIntegrator(string args)
        {
            // Splitting on quotes puts unquoted text at even indexes, which is split on spaces,
            // and quoted text at odd indexes, which is kept whole. For example, /n "My App" /c en
            // becomes ["/n", "My App", "/c", "en"], and an empty pair of quotes yields an empty
            // argument.
            IEnumerable<string> n = args.Split('"').Select((element, index) => index % 2 == 0 ? element.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { element }).SelectMany(element => element);
            List<string> argsToPass = n.ToList<string>();

            // Constructing ProductIntegrator with the argument array is the whole call; the
            // instance is not kept.
            ProductIntegrator productIntegrator = new ProductIntegrator(argsToPass.ToArray());           
        }		
		//**************************************************************************
		private bool IsVersionInstalled(string version)
		{
			return SupportLibrary.SubKeyExists(AutoCADRegistryPath + version, Registry.LocalMachine);
		}

		//**************************************************************************
		private void InitializeProducts(string shortcutFormat, System.Xml.XmlDocument xmlDocument, bool createDesktopShortcuts)
		{
			//AutoCAD applications are installed here.
			RegistryKey acadKey = null;
			RegistryKey acadVersionKey = null;

			try
			{
				acadKey = Registry.LocalMachine.OpenSubKey(AutoCADRegistryPath + m_version);
				if (acadKey != null)
				{
					string[] productCodes = acadKey.GetSubKeyNames();
					for (int i = 0; i < productCodes.Length; i++)
					{
						// Only subkeys whose names start with "ACAD" are treated as product codes.
						if (productCodes[i].StartsWith("ACAD"))
						{
							acadVersionKey = acadKey.OpenSubKey(productCodes[i]);

							if (SupportLibrary.ValueExists("AcadLocation", acadVersionKey))
							{
								string acadPath = Path.Combine((string)acadVersionKey.GetValue("AcadLocation"), "acad.exe");
								// A product counts only if AcadLocation is set and acad.exe exists
								// there, which matches the exe CreateShortcuts targets.
								if (System.IO.File.Exists(acadPath))
								{
									m_autoCADProducts.Add(new AutoCAD.AutoCADProductDefinition(xmlDocument, m_version, productCodes[i], 
										m_productName, m_installPath, shortcutFormat, createDesktopShortcuts) );
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with the version and the original message, which aborts
				// the constructor.
				throw new System.ApplicationException("Error Initializing AutoCAD Products: " + m_version + Environment.NewLine + ex.Message);
			}
			finally
			{
				// Keys are closed whether the scan succeeds or throws.
				if (acadKey != null)
				{
					acadKey.Close();
				}
				if (acadVersionKey != null)
				{
					acadVersionKey.Close();
				}
			}
		}


	}
}
