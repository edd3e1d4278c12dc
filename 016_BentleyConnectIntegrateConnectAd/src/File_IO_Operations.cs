/*
 * Installs and removes the CONNECTAdvisor add-in for a Bentley product described by a
 * RegistrySearch item, and records or forgets that product in the registry. copyFiles first
 * resolves the add-in's own install folder from the Installed_Products key into a shared static
 * field. It then copies assemblies and a dgnlib into the product's program and workspace folders,
 * and either edits standards.cfg or writes a CONNECTAdvisor.cfg, depending on the product name.
 * Last, it copies the product's registry values under the integrated-products key. deleteFiles
 * undoes these steps in the same shape and deletes that key, and most steps catch and log their
 * own exceptions through Logger so one failure does not stop the rest.
 */
using Microsoft.Win32;
using System;
using System.Linq;

namespace Bentley.Connect.IntegrateConnectAdvisor
{
    public class File_IO_Operations
    {
        /// <summary>
        /// Install location of CONNECTAdvisor itself, filled by setCONNECTAdvisorPathfromRegistry
        /// and shared by all later copyFiles calls; it stays null until a lookup succeeds, so each
        /// copyFiles call tries the lookup again while it is null.
        /// </summary>
        private static RegistrySearch connectAdvisorRegistrySearch = null;
        /// <summary>
        /// Display names whose dgnlib goes under WorkSpacePath\System\dgnlib instead of System\GUI;
        /// matching is an exact, case-sensitive Equals against item.DisplayProductName.
        /// </summary>
        private static string[] productNamesForDGNlib = new string[]
        {
            "MicroStation V8i (SELECTseries 2)",
            "MicroStation V8i (SELECTseries 1)",
            "Bentley(R) OpenPlant Modeler V8i (SELECTseries 2)",
            "Bentley Power InRoads V8i (SELECTseries 1)",
            "Bentley OpenPlant Modeler V8i (SELECTseries 3)",
            "Bentley Power TELREMEX V8i (SELECTseries 1)",
            "Bentley MicroStation V8i",
            "Bentley Substation V8i(SELECTseries 5)",
            "Bentley Map PowerView V8i (SELECTseries 2)",
            "Bentley Map V8i (SELECTseries 2)",
            "Bentley Substation V8i(SELECTseries 4)",
            "OpenPlant PID V8i (SELECTseries 6)",
            "Bentley(R) OpenPlant PowerPID V8i (SELECTseries 3)",
            "Bentley(R) OpenPlant PowerPID V8i (SELECTseries 4)",
            "Bentley PowerCivil for North America V8i (SELECTseries 1)",
            "ProjectWise Navigator V8i (SELECTseries 1)",
            "ProjectWise Navigator V8i (SELECTseries 2)",
            "AECOsim Energy Simulator V8i (SELECTseries 1)",
            "promis-e V8i(SELECTseries 5)",
            "MicroStation PowerDraft V8i (SELECTseries 1)",
            "MicroStation PowerDraft V8i (SELECTseries 2)",
            "AECOsim Energy Simulator V8i (SELECTseries 3)",
            "AECOsim Energy Simulator V8i (SELECTseries 6)",
            "OpenPlant PID V8i (SELECTseries 5)",
            "Bentley PowerMap V8i",
            "Bentley PowerMap V8i (SELECTseries 1)",
            "Bentley Map Enterprise V8i (SELECTseries 2)",
            "Bentley PowerCivil V8i",
            "Bentley PowerCivil V8i (SELECTseries 1)",
            "ConstructSim V8i",
            "ConstructSim V8i (SELECTseries 1)",
            "ConstructSim V8i (SELECTseries 2)"
        };
        /// <summary>
        /// Products whose freshly written CONNECTAdvisor.cfg gets the MS_DGNLIBLIST line appended
        /// once more after the two standard lines.
        /// </summary>
        private static string[] productNamefordgnlibListPathInConfig = new string[]
       {
            "AECOsim Energy Simulator V8i (SELECTseries 3)",
            "AECOsim Energy Simulator V8i (SELECTseries 6)",
            "OpenPlant PID V8i (SELECTseries 5)",
            "OpenPlant PID V8i (SELECTseries 6)"
       };
        /// <summary>
        /// Products that also use the System\dgnlib location, and for which copyFiles creates that
        /// folder first when it does not exist.
        /// </summary>
        private static string[] productNameforCreatingDgnLibFolder = new string[]
        {
            "Bentley Substation V8i(SELECTseries 3)",
            "Bentley(R) OpenPlant PowerPID V8i",
            "Bentley(R) OpenPlant PowerPID V8i (SELECTseries 1)",
            "Bentley(R) OpenPlant PowerPID V8i (SELECTseries 2)",
            "Power Rail Overhead Line V8i (SELECTseries 1)",
            "Bentley PowerSurvey V8i",
            "Bentley PowerSurvey V8i (SELECTseries 1)",
            "MicroStation PowerDraft V8i (SELECTseries 1)",
            "MicroStation PowerDraft V8i (SELECTseries 2)",
            "Bentley View V8i",
            "Bentley View V8i (SELECTseries 1)",
            "Bentley View V8i (SELECTseries 2)"
        };
        /// <summary>
        /// Products that get the add-in registered by appending lines to the workspace
        /// standards.cfg; display names containing "Bentley PowerCivil for" take the same route
        /// through a separate Contains check in copyFiles.
        /// </summary>
        private static string[] productNameForStandardCFGModification = new string[]
        {
             "Bentley(R) OpenPlant PowerPID V8i (SELECTseries 2)"
        };
        /// <summary>
        /// Configuration lines that are written into, or filtered out of, standards.cfg and
        /// CONNECTAdvisor.cfg; both methods address them by index, so reordering changes which line
        /// goes where, and the spacing inside each entry matters because lines are matched by
        /// substring.
        /// </summary>
        private static string[] dgnAppsList = new string[]
        {
            "MS_DGNAPPS     > CONNECTAdvisor.dll", // 0
            "MS_DGNLIBLIST   > $(_USTN_SYSTEMROOT)DgnLib/CONNECTAdvisor.dgnlib", // 1
            "_USTN_FIRSTDGNFILE     > CONNECTAdvisor.dll" // 2
        };
        /// <summary>
        /// Installs the add-in into the product described by item, whose ProgramPath,
        /// WorkSpacePath, DisplayProductName and ProductCode are read by getRegistrySearchObject.
        /// Paths are joined by plain concatenation, so ProgramPath and InstallDir must end with a
        /// backslash, while WorkSpacePath is followed by one. Any exception that escapes the
        /// per-step catches lands in the outer catch, which also skips addItemInToRegistry.
        /// </summary>
        public static void copyFiles(RegistrySearch item)
        {
            try
            {
                // Lazy lookup: only the first successful call reads the registry. If nothing is
                // found the field stays null, and each copy below then throws and is logged in its
                // own catch.
                if (connectAdvisorRegistrySearch == null)
                {
                    setCONNECTAdvisorPathfromRegistry();
                }
                try
                {
                    Logger.info("Copying mdlapps\\CONNECTAdvisor.dll from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\CONNECTAdvisor.dll");
                    // The overwrite flag lets a copy left from an earlier run be replaced instead
                    // of throwing.
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\CONNECTAdvisor.dll", item.ProgramPath + "assemblies\\CONNECTAdvisor.dll", true);
                }
                catch (Exception cAdvisorException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", cAdvisorException);
                }
                try
                {
                    Logger.info("Copying mdlapps\\CONNECTAdvisor.commands.xml from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\CONNECTAdvisor.commands.xml");
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\CONNECTAdvisor.commands.xml", item.ProgramPath + "assemblies\\CONNECTAdvisor.commands.xml", true);
                }
                catch (Exception cAdvisorXmlException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", cAdvisorXmlException);
                }
                try
                {
                    Logger.info("Copying mdlapps\\CONNECTAdvisor.dll.config from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "CONNECTAdvisor.dll.config");
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\CONNECTAdvisor.dll.config", item.ProgramPath + "assemblies\\CONNECTAdvisor.dll.config", true);
                }
                catch (Exception cAdvisorDllConfigException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", cAdvisorDllConfigException);
                }

                try
                {
                    Logger.info("Copying assemblies\\KeyInCommandsToIgnore.txt from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\KeyInCommandsToIgnore.txt");
                    // Taken from the mdlapps folder of the install location, like the three files
                    // above.
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\KeyInCommandsToIgnore.txt", item.ProgramPath + "assemblies\\KeyInCommandsToIgnore.txt", true);
                }
                catch (Exception FileNotFoundException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", FileNotFoundException);
                }

                try
                {
                    Logger.info("Copying assemblies\\Bentley.Connect.Advisor.Api.dll from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\Bentley.Connect.Advisor.Api.dll");
                    // Unlike the mdlapps files, this one is taken from the root of InstallDir.
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "Bentley.Connect.Advisor.Api.dll", item.ProgramPath + "assemblies\\Bentley.Connect.Advisor.Api.dll", true);
                }
                catch (Exception FileNotFoundException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", FileNotFoundException);
                }

                //OOP Files
                try
                {
                    Logger.info("Copying assemblies\\ConnectAdvisorAPI.dll from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\ConnectAdvisorAPI.dll");
                    // Out-of-process API; a missing source file is logged with a note that the OOP
                    // files are absent, and installation continues.
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\ConnectAdvisorAPI.dll", item.ProgramPath + "assemblies\\ConnectAdvisorAPI.dll", true);
                }
                catch (Exception CONNECTAdvisorApiFileNotFoundException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: OOP files do not exist", CONNECTAdvisorApiFileNotFoundException);
                }
                try
                {
                    Logger.info("Copying assemblies\\FrameworkCOMAPI.dll from " + connectAdvisorRegistrySearch.InstallDir + " to " + item.ProgramPath + "assemblies\\FrameworkCOMAPI.dll");
                    // Also taken from the root of InstallDir rather than mdlapps.
                    System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "FrameworkCOMAPI.dll", item.ProgramPath + "assemblies\\FrameworkCOMAPI.dll", true);
                }
                catch (Exception FileNotFoundException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", FileNotFoundException);
                }
                try
                {

                    // The folder is created only for the folder-creating list; for names in
                    // productNamesForDGNlib it is not, so if System\dgnlib is missing there the
                    // copy below throws and is logged.
                    if (productNameforCreatingDgnLibFolder.ToList().Exists(i => i.Equals(item.DisplayProductName)) && !System.IO.Directory.Exists(item.WorkSpacePath + "\\System\\dgnlib"))
                    {
                        System.IO.Directory.CreateDirectory(item.WorkSpacePath + "\\System\\dgnlib");
                    }
                    // Placement rule mirrored in deleteFiles: a name in either list puts the
                    // dgnlib in System\dgnlib, and any other name puts it in System\GUI. For
                    // example "Bentley View V8i" goes to System\dgnlib, while an unlisted name
                    // goes to System\GUI.
                    if (productNamesForDGNlib.ToList().Exists(i => i.Equals(item.DisplayProductName)) || productNameforCreatingDgnLibFolder.ToList().Exists(i => i.Equals(item.DisplayProductName)))
                    {
                        System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\CONNECTAdvisor.dgnlib", item.WorkSpacePath + "\\System\\dgnlib\\CONNECTAdvisor.dgnlib", true);
                    }
                    else
                    {
                        System.IO.File.Copy(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\CONNECTAdvisor.dgnlib", item.WorkSpacePath + "\\System\\GUI\\CONNECTAdvisor.dgnlib", true);
                    }
                }
                catch (Exception dllNamePathException)
                {
                    Logger.OperationError("Caught Exception in copyFiles: ", dllNamePathException);
                }

                // Two registration styles. Listed products get CONNECTAdvisor lines added to
                // standards.cfg; every other product has those lines stripped from standards.cfg
                // and gets its own config\appl\CONNECTAdvisor.cfg instead. The Contains check
                // matches, for example, "Bentley PowerCivil for North America V8i (SELECTseries
                // 1)". This branch has no inner try, so an I/O error here goes to the outer catch
                // and the registry entry is not added.
                if (productNameForStandardCFGModification.ToList().Exists(i => i.Equals(item.DisplayProductName)) || item.DisplayProductName.Contains("Bentley PowerCivil for"))
                {
                    string[] standardCFGFileContent = System.IO.File.ReadAllLines(connectAdvisorRegistrySearch.InstallDir + "mdlapps\\standards.cfg");
                    string[] existingFileContent = new string[0];
                    // With no existing file the array stays empty, so both lines below are
                    // appended and AppendText creates the file, provided the Standards folder
                    // exists.
                    if (System.IO.File.Exists(item.WorkSpacePath + "\\Standards\\standards.cfg"))
                    {
                        //if there is previous standard.cfg take all the lines
                        existingFileContent = System.IO.File.ReadAllLines(item.WorkSpacePath + "\\Standards\\standards.cfg");
                    }
                    // Substring test against the lines read before any append, so rerunning
                    // copyFiles does not duplicate the entry as long as the line still has its
                    // exact spacing.
                    if (!existingFileContent.Any(s => s.Contains(dgnAppsList[0].ToString())))
                    {
                        using (System.IO.StreamWriter standardCFGfileWriter = System.IO.File.AppendText(item.WorkSpacePath + "\\Standards\\standards.cfg"))
                        {
                            standardCFGfileWriter.WriteLine(dgnAppsList[0].ToString());
                        }
                    }
                    // Checked on its own, so a file that holds only one of the two lines gets just
                    // the other one added.
                    if (!existingFileContent.Any(s => s.Contains(dgnAppsList[1].ToString())))
                    {
                        using (System.IO.StreamWriter standardCFGfileWriter = System.IO.File.AppendText(item.WorkSpacePath + "\\Standards\\standards.cfg"))
                        {
                            standardCFGfileWriter.WriteLine(dgnAppsList[1].ToString());
                        }
                    }
                }
                else
                {
                    string standardCfgFilePath = item.WorkSpacePath + "\\Standards\\standards.cfg";
                    try
                    {
                        string[] standardCFGfileContent = new string[0];
                        if (System.IO.File.Exists(item.WorkSpacePath + "\\Standards\\standards.cfg"))
                        {
                            //if there is previous standard.cfg take all the lines
                            standardCFGfileContent = System.IO.File.ReadAllLines(item.WorkSpacePath + "\\Standards\\standards.cfg");
                        }
                        // CreateText empties the file, which is why the old lines are read into
                        // memory first and then written back selectively.
                        using (System.IO.TextWriter standardCFGfileWriter = System.IO.File.CreateText(standardCfgFilePath))
                        {
                            foreach (string fileContent in standardCFGfileContent)
                            {
                                // A line is dropped when it is a substring of any dgnAppsList
                                // entry. The exact entry "MS_DGNAPPS     > CONNECTAdvisor.dll" is
                                // removed, but "MS_DGNAPPS > CONNECTAdvisor.dll" with a single
                                // space is kept because it is not contained in the entry. An empty
                                // line is also dropped, since every string contains the empty
                                // string.
                                if (!dgnAppsList.ToList().Exists(i => i.Contains(fileContent)))
                                {
                                    standardCFGfileWriter.WriteLine(fileContent);
                                }
                            }
                            standardCFGfileWriter.Close();
                        }
                    }
                    catch (Exception dgnAppException)
                    {
                        Logger.OperationError("copyFiles", dgnAppException);
                    }

                    //CONNECTADvisor.cfg File in the application
                    try
                    {
                        // Per-product config file in the application folder; it is rebuilt from
                        // scratch on each run, so it holds exactly the lines written below.
                        string CONNECTAdvisorCfgFilePath = item.ProgramPath + "config\\appl\\CONNECTAdvisor.cfg";
                        if (System.IO.File.Exists(CONNECTAdvisorCfgFilePath))
                        {
                            System.IO.File.Delete(CONNECTAdvisorCfgFilePath);
                        }
                        using (System.IO.TextWriter CONNECTAdvisorCfgFileWriter = System.IO.File.CreateText(CONNECTAdvisorCfgFilePath))
                        {
                            CONNECTAdvisorCfgFileWriter.WriteLine(dgnAppsList[2].ToString());
                            CONNECTAdvisorCfgFileWriter.WriteLine(dgnAppsList[1].ToString());
                            CONNECTAdvisorCfgFileWriter.Close();
                        }
                        // For these four products the MS_DGNLIBLIST line ends up in the file
                        // twice.
                        if (productNamefordgnlibListPathInConfig.ToList().Exists(i => i.Equals(item.DisplayProductName)))
                        {
                            using (System.IO.StreamWriter standardCFGfileWriter = System.IO.File.AppendText(CONNECTAdvisorCfgFilePath))
                            {
                                standardCFGfileWriter.WriteLine(dgnAppsList[1].ToString());
                            }
                        }
                    }
                    catch (Exception FileNotFoundException)
                    {
                        Logger.OperationError("Caught Exception in copyFiles: ", FileNotFoundException);
                    }
                }
                // Reached only if nothing above escaped to the outer catch; the ProductCode key
                // written here is the one deleteFiles later removes.
                addItemInToRegistry(item);
            }
            catch (Exception GeneralException)
            {
                Logger.OperationError("Caught Exception in copyFiles", GeneralException);
            }
        }

