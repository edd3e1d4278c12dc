using System;
using System.Collections;
using System.IO;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.MX.Support;
using Syrofen.Support.Support;
using Microsoft.Win32;

namespace Syrofen.MX.Support
{
    /// <summary>
    /// This class is used check when the user import MXDrainage project. Some components, such as Chn element, Pit and Link are of style file.
    /// So it's essential to check whether the style files exist. This check trace back all style files.
    /// </summary>
    public class MXFileChecker
    {
        private SchemeItem m_MXSchemeData; // Schemeitem only have simple properties
        private SchemeList m_DRNReader; // Open drn file and get the SchemeItem
        private ArrayList m_IRLFiles; // All of IRL files in this scheme
        private ArrayList m_MissingIRLFiles; // Missing IRL files in this scheme
        private string m_PublicPath;
        private string m_ProjectPath;
        private string m_PrivatePath;
        private string m_SchemeFile; // The file name path for MXD file
        private bool m_IsMicroStation; // This flag is used check to check MXDrainage is MicroStation or Visual Studio version.

        #region Constructor
        public MXFileChecker() : this(true)
        {
        }

        public MXFileChecker(bool isMicroStation)
        {
            m_IsMicroStation = isMicroStation;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// MSSUBSURFACE_APPDIR is appended to PATH only when it is defined, non-empty and not
        /// already a substring of PATH, so repeated calls add it at most once.
        /// </summary>
        public void Initialize()
        {
            string pnSubsurfaceAppDirVariable = "";

            if (Bentley.Internal.MicroStation.Environment.IsVariableDefined("MSSUBSURFACE_APPDIR"))
            {
                pnSubsurfaceAppDirVariable = Bentley.Internal.MicroStation.Environment.ExpandVariable("MSSUBSURFACE_APPDIR");
            }

            if (
                !string.IsNullOrEmpty(pnSubsurfaceAppDirVariable) &&
                !System.Environment.GetEnvironmentVariable("PATH").Contains(pnSubsurfaceAppDirVariable))
            {
                System.Environment.SetEnvironmentVariable("PATH",
                                System.Environment.GetEnvironmentVariable("PATH")
                                + ";" + pnSubsurfaceAppDirVariable);
            }
        }

        /// <summary>
        /// The file path can be relative, the PPP path is relative path
        /// </summary>
        public void Initialize(string existingFileName, string cPublic, string cProject, string cPrivate)
        {
            m_PublicPath = cPublic;
            m_ProjectPath = cProject;
            m_PrivatePath = cPrivate;
            m_SchemeFile = existingFileName;
            // The path fields are stored before the existence check, so they change even when this
            // throws.
            if (!File.Exists(existingFileName))
            {
                throw new IOException(Syrofen.Support.Support.TextManager.Current["MXDrainage_FileNotExists", existingFileName]);
            }

            InitializeMXDRNReader(existingFileName, cPublic, cProject, cPrivate);
            ReadMXDRNFile(existingFileName);
        }
        #endregion

        #region Private data


        /// <summary>
        /// The security key is set only when the scheme list does not already hold this file.
        /// </summary>
        private void InitializeMXDRNReader(String fileName, string cPublic, string cProject, string cPrivate)
        {
            m_DRNReader = new SchemeListClass();
            // The PPP paths are set after the key, so later lookups in the scheme resolve
            // style-relative names against them.
            if (!m_DRNReader.ExistsScheme(fileName))
            {
                m_DRNReader.SetSecurityKey("SECURITY-KEY-PLACEHOLDER");
            }

            m_DRNReader.SetPPPPaths(cPublic, cProject, cPrivate);
        }

        private bool ReadMXDRNFile(string fileName)
        {
            bool newCreated = true;

            // The call passes newCreated by ref, and its value is ignored. A null result leaves
            // m_MXSchemeData null, and every check method then fails on access.
            m_MXSchemeData = m_DRNReader.Add(fileName, ref newCreated);

            if (m_MXSchemeData != null)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region public check methods
        /// <summary>
        /// Check all the IRL files whether exist one by one
        /// </summary>
        public bool CheckIRLFilesOK()
        {
            // Both lists are reset, so each call rebuilds them from scratch; the properties
            // recreate them lazily as empty lists.
            bool result = true;
            m_IRLFiles = null;
            m_MissingIRLFiles = null;

            foreach (PitItem pitItem in m_MXSchemeData.Pits)
            {
                if (pitItem != null)
                {
                    // Pits flagged as deleted, meaning any non-zero value, are skipped entirely.
                    if(pitItem.Deleted != 0)
                    {
                        continue;
                    }

                    // Determine whether the IRL file name is valid. 
                    // 1 - rule-based capture type
                    if (pitItem.CaptureDefinitionType == 1 && !string.IsNullOrEmpty(pitItem.CaptureRules))
                    {
                        // 2. First time enter this method, this method will get all of IRL files
                        //    Second time will check whether this file present on individual IRL file list
                        if (IRLFiles.Count > 0)
                        {
                            // Only the first list entry whose name differs triggers a check,
                            // because of the break. A pit whose rules name equals an entry causes
                            // no re-check of that entry.
                            foreach (string irlFileName in IRLFiles)
                            {
                                // check whether the IRLFileName exist
                                if (string.Compare(pitItem.CaptureRules.Trim(), irlFileName.Trim()) != 0)
                                {
                                    // The resolved path is what gets stored, while the comparison
                                    // above uses the raw rules name, so a stored entry and a raw
                                    // name rarely match.
                                    if (File.Exists(ReplacePPPWithPath(pitItem.CaptureRules)))
                                    {
                                        // If this item exist, skip it. Only add items is missing
                                        if (!IRLFiles.Contains(ReplacePPPWithPath(pitItem.CaptureRules)))
                                        {
                                            IRLFiles.Add(ReplacePPPWithPath(pitItem.CaptureRules));
                                        }
                                    }
                                    else
                                    {
                                        // Duplicates are suppressed, so each missing path appears
                                        // once no matter how many pits share it.
                                        if (!MissingIRLFiles.Contains(ReplacePPPWithPath(pitItem.CaptureRules)))
                                        {
                                            MissingIRLFiles.Add(ReplacePPPWithPath(pitItem.CaptureRules));
                                        }

                                        // check all the IRL files are OK
                                        result = false;
                                    }

                                    // One check per pit, taken against the first differing entry.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // first time, get all IRLFiles
                            if (File.Exists(ReplacePPPWithPath(pitItem.CaptureRules)))
                            {
                                // The first file found is added without a duplicate check, since
                                // the list is empty at this point.
                                IRLFiles.Add(ReplacePPPWithPath(pitItem.CaptureRules));
                            }
                            else
                            {
                                if (!MissingIRLFiles.Contains(ReplacePPPWithPath(pitItem.CaptureRules)))
                                {
                                    MissingIRLFiles.Add(ReplacePPPWithPath(pitItem.CaptureRules));
                                }

                                // check all the IRL files are OK
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Replace the style path to standard folder file name
        /// </summary>
        /// <param name="cFileName"></param>
        /// <returns></returns>
        public string ReplacePPPWithPath(string cFileName)
        {
            string path = cFileName;
            // The whole path is lower-cased, even when no prefix matches. For example,
            // "PublicStyles\\a.IRL" becomes m_PublicPath + "\\a.irl".
            path = path.ToLower();
            if (path.StartsWith("publicstyles", true, null))
            {
                // Replace substitutes every occurrence, not only the prefix. The configured path
                // itself keeps its own case.
                path = path.Replace("publicstyles", m_PublicPath);
            }
            else if (path.StartsWith("projectstyles", true, null))
            {
                path = path.Replace("projectstyles", m_ProjectPath);
            }
            else if (path.StartsWith("privatestyles", true, null))
            {
                path = path.Replace("privatestyles", m_PrivatePath);
            }

            return path;
        }

        /// <summary>
        /// Check whether there is .dpl style file, this style in storm sewer
        /// </summary>
        /// <returns></returns>
        public bool CheckDPLFileOK(out string filename)
        {
            filename = "";
            // 1. check whether there is .dpl file
            //if output element is Pit or Node, must check this file is existent
            if (!string.IsNullOrEmpty(this.m_MXSchemeData.PitLibraryFile)
                && this.m_MXSchemeData.PitLibraryFile.ToLower().Contains(".dpl"))
            {
                // The stored name must contain ".dpl" anywhere, compared case-insensitively. The
                // returned filename is resolved and trimmed.
                filename = ReplacePPPWithPath(this.m_MXSchemeData.PitLibraryFile).Trim();
                if (!File.Exists(filename))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // When no library is set, filename carries the localized error text instead of a
                // path, so callers must check the result before using it as a path.
                filename = Syrofen.Support.Support.TextManager.Current["NullOrEmptyError"];
                return false;
            }
        }

        /// <summary>
        /// Check whether there is .ddl file, this file is used for chn element of storm sewer
        /// </summary>
        /// <returns></returns>
        public bool CheckDDLFileOK(out string filename)
        {
            filename = "";

            // 2. check whether there is .ddl file
            //if output element is ChanS node or Channel, must check this file is existent
            if (!string.IsNullOrEmpty(this.m_MXSchemeData.OpenChannelLibraryFile)
                && this.m_MXSchemeData.OpenChannelLibraryFile.ToLower().Contains(".ddl"))
            {
                filename = ReplacePPPWithPath(this.m_MXSchemeData.OpenChannelLibraryFile).Trim();
                if (!File.Exists(filename))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                filename = Syrofen.Support.Support.TextManager.Current["NullOrEmptyError"];
                return false;
            }
        }

        /// <summary>
        /// Check whether there is .dcl file, this file is used for Pipe of storm sewer
        /// </summary>
        /// <returns></returns>
        public bool CheckDCLFileOK(out string filename)
        {
            filename = "";
            //3. check whether there is .dcl file
            //if output element is ChanS pipe or pipe, must check this file is existent
            if (!string.IsNullOrEmpty(this.m_MXSchemeData.CulvertPipeLibraryFile)
                && this.m_MXSchemeData.CulvertPipeLibraryFile.ToLower().Contains(".dcl"))
            {
                filename = ReplacePPPWithPath(this.m_MXSchemeData.CulvertPipeLibraryFile).Trim();
                if (!File.Exists(filename))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                filename = Syrofen.Support.Support.TextManager.Current["NullOrEmptyError"];
                return false;
            }
        }


        public bool CheckDHLFileOK(out string filename)
        {
            filename = "";

            if (!string.IsNullOrEmpty(this.m_MXSchemeData.CulvertHeadwallLibraryFile)
                && this.m_MXSchemeData.CulvertHeadwallLibraryFile.ToLower().Contains(".dhl"))
            {
                filename = ReplacePPPWithPath(this.m_MXSchemeData.CulvertHeadwallLibraryFile).Trim();
                if (!File.Exists(filename))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                filename = Syrofen.Support.Support.TextManager.Current["NullOrEmptyError"];
                return false;
            }
        }

        /// <summary>
        /// Check whether there is .prm file beside the scheme file
        /// </summary>
        /// <returns></returns>
        public bool CheckPRMFileOK(out string filename)
        {
            // The scheme file's extension is changed to ".prm" whatever its case.
            filename = ReplacePPPWithPath(System.IO.Path.ChangeExtension(this.m_SchemeFile, ".prm")).Trim();
            if (!File.Exists(filename))
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Check whether there is .ini file, this file is used for customize
        /// </summary>
        /// <returns></returns>
        public bool CheckINIFileOK(out string filename)
        {
            filename = ReplacePPPWithPath(System.IO.Path.ChangeExtension(this.m_SchemeFile, ".ini")).Trim();

            if (!File.Exists(filename))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Initialize GetMXPPPPaths To get public, project and private path
        /// </summary>
        public void GetMXPPPPaths(string MXProjectFile, ref String cPublic, ref String cProject, ref String cPrivate)
        {
            // Without MicroStation, the project and private paths are both the "Styles" folder
            // beside the project file.
            if (IsMicroStation)
            {
                // Set security key, otherwise can not get ppp style file path
                this.SetSecurityKey(MXProjectFile, ref cPublic, ref cProject, ref cPrivate);
            }
            else
            {
                cPublic = ((string)Microsoft.Win32.Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\" + MXDraiangeLibrary.GetMXDrainageRegistryPath(), 
                    @"Styles_Macros Location", 
                    string.Empty));

                // For example, "C:\\p\\x.drn" gives "C:\\p\\Styles\\". If the directory is null,
                // the result is just "\\Styles\\".
                cProject = cPrivate = System.IO.Path.GetDirectoryName(MXProjectFile) + "\\Styles\\";
            }
        }

        /// <summary>
        /// Initialize GetMXPPPPaths To get public, project and private path
        /// </summary>
        private void SetSecurityKey(string MXProjectFile, ref String cPublic, ref String cProject, ref String cPrivate)
        {
            // This is a local reader that shadows the field; the field's reader is left untouched.
            SchemeList m_DRNReader = new SchemeListClass();
            if (!m_DRNReader.ExistsScheme(MXProjectFile))
            {
                m_DRNReader.SetSecurityKey("SECURITY-KEY-PLACEHOLDER");
            }

            // PPP paths come from the scheme only when MX_SS3 or MX_SS4 is defined; otherwise the
            // registry-and-folder fallback is used.
            if (Bentley.Internal.MicroStation.Environment.IsVariableDefined("MX_SS3") || Bentley.Internal.MicroStation.Environment.IsVariableDefined("MX_SS4"))
            {
                m_DRNReader.GetPPPPaths(MXProjectFile, ref cPublic, ref cProject, ref cPrivate);
                StripDotPathComponent(ref cProject);
                StripDotPathComponent(ref cPrivate);
            }
            else
            {
                cPublic = ((string)Microsoft.Win32.Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\" + MXDraiangeLibrary.GetMXDrainageRegistryPath(),
                @"Styles_Macros Location",
                string.Empty));

                cProject = cPrivate = System.IO.Path.GetDirectoryName(MXProjectFile) + "\\Styles\\";
            }
        }

        private void StripDotPathComponent(ref string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Every ".\\" not part of "..\\" is removed, so "a\\.\\b" becomes "a\\b". It also cuts the tail of
                // names such as "x.\\".
                int dotPosition = path.IndexOf(@".\", System.StringComparison.InvariantCultureIgnoreCase);

                while (dotPosition > -1)
                {
                    if (dotPosition > 0 && path[dotPosition - 1] == '.')
                    {
                        dotPosition = path.IndexOf(@".\", dotPosition + @".\".Length, System.StringComparison.InvariantCultureIgnoreCase);
                        continue;
                    }

                    path = path.Remove(dotPosition, @".\".Length);
                    dotPosition = path.IndexOf(@".\", System.StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }

        #endregion

        #region Properties

        public ArrayList IRLFiles
        {
            get
            {
                if (m_IRLFiles == null)
                {
                    m_IRLFiles = new ArrayList();
                }

                return m_IRLFiles;
            }
        }

        public bool IsMicroStation
        {
            get
            {
                return m_IsMicroStation;
            }
        }

        public ArrayList MissingIRLFiles
        {
            get
            {
                if (m_MissingIRLFiles == null)
                {
                    m_MissingIRLFiles = new ArrayList();
                }
                return m_MissingIRLFiles;
            }
        }
        #endregion

    }

}
