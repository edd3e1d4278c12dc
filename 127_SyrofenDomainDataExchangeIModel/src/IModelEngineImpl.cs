using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Bentley.IModelToolkit.ApiDgnImp;
using Bentley.IModelToolkit.Api;

namespace Syrofen.Domain.DataExchange.IModel
{
    ///<summary>Enables access to the iModel Product Entity properties that are used by Engine Resident Applications</summary>
    public class IModelEngineImpl : IIModelEngine
    {
        private string _name;
        private string _version;
        private string _displayName;
        private string _displayVersion;
        private string _programPath;
        private string _programFullPath;
        private string _workspacePath;
        private string _displayIcon;

		/// <summary>Gets and sets the Product Name</summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>Gets and sets the Version of the engine encoded as 0xAABBCCCCCC
		/// where A is the major Version number,
		/// B is the minor version number and
		/// C is the build version number.
        /// AA in hex (1-255), BB in hex (1-99) and CCCCCC in hex (1-999999).</summary>
		public string Version
		{
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>Gets and sets Display Product Name</summary>
		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		/// <summary>Gets and sets the Display Version of the engine</summary>
		public string DisplayVersion
		{
			get { return _displayVersion; }
			set { _displayVersion = value; }
		}

        /// <summary>Gets and sets the path the the directory where engine is installed. e.g. c:\Program Files\Bentley\MicroStation v08.11.05</summary>
        public string ProgramPath
        {
            get { return _programPath; }
            set { _programPath = value; }
        }

        /// <summary>Gets and sets the path incl. executable name to the engine. e.g c:\Program Files\Bentley\MicroStation v08.11.05\ustation.exe. Note for MicroStation v08.11.06 or prior it is c:\Program Files\Bentley\MicroStation v08.11.05\microstation.exe.</summary>
        public string ProgramFullPath
        {
            get { return _programFullPath; }
            set { _programFullPath = value; }
        }

		/// <summary>Gets and sets the Workspace path for the engine. e.g: C:\ProgramData\Bentley\MicroStation\08.11\Workspace. 
        /// NOTE FOR WINDOWS XP: will return c:\Documents and Settings\All Users\Application Data\Bentley\MicroStation\08.11\Workspace.</summary>
		public string WorkspacePath
		{
			get { return _workspacePath; }
			set { _workspacePath = value; }
		}

		/// <summary>Gets and sets the full qualified path (plus file name) of the engine executable.</summary>
		public string DisplayIcon
		{
			get { return _displayIcon; }
			set { _displayIcon = value; }
		}
        
        ///<summary>Validates a iModel product and engine combination</summary>
        ///<param name="imodelProduct">iModel product entity instance</param>
        ///<param name="errorMessage">Returns error message. Error message will be the empty string in case function
        ///returns true. No message boxe are displayed.</param>
        ///<returns>True if a valid iModel product and engine is found, otherwise false.</returns>
        public bool Validate(IIModelProduct imodelProduct, out string errorMessage)
        {
            // We validate that the imodelProduct corresponds to the installed imodel engine
            // and that the engineProgramPath is defined and exists. 

            errorMessage = string.Empty;

            if (imodelProduct == null)
            {
                errorMessage = LocalizedStrings.IModelProductInvalid;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(imodelProduct.Name))
            {
                errorMessage = LocalizedStrings.IModelProductOrEngineInvalid;
                IModelLogger.fatal(errorMessage);
                return false;
            }
                    
            // Check that the Version is in the supported range. Since we are using C# code that was compiled with the availability of .NET 4.0 we 
            // require at least MicroStation V08.11.05.xx. If this is ever to change we will need to follow the instructions here:
            // http://msdn.microsoft.com/en-us/library/bb386394.aspx or similar links.
            // To find the corresponding Version number you can first install .NET 4.0 and compile this project with it. Then you can run the IMatters with MicroStation v08.11.04.xx and read the Version number in the error message shown in the UI.

            if (CompareVersion(Version, 0x081105) < 0)
            {
                errorMessage = String.Format(LocalizedStrings.IModelEngineWrongVersion, "08.11.05.xx");
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // The engine must match the product's major, minor and build exactly; any other
            // result, including -2, rejects the pair.
            if (CompareVersion(Version, imodelProduct.MajorVersion, imodelProduct.MinorVersion, imodelProduct.BuildVersion) != 0)
            {
                errorMessage = LocalizedStrings.IModelProductOrEngineNotCompatibleVersion;
                IModelLogger.fatal(errorMessage);
                return false;
            }
           
            // Check that the engine exists (is installed)
            if (!File.Exists(DisplayIcon))
            {
                errorMessage = LocalizedStrings.EngineNotInstalled;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // ProgramPath has already had its trailing separator trimmed, so Combine supplies the
            // separator before mdlsys.
            string mdlSysAsNeededPath = Path.Combine(ProgramPath, @"mdlsys\asneeded\"); 

            // Check that the publishdgn program exists (is installed)
            if (!File.Exists(Path.Combine(mdlSysAsNeededPath, "publishdgn.dll")))
            {
                errorMessage = LocalizedStrings.IModelEnginePublishDgnNotAllowed;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // Check that the DGNProvenance program exists (is installed)
            if (!File.Exists(Path.Combine(mdlSysAsNeededPath, "DGNProvenance.dll")))
            {
                errorMessage = LocalizedStrings.IModelEngineProvenanceDgnNotAllowed;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // Check that the engine configuration file exists (is installed)
            if (!File.Exists(imodelProduct.IModelConfigFilePath))
            {
                errorMessage = LocalizedStrings.IModelEngineConfigNotFound;
                IModelLogger.fatal(errorMessage);
                return false;
            }


            // Check whether any property related to display information is missing.
            if (string.IsNullOrEmpty(DisplayName) || string.IsNullOrEmpty(DisplayVersion)
                || string.IsNullOrEmpty(imodelProduct.DisplayName) || string.IsNullOrEmpty(imodelProduct.DisplayVersion)
                || string.IsNullOrEmpty(WorkspacePath))
            {
                errorMessage = LocalizedStrings.InfoEngineOrProductMissing;
                IModelLogger.info(errorMessage);
                return true;
            }

            return true;
        }

		/// <summary>Constructor of IModelEngine object</summary>
		private IModelEngineImpl()
		{
		}

        ///<summary>Discover the latest iModel engine that is installed on the machine</summary>
        ///<param name="name">Name of the iModel engine</param>
        ///<param name="majorVersion">Major Version</param>
        ///<param name="minorVersion">Minor Version</param>
        ///<param name="buildVersion">Release Version</param>
        ///<returns><see cref="IIModelEngine"/>. Null if no matching engine is discovered</returns>
        public static IIModelEngine DiscoverEngine(string name, int majorVersion, int minorVersion, int buildVersion)
		{
			return IModelEngineImpl.GetEngine(name, majorVersion, minorVersion, buildVersion);
		}


        ///<summary>Discover all the iModel engines that are installed on the machine</summary>
        ///<returns><see cref="IList"/> of <see cref="IIModelEngine"/>.</returns>
        public static IList<IIModelEngine> DiscoverEngines()
		{
			IList<IIModelEngine> listEngines = new List<IIModelEngine>();

            //check if the iModel engine that is specified via the environment variable will be set as the first engine in the list
            string iModelEnginePath = Environment.GetEnvironmentVariable("IMODEL_ENGINE_PATH");
            string iModelEngineExePath = string.Empty;
            bool isIModelEngineInList = false;
            if (!string.IsNullOrEmpty(iModelEnginePath))
            {
                // Only the directory part of the variable is kept, normalised the same way as
                // registry paths so the equality check below can match.
                iModelEngineExePath = ToValidPath(Path.GetDirectoryName(iModelEnginePath));

            }

            // The 32-bit registry view is tried first; the native key is read only when that
            // subkey is absent.
            RegistryKey regInstalledProduct = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Bentley\Installed_Products");
            if (regInstalledProduct == null)
            {
                //on a desktop OS or 32-bit Windows, the installed products are registered under the following path 
                regInstalledProduct = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\Installed_Products");
            }

            if (regInstalledProduct != null)
			{

				string[] subKeys = regInstalledProduct.GetSubKeyNames();
				// The loop bound is SubKeyCount rather than the array length; OpenSubKey can
				// return null if a key vanishes between the two reads.
				for (int ii = 0; ii < regInstalledProduct.SubKeyCount; ii++)
				{
					IModelEngineImpl enginTmp = new IModelEngineImpl();
                    
                    RegistryKey productOptions = regInstalledProduct.OpenSubKey(subKeys[ii]);

					enginTmp.Name = ToString(productOptions.GetValue("ProductName"));
					enginTmp.Version = ToString(productOptions.GetValue("Version"));
					enginTmp.DisplayName = ToString(productOptions.GetValue("DisplayProductName"));
					enginTmp.DisplayVersion = ToString(productOptions.GetValue("DisplayVersion"));

                    enginTmp.ProgramPath = ToValidPath(productOptions.GetValue("ProgramPath"));
                    enginTmp.WorkspacePath = ToValidPath(productOptions.GetValue("WorkspacePath"));
                    enginTmp.DisplayIcon = ToValidPath(productOptions.GetValue("DisplayIcon"));

                    enginTmp.ProgramFullPath = GetProgramFullPath(enginTmp.ProgramPath, enginTmp.Name, enginTmp.DisplayIcon);
                    // Entries without a locatable executable are traced and left out of the list,
                    // so they can never be returned or promoted.
                    if (string.IsNullOrEmpty(enginTmp.ProgramFullPath))
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Informational, string.Format("IModelEngineImpl.DiscoverEngines() - skipped IModelEngine for Product '{0}' Version '{1}' since engine executable not found on programm path '{2}'.", enginTmp.DisplayName, enginTmp.DisplayVersion, enginTmp.ProgramPath));
                    }
                    else
                    {
                        //check if the engine is the one specified via the environment variable
                        if (iModelEngineExePath != string.Empty && iModelEngineExePath == enginTmp.ProgramPath)
                        {
                            //add it to the beginning of the list
                            listEngines.Insert(0, enginTmp);
                            isIModelEngineInList = true;
                        }
                        else
                        {
                            listEngines.Add(enginTmp);
                        }
                    }

				} // for...
			}

            //if the engine specified via the environment variable wasn't found in the registry, we add it to the head of the list
            if (!isIModelEngineInList && iModelEngineExePath != string.Empty)
            {
                IModelEngineImpl enginTmp = new IModelEngineImpl();

                enginTmp.Name = Path.GetFileNameWithoutExtension(iModelEnginePath);
                // The placeholder values sort above any registered engine; nine hex digits keep a
                // shift of 12 bits, giving 0x999999, so this engine passes the minimum-version
                // check but matches only a product version of 99.99.99.
                enginTmp.Version = "999999999";

                enginTmp.DisplayName = "Bentley I-Model Engine";
                enginTmp.DisplayVersion = "99.99.99.999";

                enginTmp.ProgramPath = iModelEngineExePath;
                enginTmp.WorkspacePath = Path.Combine(enginTmp.ProgramPath, "Workspace");
                enginTmp.DisplayIcon = Path.Combine(enginTmp.ProgramPath, enginTmp.Name + ".exe");
                enginTmp.ProgramFullPath = enginTmp.DisplayIcon;

                listEngines.Insert(0, enginTmp);
            }

            return listEngines;		
		}

		/// <summary>get the iModel engine that matches the settings in the registry</summary>
		private static IIModelEngine GetEngine(string name, int majorVersion, int minorVersion, int buildVersion)
		{
			IModelEngineImpl engine = null;

            // The lookup mirrors DiscoverEngines, but only the first entry with the same name,
            // same version and a found executable is kept.
            RegistryKey regInstalledProduct = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Bentley\Installed_Products");
            if (regInstalledProduct == null)
            {
                //on a desktop OS or 32-bit Windows, the installed products are registered under the following path 
                regInstalledProduct = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\Installed_Products");
                if (regInstalledProduct == null)
                {
                    return engine;
                }
            }

            string[] subKeys = regInstalledProduct.GetSubKeyNames();
            for (int ii = 0; ii < regInstalledProduct.SubKeyCount; ii++)
			{

                RegistryKey productOptions = regInstalledProduct.OpenSubKey(subKeys[ii]);

                string currentName = ToString(productOptions.GetValue("ProductName"));
				
				if (currentName == name)
				{

                    string version = ToString(productOptions.GetValue("Version"));
					if (string.IsNullOrEmpty(version))
						continue;

                    // Both the name match and the version comparison are exact; -2 for an
                    // unreadable version never matches.
                    if (CompareVersion(version, majorVersion, minorVersion, buildVersion) == 0)
                    {
                        engine = new IModelEngineImpl();

                        engine.Name = currentName;
                        engine.Version = version;
                        engine.DisplayName = ToString(productOptions.GetValue("DisplayProductName"));
                        engine.DisplayVersion = ToString(productOptions.GetValue("DisplayVersion"));

                        engine.ProgramPath = ToValidPath(productOptions.GetValue("ProgramPath"));
                        engine.WorkspacePath = ToValidPath(productOptions.GetValue("WorkspacePath"));
                        engine.DisplayIcon = ToValidPath(productOptions.GetValue("DisplayIcon"));

                        engine.ProgramFullPath = GetProgramFullPath(engine.ProgramPath, currentName, engine.DisplayIcon);
                        // A match without an executable is not cleared, so if no later entry
                        // succeeds the last such engine is returned with an empty ProgramFullPath.
                        if (!string.IsNullOrEmpty(engine.ProgramFullPath))
                        {
                            break;
                        }
                        else
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Informational, string.Format("IModelEngineImpl.GetEngine() - skipped IModelEngine for Product '{0}' Version '{1}' since engine executable not found on programm path '{2}'.", engine.DisplayName, engine.DisplayVersion, engine.ProgramPath));
                        }
                    }

				}
			}

			return engine;
		}

		/// <summary><see cref="int"/> of -2 is returned if the engine version can not be convert to long, retunr 0 if Versions are equal, return -1 if input version is smaller than the target version, return 1 if input version is greate than the target version.</summary>
		private static int CompareVersion(string versionSource, int majorVersionTarget, int minorVersionTarget, int buildVersionTarget)
		{
			long longSourceVersion;
			long longTargetVersion;

            // Strings shorter than six hex digits cannot hold the major, minor and build fields,
            // so they are reported as -2 rather than compared; a null source would throw here
            // instead.
            if (versionSource.Length < 6)
            {
                return -2;
            }

            // Create and encoded version numbers as long's for comparision using the most significant 
            // 8 bits for the MajorVersion, next 8 bits for MinorVersion, and lowest 24 bits for BuildVersion. 
            if (!long.TryParse(versionSource, System.Globalization.NumberStyles.HexNumber, null, out longSourceVersion))
            {
                return -2;
            }

            // The target is built by printing each part as two decimal digits and reading the
            // result as hex, so 8, 11, 5 becomes "081105" and then 0x081105; a build number of 100
            // or more prints three digits and shifts the major and minor fields.
            if (!long.TryParse(string.Format("{0:D2}{1:D2}{2:D2}", majorVersionTarget, minorVersionTarget, buildVersionTarget), System.Globalization.NumberStyles.HexNumber, null, out longTargetVersion))
            {
                return -2;
            }
            // Only the first six hex digits take part: digits after them are shifted away, four
            // bits each. For "08110500123" the five extra digits give a shift of 20, leaving
            // 0x081105.
            int numberOfBitShifts = (versionSource.Length - 6) * 4;
            longSourceVersion = longSourceVersion >> numberOfBitShifts;

            if (longSourceVersion < longTargetVersion)
			{
                return -1; // The source version is < than the target version
			}

            if (longSourceVersion > longTargetVersion) 
			{
                return 1; // The source version is > than the target version
			}

			return 0; //The source version is equal to the target version
		}

        /// <summary><see cref="int"/> of -2 is returned if the engine version can not be convert to long, retunr 0 if Versions are equal, return -1 if input version is smaller than the target version, return 1 if input version is greate than the target version.</summary>
        private static int CompareVersion(string versionSource, int versionTarget)
        {
            long longSourceVersion;

            if (versionSource.Length < 6)
            {
                return -2;
            }

            // Create and encoded version numbers as long's for comparision using the most significant 
            // 8 bits for the MajorVersion, next 8 bits for MinorVersion, and lowest 24 bits for BuildVersion. 
            if (!long.TryParse(versionSource, System.Globalization.NumberStyles.HexNumber, null, out longSourceVersion))
            {
                return -2;
            }

            // Same truncation as the other overload: only the leading six hex digits are compared,
            // so "0811050012" reduces to 0x081105.
            int numberOfBitShifts = (versionSource.Length - 6) * 4;
            longSourceVersion = longSourceVersion >> numberOfBitShifts;

            if (longSourceVersion < versionTarget)
            {
                return -1; // The source version is < than the target version
            }

            if (longSourceVersion > versionTarget)
            {
                return 1; // The source version is > than the target version
            }

            return 0; //The source version is equal to the target version
        }

        /// <summary>Get the full path to the iModel Engine (MicroStation).</summary>
        private static string GetProgramFullPath(string programPath, string productName, string displayIcon)
        {
            // Tried in order: product name plus ".exe", then ustation.exe for MicroStation, then
            // the display icon if it is an executable. The first that exists wins; if none exists
            // the result is empty.
            string programFullPath = Path.Combine(programPath, productName + ".exe");
            //check if the program file exists
            if (!File.Exists(programFullPath))
            {
                // ToLower uses the current culture, so the comparison can behave differently under
                // some locales.
                if (productName.ToLower() == "microstation")
                {
                    programFullPath = Path.Combine(programPath, "ustation.exe");
                }
            }  
            
            //check if the program exist. usually the program is published to the same folder as the display icon
            if (!File.Exists(programFullPath))
            {
                if (Path.GetExtension(displayIcon).ToLower() == ".exe")
                {
                    programFullPath = displayIcon;
                }
            }

            if (File.Exists(programFullPath))
            {
                return programFullPath;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>Returns an empty string if value is null.</summary>
        private static string ToString(Object value)
        {
            string str = string.Empty;

            if (value != null)
            {
                str = value.ToString();
            }

            return str;
        }

        /// <summary>
        /// Lower-cases and expands to a full path, then trims a trailing separator so paths compare
        /// equal whether or not one was stored; null gives the empty string. GetFullPath throws on
        /// an empty or malformed value.
        /// </summary>
        private static string ToValidPath(Object value)
        {
            string path = string.Empty;

            if (value != null)
            {
                path = value.ToString();
                path = Path.GetFullPath(path.ToLower());
                path = path.TrimEnd(Path.DirectorySeparatorChar);
            }

            return path;
        }
        
	}
}