        /// <summary>
        /// Reverses copyFiles for one product and does not need the CONNECTAdvisor install
        /// location. Each removal has its own try, so a locked file or a missing folder only skips
        /// that step. File.Delete itself does not throw when the file is absent but its folder
        /// exists.
        /// </summary>
        public static void deleteFiles(RegistrySearch item)
        {
            try
            {
                System.IO.File.Delete(item.ProgramPath + "assemblies\\CONNECTAdvisor.dll");
            }
            catch (Exception cAdvisorException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", cAdvisorException);
            }
            try
            {
                System.IO.File.Delete(item.ProgramPath + "assemblies\\CONNECTAdvisor.commands.xml");
            }
            catch (Exception cAdvisorXmlException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", cAdvisorXmlException);
            }
            try
            {
                System.IO.File.Delete(item.ProgramPath + "assemblies\\CONNECTAdvisor.dll.config");
            }
            catch (Exception cAdvisorDllConfigException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", cAdvisorDllConfigException);
            }
            try
            {
                System.IO.File.Delete(item.ProgramPath + "assemblies\\KeyInCommandsToIgnore.txt");
            }
            catch (Exception cAdvisorKeyInCommandsToIgnoreException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", cAdvisorKeyInCommandsToIgnoreException);
            }
            //OOP
            try
            {
                System.IO.File.Delete(item.ProgramPath + "assemblies\\FrameworkCOMAPI.dll");
            }
            catch (Exception COMAPIDllDeleteException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", COMAPIDllDeleteException);
            }

            try
            {
                if (System.IO.File.Exists(item.ProgramPath + "assemblies\\Bentley.Connect.Advisor.Api.dll"))
                {
                    System.IO.File.Delete(item.ProgramPath + "assemblies\\Bentley.Connect.Advisor.Api.dll");
                }
            }
            catch (Exception CONNECTAdvisorAPIException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", CONNECTAdvisorAPIException);
            }

            try
            {
                if (System.IO.File.Exists(item.ProgramPath + "assemblies\\ConnectAdvisorAPI.dll"))
                {
                    System.IO.File.Delete(item.ProgramPath + "assemblies\\ConnectAdvisorAPI.dll");
                }
            }
            catch (Exception ConnectAdvisorApiDllDeleteException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", ConnectAdvisorApiDllDeleteException);
            }
            //DgnLib Files

            try
            {
                // Same list test as in copyFiles, so the dgnlib is removed from the folder it was
                // copied into.
                if (productNamesForDGNlib.ToList().Exists(i => i.Equals(item.DisplayProductName)) || productNameforCreatingDgnLibFolder.ToList().Exists(i => i.Equals(item.DisplayProductName)))
                {
                    System.IO.File.Delete(item.WorkSpacePath + "\\System\\dgnlib\\CONNECTAdvisor.dgnlib");
                }
                else
                {
                    System.IO.File.Delete(item.WorkSpacePath + "\\System\\GUI\\CONNECTAdvisor.dgnlib");
                }
            }
            catch (Exception DgnLibDeleteException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", DgnLibDeleteException);
            }

            //Config Files
            try
            {
                // Attempted for every product, including those registered through standards.cfg
                // that never had this file.
                System.IO.File.Delete(item.ProgramPath + "config\\appl\\CONNECTAdvisor.cfg");
            }
            catch (Exception ConfigDeleteException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", ConfigDeleteException);
            }

            //standard cfg file
            try
            {
                // Same filter as the non-standards branch of copyFiles, applied to every product,
                // so lines appended by the standards.cfg branch are removed too. If no
                // standards.cfg existed, CreateText leaves an empty one behind.
                string standardCfgFilePath = item.WorkSpacePath + "\\Standards\\standards.cfg";
                string[] standardCFGfileContent = new string[0];
                if (System.IO.File.Exists(item.WorkSpacePath + "\\Standards\\standards.cfg"))
                {
                    //if there is previous standard.cfg take all the lines
                    standardCFGfileContent = System.IO.File.ReadAllLines(item.WorkSpacePath + "\\Standards\\standards.cfg");
                }
                using (System.IO.TextWriter standardCFGfileWriter = System.IO.File.CreateText(standardCfgFilePath))
                {
                    foreach (string fileContent in standardCFGfileContent)
                    {
                        if (!dgnAppsList.ToList().Exists(i => i.Contains(fileContent)))
                        {
                            standardCFGfileWriter.WriteLine(fileContent);
                        }
                    }
                    standardCFGfileWriter.Close();
                }
            }
            catch (Exception dgnAppException)
            {
                Logger.OperationError("Caught Exception in deleteFiles: ", dgnAppException);
            }

            try
            {
                // The registry entry is removed last, after all file steps have been attempted.
                deleteItemKeyFromRegistry(item);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Caught Exception in deleteFiles", ex);
            }
        }

        /// <summary>
        /// Finds CONNECTAdvisor's own product key under Installed_Products by its fixed subkey
        /// name, compared case-insensitively, and stores its DisplayProductName, ProductName and
        /// InstallDir in the static field. Nothing is stored when the parent key or that subkey is
        /// missing, and any registry error is logged.
        /// </summary>
        private static void setCONNECTAdvisorPathfromRegistry()
        {
            try
            {
                RegistryKey localmacinekey = Registry.LocalMachine;
                // Opened writable, so the process needs write rights on this HKLM key; without
                // them the call throws, the error is logged and the field stays null.
                localmacinekey = localmacinekey.OpenSubKey(getSubKeyNamesAccToArch(SubKeyEnums.InstalledProduct), true);
                if (localmacinekey != null)
                {
                    string[] subkeynames = localmacinekey.GetSubKeyNames();
                    foreach (string item in subkeynames)
                    {
                        RegistryKey regInstalledKey = localmacinekey.OpenSubKey(item);
                        // The value is tested first, so a subkey whose name matches but which
                        // lacks DisplayProductName is skipped.
                        if (regInstalledKey.GetValue("DisplayProductName") != null && (item.Equals("{E8F76A19-488E-48F2-AD57-FB37115CC4FB}", StringComparison.OrdinalIgnoreCase)))
                        {
                            connectAdvisorRegistrySearch = new RegistrySearch()
                            {
                                DisplayProductName = regInstalledKey.GetValue("DisplayProductName") == null ? "" : (String)regInstalledKey.GetValue("DisplayProductName"),
                                IsSelected = false,
                                ProductName = regInstalledKey.GetValue("ProductName") == null ? "" : (String)regInstalledKey.GetValue("ProductName"),
                                InstallDir = regInstalledKey.GetValue("InstallDir") == null ? "" : (String)regInstalledKey.GetValue("InstallDir")
                            };
                            Logger.info("Installed location from Registry: " + connectAdvisorRegistrySearch.InstallDir);
                            // Stops at the first match.
                            break;
                        }
                    }
                }
            }
            catch (Exception registryACtivityException)
            {
                Logger.OperationError("Get CONNECT Advisor path from registry", registryACtivityException);
            }
        }
        /// <summary>
        /// Deletes Integrated_Products_With_CONNECTAdvisor\ProductCode. DeleteSubKey throws if that
        /// key is missing or has subkeys of its own; in either case the error is only logged.
        /// </summary>
        private static void deleteItemKeyFromRegistry(RegistrySearch item)
        {
            try
            {
                RegistryKey localmacinekey = Registry.LocalMachine;
                localmacinekey.DeleteSubKey(getSubKeyNamesAccToArch(SubKeyEnums.IntegratedProduct) + "\\" + item.ProductCode);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Delete item key from the registry for item : " + item.DisplayProductName, ex);
            }
        }

        /// <summary>
        /// Builds a RegistrySearch from an Installed_Products subkey, turning each missing value
        /// into an empty string; a value that is present but not a string fails the cast. Items
        /// start selected and enabled, and the workspace path comes from the value named
        /// WorkspacePath.
        /// </summary>
        public static RegistrySearch getRegistrySearchObject(RegistryKey regInstalledKey)
        {
            return new RegistrySearch()
            {
                DisplayProductName = regInstalledKey.GetValue("DisplayProductName") == null ? "" : (String)regInstalledKey.GetValue("DisplayProductName"),
                DisplayVersion = regInstalledKey.GetValue("DisplayVersion") == null ? "" : (String)regInstalledKey.GetValue("DisplayVersion"),
                IsSelected = true,
                IsEnabled = true,
                PowerPlatformVersion = regInstalledKey.GetValue("PowerPlatformVersion") == null ? "" : (String)regInstalledKey.GetValue("PowerPlatformVersion"),
                ProductName = regInstalledKey.GetValue("ProductName") == null ? "" : (String)regInstalledKey.GetValue("ProductName"),
                ProgramParentPath = regInstalledKey.GetValue("ProgramParentPath") == null ? "" : (String)regInstalledKey.GetValue("ProgramParentPath"),
                ProgramPath = regInstalledKey.GetValue("ProgramPath") == null ? "" : (String)regInstalledKey.GetValue("ProgramPath"),
                WorkSpacePath = regInstalledKey.GetValue("WorkspacePath") == null ? "" : (String)regInstalledKey.GetValue("WorkspacePath"),
                ProductCode = regInstalledKey.GetValue("ProductCode") == null ? "" : (String)regInstalledKey.GetValue("ProductCode")
            };
        }

        /// <summary>
        /// Mirrors a product's Installed_Products key into Integrated_Products_With_CONNECTAdvisor
        /// under the same ProductCode, copying every value with its original registry type.
        /// CreateSubKey opens the key if it already exists, so a repeat install overwrites values
        /// that have the same names. If the parent key does not exist, OpenSubKey returns null and
        /// the resulting exception is logged without creating anything.
        /// </summary>
        private static void addItemInToRegistry(RegistrySearch item)
        {
            try
            {
                RegistryKey localmacinekey = Registry.LocalMachine;
                localmacinekey = localmacinekey.OpenSubKey(getSubKeyNamesAccToArch(SubKeyEnums.IntegratedProduct), true);
                localmacinekey = localmacinekey.CreateSubKey(item.ProductCode);

                RegistryKey regInstalledItemkey = Registry.LocalMachine;
                regInstalledItemkey = regInstalledItemkey.OpenSubKey(getSubKeyNamesAccToArch(SubKeyEnums.InstalledProduct) + "\\" + item.ProductCode);
                // Only values are copied; subkeys of the source key are not.
                String[] keyNames = regInstalledItemkey.GetValueNames();
                foreach (string keyName in keyNames)
                {
                    object oValue = regInstalledItemkey.GetValue(keyName);
                    RegistryValueKind oKind = regInstalledItemkey.GetValueKind(keyName);
                    localmacinekey.SetValue(keyName, oValue, oKind);
                }
                localmacinekey.Close();
            }
            catch (Exception ex)
            {
                Logger.OperationError("Add item to the registry for item : " + item.DisplayProductName, ex);
            }
        }

        /// <summary>
        /// Maps the enum to a path under HKLM. On 64-bit Windows it uses the Wow6432Node path,
        /// where the 32-bit registry view keeps these keys, and on a 32-bit system the plain
        /// SOFTWARE path. Any other enum value yields an empty string.
        /// </summary>
        public static string getSubKeyNamesAccToArch(SubKeyEnums subkeyEnum)
        {
            try
            {
                string installedProductsSubKey = string.Empty;
                switch (subkeyEnum)
                {
                    case SubKeyEnums.InstalledProduct:
                        if (System.Environment.Is64BitOperatingSystem)
                        {
                            installedProductsSubKey = "SOFTWARE\\Wow6432Node\\Bentley\\Installed_Products";
                        }
                        else
                        {
                            installedProductsSubKey = "SOFTWARE\\Bentley\\Installed_Products";
                        }
                        break;

                    case SubKeyEnums.IntegratedProduct:
                        if (System.Environment.Is64BitOperatingSystem)
                        {
                            installedProductsSubKey = "SOFTWARE\\Wow6432Node\\Bentley\\Integrated_Products_With_CONNECTAdvisor";
                        }
                        else
                        {
                            installedProductsSubKey = "SOFTWARE\\Bentley\\Integrated_Products_With_CONNECTAdvisor";
                        }
                        break;
                    default:
                        break;
                }
                return installedProductsSubKey;
            }
            catch (Exception ex)
            {
                Logger.OperationError("getSubkeyNameAccToArch", ex);
                return "";
            }
        }
    }
}
