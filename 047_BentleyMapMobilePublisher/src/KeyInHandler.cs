/*
 * Entry points for the publisher's key-ins: setting the source, package and iModel paths,
 * publishing, help, debug, mode, all-features and version. Publish reads a settings file named in
 * its arguments; paths stored earlier by SetSource, SetPackage and Set_iModel then override the
 * loaded values, and a valid result is published at once. Without valid settings it builds default
 * info and shows the wizard form, and closing that form with OK publishes the edited info. Both
 * routes end in the private Publish(JobInfo), which fixes the input, intermediate and output
 * paths, publishes settings and data, then launches the console publisher. The argument fields are
 * static, so their values persist from one key-in to the next.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.Shared;
using Bentley.Map.Mobile.NativeApiWrapper;
using BentleyApplication = Bentley.MicroStation.Application;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Publisher.UI;

using log4net;

namespace Bentley.Map.Mobile.Publisher
    {
    static class KeyInHandler
        {
        private static ILog s_log = log4net.LogManager.GetLogger(typeof(KeyInHandler));

        #region Keyin arguments

        /// <summary>
        /// Kept across key-ins. A PUBLISH with empty arguments reuses the last settings file given.
        /// </summary>
        private static string s_settingsFile = null;
        /// <summary>
        /// These overrides apply to every later PUBLISH. Package and iModel are replaced only by
        /// new values; the source is also cleared when SetSource gets a path that does not exist.
        /// </summary>
        private static string s_sourceFile = null;
        private static string s_packageFile = null;
        private static string s_imodelFile = null;


        /// <summary>
        /// Matches names case-insensitively. When a name appears more than once, the last match
        /// wins, and double quotes around the value are removed. For example, {"in=\"a.dgn\"",
        /// "IN=b.dgn"} with name "in" gives b.dgn.
        /// </summary>
        private static string GetArgValue(string[] argsPairs, string name)
            {
            string value = null;
            for (int i = 0; i < argsPairs.GetLength(0); ++i)
                {
                int equal = argsPairs[i].IndexOf("=");
                if (0 == String.Compare(name, argsPairs[i].Substring(0, equal), true))
                    {
                    value = argsPairs[i].Substring(equal + 1).Trim(new char[] { '\"' });
                    }
                }
            return value;
            }

        /// <summary>
        /// This method parses the keyin arguments and fills the optional variables.
        /// </summary>
        ///
        private static bool ParseArguments(ref JobInfo jobInfo, string arguments)
            {
            char[] trim = { '\"' };          
            // Outer spaces are stripped first, then quotes, so "\"C:\s.xml\"" yields C:\s.xml.
            // Empty or quote-only arguments leave the previous settings file in place.
            if (null != arguments && !String.IsNullOrEmpty(arguments.Trim().Trim(trim)))
                {
                s_settingsFile = arguments.Trim().Trim(trim);
                }

            // Fails when no settings file has ever been given, which sends Publish to the wizard.
            bool readSucceeded = ReadSettingsFile(ref jobInfo, s_settingsFile);
            if (!readSucceeded) return false;
            
            // The overrides are applied after the file is read, so paths set by key-in win over
            // those stored in the settings.
            if (null != s_sourceFile)
                {
                jobInfo.PublishingInfo.InputFile = s_sourceFile;
                }
            if (null != s_packageFile)
                {
                jobInfo.PublishingInfo.IntermediateFile = s_packageFile;
                }
            if (null != s_imodelFile)
                {
                jobInfo.PublishingInfo.OutputFile = s_imodelFile;
                }

            // A false result here also routes Publish to the wizard, even though the file was
            // read.
            return PublishingInfoManager.IsValid(jobInfo.PublishingInfo);
            }

        private static bool ReadSettingsFile(ref JobInfo jobInfo, string settingsFile)
            {
            if (null == settingsFile || 0 == settingsFile.Length)
                return false;

            // A relative path is reported and rejected; it is not resolved against any folder.
            if (!Path.IsPathRooted(settingsFile))
                {
                string msg = String.Format(Res.Error_Detailed_Only_full_settings_path_accepted, settingsFile);
                BentleyApplication.MessageCenter.ShowErrorMessage(Res.Error_Brief_Only_full_settings_path_accepted, msg, false);
                return false;
                }

            if (!File.Exists(settingsFile))
                {
                s_log.Error(String.Format(Res.Error_Detailed_Settings_file_does_not_exist, settingsFile));
                BentleyApplication.MessageCenter.ShowErrorMessage(Res.Error_Brief_Settings_file_does_not_exist,
                    String.Format(Res.Error_Detailed_Settings_file_does_not_exist, settingsFile), false);
                return false;
                }

            // ReadJobInfo returns null on success. A non-null error, a null job or a null
            // publishing info all count as failure, and the error text is shown when there is one.
            string error = PublishingInfoManager.ReadJobInfo(out jobInfo, settingsFile);
            if (null != error || jobInfo == null || jobInfo.PublishingInfo == null)
                {
                s_log.Error(String.Format(Res.Error_loading_settings, settingsFile));
                BentleyApplication.MessageCenter.ShowErrorMessage(Res.Error_loading_settings, error ?? Res.Error_loading_settings, false);
                return false;
                }

            PublishingInfo info = jobInfo.PublishingInfo;
            // The comparison is case-sensitive, so "site.IMODEL" becomes "site.IMODEL.imodel".
            if (!(Path.GetExtension(info.OutputFile).Equals(".imodel")))
                {
                info.OutputFile = String.Format("{0}{1}", info.OutputFile, ".imodel");
                }

            // The settings path becomes ConfigFile, which the launcher passes as --config-file.
            // Because it is rooted, it is passed unchanged.
            jobInfo.PublishingInfo.ConfigFile = settingsFile;
            return true;
            }

        /// <summary>
        /// Stores a source file that later replaces the settings' input file, but only if that file
        /// exists.
        /// </summary>
        public static void SetSource(string arguments)
            {
            char[] trim = { '\"' };
            if (null == arguments || String.IsNullOrEmpty(arguments.Trim().Trim(trim)))
                return;

            // Cleared before the existence check, so a missing path drops any earlier source
            // rather than keeping it.
            s_sourceFile = null;

            if (!File.Exists(arguments.Trim().Trim(trim)))
                {
                s_log.ErrorFormat("Source Does not Exist {0}", arguments.Trim().Trim(trim));
                return;
            }
            s_sourceFile = arguments.Trim().Trim(trim);

            s_log.InfoFormat("Set Source {0}", s_sourceFile);
        }

        public static void SetPackage(string arguments)
            {
            char[] trim = { '\"' };
            if (null == arguments || String.IsNullOrEmpty(arguments.Trim().Trim(trim)))
                return;

            // The package path is stored without any existence check.
            s_log.InfoFormat("Set Package {0}", arguments.Trim().Trim(trim));
            s_packageFile = arguments.Trim().Trim(trim);
            }

        public static void Set_iModel(string arguments)
            {
            char[] trim = { '\"' };
            if (null == arguments || String.IsNullOrEmpty(arguments.Trim()))
                return;

            s_log.InfoFormat("Set iModel {0}", arguments.Trim().Trim(trim));
            s_imodelFile = arguments.Trim().Trim(trim);
            }

        // Expiration date is set as follows:
        // 1. Check the expiry date configuration variable. If non-empty, use that value.
        // 2. Otherwise check the expires-in configuration variable. If non-empty and a valid integer,
        //    calculate as today's date plus the offset in the config variable (offset in days).
        private static void SetExpirationDate(PublishingInfo publishingInfo)
            {
            if (null == publishingInfo) return;

            // An explicit date always wins. Otherwise, with expires-in "30", the result is today
            // plus 30 days, written as a short date in the current culture.
            string expiryDate = ConfigVar.GetExpiryDate();
            if (string.IsNullOrEmpty(expiryDate))
                {
                string expiresIn = ConfigVar.GetExpiresIn();
                if (!string.IsNullOrEmpty(expiresIn))
                    {
                    int expiresForDays = 0;
                    if (int.TryParse(expiresIn, out expiresForDays))
                        {
                        DateTime expiryDateTime = DateTime.Now.Date;
                        expiryDateTime = expiryDateTime.AddDays(expiresForDays);
                        expiryDate = expiryDateTime.ToShortDateString();
                        }
                    else
                        {
                        // An unparsable offset is only logged. The date stays whatever the date
                        // variable returned, null or empty.
                        s_log.Error(String.Format(Res.Error_ExpiresIn_Invalid, expiresIn));
                        }
                    }
                }

            // Always assigned, so any expiration date loaded from the settings file is replaced.
            publishingInfo.ExpirationDate = expiryDate;
            }

        /// <summary>
        /// Any non-empty argument is taken as the settings file path.
        /// </summary>
        public static void Publish(string arguments)
            {
            s_log.Info("Started publishing for Map Mobile.");
            s_log.Debug(String.Format("KeyInHandler.Publisher begin, arguments: {0}", arguments));

            // The license is checked before any argument is looked at.
            Licensing.CheckLicense(s_log);

            bool runSilently = (null != arguments && !string.IsNullOrEmpty(arguments.Trim()));
            JobInfo jobInfo = null;
            // Read before parsing so that, on the wizard route, it can name the default output
            // file.
            string inputProjectFile = MdlHelper.GetProjectFileName();
            if (ParseArguments(ref jobInfo, arguments))
                {
                s_log.Debug("KeyInHandler.Publisher ParseArguments returned true");
                if (null != jobInfo) SetExpirationDate(jobInfo.PublishingInfo);
                s_log.Debug("KeyInHandler.Publisher calling Publish(jobInfo)");
                Publish(jobInfo);
                s_log.Debug("KeyInHandler.Publisher called Publish(jobInfo)");
                }
            else
                {
                s_log.Debug("KeyInHandler.Publisher ParseArguments returned false");
                jobInfo = new JobInfo();
                // Default info comes from the factory. If it gives no output file, the open
                // project's path with .imodel is used, so C:\p\site.dgn gives C:\p\site.imodel.
                jobInfo.PublishingInfo = XftFactory.BuildPublishingInfo(!GetAllFeatures());
                SetExpirationDate(jobInfo.PublishingInfo);
                jobInfo.PublishingInfo.OutputFile = 
                    (!string.IsNullOrEmpty(jobInfo.PublishingInfo.OutputFile))? jobInfo.PublishingInfo.OutputFile: 
                    ChangeFileExtension( inputProjectFile, ".imodel");

                PublishingWizardForm publishingDialog = new PublishingWizardForm(jobInfo.PublishingInfo);
                // Show is modeless, so this method returns at once. Publishing continues in the
                // FormClosed handler after the user closes the dialog.
                publishingDialog.FormClosed += new FormClosedEventHandler(PublishingDialog_FormClosed);
                s_log.Debug("KeyInHandler.Publisher calling publishingDialog.Show");
                publishingDialog.Show();
                s_log.Debug("KeyInHandler.Publisher called publishingDialog.Show");
                }
            s_log.Debug("KeyInHandler.Publisher end");
            }

        static void PublishingDialog_FormClosed(object sender, FormClosedEventArgs e)
            {
            PublishingWizardForm publishingDialog = (PublishingWizardForm)sender;
            // Only OK publishes. The info is read before Dispose, and a new schema is built for
            // each run.
            if (publishingDialog.DialogResult == DialogResult.OK)
                {
                s_log.Debug("User clicked 'OK' on publishing dialog.");
                PublishingInfo publishingInfo = publishingDialog.PublishingInfo;
                publishingDialog.Dispose();

                GeospatialSchema schema = SettingsPublisher.BuildGeospatialSchema();
                JobInfo jobInfo = new JobInfo(publishingInfo, schema);
                Publish(jobInfo);
                }
            else
                {
                s_log.Info("Publishing has been cancelled.");
                }
            }

        private static void Publish(JobInfo jobInfo)
            {
            s_log.Debug("KeyInHandler.Publish(jobInfo) begin");

            PublishingInfo publishingInfo = jobInfo.PublishingInfo;
            // The open project is the input only when neither the settings nor the source key-in
            // supplied one.
            if (string.IsNullOrEmpty(publishingInfo.InputFile))
                publishingInfo.InputFile = MdlHelper.GetProjectFileName();
            // Write access is tested in the input file's folder, which is where the intermediate
            // file goes by default. A refusal stops everything before any file is written.
            if (!HasWriteAccess(Path.GetDirectoryName(publishingInfo.InputFile)))
                {
                string errorMessage = string.Format(Res.Error_Cannot_create_directory_no_permissions, Path.GetDirectoryName(publishingInfo.InputFile));
                BentleyApplication.MessageCenter.ShowErrorMessage(Res.Error_Cannot_create_directory_no_permissions_title, errorMessage, false);
                s_log.Error(errorMessage);
                return;
                }
            
            // Default intermediate name example: InputFile C:\p\site.dgn, JobId 7 and no
            // intermediate-dir variable give C:\p\site.7.i.dgn.
            if (null == publishingInfo.IntermediateFile || 0 == publishingInfo.IntermediateFile.Length)
                {
                string intermediateDir = ConfigVar.GetIntermediateDir();
                if (string.IsNullOrEmpty(intermediateDir)) intermediateDir = Path.GetDirectoryName(publishingInfo.InputFile);
                publishingInfo.IntermediateFile = string.Format("{0}.{1}.i.dgn",
                    Utilities.CombinePaths(intermediateDir,
                                            Path.GetFileNameWithoutExtension(publishingInfo.InputFile)),
                    publishingInfo.JobId);
                s_log.Debug(string.Format("KeyInHandler.Publish, intermediate file: {0}", publishingInfo.IntermediateFile));
                }

            publishingInfo.OutputFile = publishingInfo.OutputFile.Trim();

            string fileName = Path.GetFileName(publishingInfo.OutputFile);

            // An empty name, as with "C:\out\", falls back to the input name with .imodel. With
            // input site.dgn this gives C:\out\site.imodel.
            if (string.IsNullOrEmpty(fileName))
                {
                fileName = Path.GetFileName(ChangeFileExtension(publishingInfo.InputFile, ".imodel"));
                }
            // Only the file-name part is cleaned: each invalid character becomes '_', so
            // "a:b.imodel" becomes "a_b.imodel". The directory part is left unchanged.
            foreach(char invalidChar in Path.GetInvalidFileNameChars())
                {
                fileName = fileName.Replace(invalidChar, '_');
                }

            publishingInfo.OutputFile =
                Utilities.CombinePaths(Path.GetDirectoryName(publishingInfo.OutputFile), fileName);

            // Added when missing, with the same case-sensitive check used for settings files.
            if (!Path.GetExtension(publishingInfo.OutputFile).Equals(".imodel"))
                {
                publishingInfo.OutputFile = String.Format("{0}{1}", publishingInfo.OutputFile, ".imodel");
                }
            s_log.Debug(string.Format("KeyInHandler.Publish, output file: {0}", publishingInfo.OutputFile));

            try
                {
                s_log.Debug("KeyInHandler.Publish, calling Publisher.Publish");

                // Order matters: settings are published before the data, and the console publisher
                // runs last because its --input is the intermediate file.
                SettingsPublisher.Instance.PublishSettings(publishingInfo);
                Publisher.Instance.Publish(publishingInfo);

                s_log.Debug("KeyInHandler.Publish, called Publisher.Publish");

                string fontPaths = ConfigVar.GetFontPaths();
                bool debug = ConfigVar.GetDebugMode();
                IModelToDgnDbPublisherLauncher ctd = new IModelToDgnDbPublisherLauncher(publishingInfo, RemoveSymbologyFilesExtensions(fontPaths), debug);
                s_log.Debug("KeyInHandler.Publish, calling IModelToDgnDbPublisherLauncher.LaunchPublisher");
                // The launcher waits for the console program only in iCS mode. In any other mode
                // this call returns while the program is still running.
                ctd.LaunchPublisher(ConfigVar.GetIcsMode());
                s_log.Debug("KeyInHandler.Publish, called IModelToDgnDbPublisherLauncher.LaunchPublisher");
                }
            catch (UnauthorizedAccessException)
                {
                BentleyApplication.MessageCenter.ShowErrorMessage(Res.Error_Cannot_create_directory_no_permissions_title,
                    string.Format(Res.Error_Cannot_create_directory_no_permissions, publishingInfo.OutputFile), false);
                }
            s_log.Debug("KeyInHandler.Publish(jobInfo) end");
            }

        /// <summary>
        /// Example: C:\p\site.dgn with .imodel combines C:\p with site.imodel.
        /// </summary>
        private static string ChangeFileExtension(string file, string extension)
            {
            return Utilities.CombinePaths(Path.GetDirectoryName(file),
                string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file), extension));
            }

        /// <summary>
        /// Entries containing a wildcard are cut back to their folder, and all other entries pass
        /// unchanged. For example, "C:\fonts\*.shx;D:\rsc" gives "C:\fonts;D:\rsc", with the
        /// trailing separator trimmed off.
        /// </summary>
        private static string RemoveSymbologyFilesExtensions(string fullPaths)
            {
            string[] paths = fullPaths.Split(';');

            StringBuilder sb = new StringBuilder();

            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            foreach (string s in paths)
                {
                if (s.Contains("*"))
                    {
                    int temp = s.LastIndexOfAny(separators);
                    sb.Append(s.Substring(0, temp));
                    }
                else
                    {
                    sb.Append(s);
                    }
                sb.Append(";");
                }

            return sb.ToString().TrimEnd(';');
            }

        /// <summary>
        /// Tests write access by creating and deleting a new, randomly named file.
        /// </summary>
        private static bool HasWriteAccess(string path)
            {
            // A random name keeps the probe away from existing files. CreateNew fails rather than
            // overwrite a file that is already there.
            string tempPath = Utilities.CombinePaths(path, Path.GetRandomFileName());
            try
                {
                using (new FileStream(tempPath, FileMode.CreateNew))
                    {
                    }
                File.Delete(tempPath);
                }
            catch
                {
                // Any exception, including one from a missing folder, counts as no write access.
                return false;
                }
            return true;
            }

        /// <summary>
        /// Resolved from the assembly's folder, going two levels up and then into Documentation.
        /// </summary>
        private const string HELP_FILE_RELATIVE_PATH = @"..\..\Documentation\BentleyMapMobilePublisher.chm";
        const string PUBLISH_KEYIN_FORMAT = "PUBLISHER PUBLISH [<settings file>]";
        #endregion // Keyin arguments

        public static void ShowHelp(string unparsed)
            {
            string asPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string dir = Path.GetDirectoryName(asPath);
            string helpfilePath = Path.Combine(dir, HELP_FILE_RELATIVE_PATH);
            if (File.Exists(helpfilePath))
                {
                Process helpLauncher = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo(helpfilePath);
                // Shell execution opens the file with the viewer associated with its type.
                startInfo.UseShellExecute = true;
                helpLauncher.StartInfo = startInfo;
                helpLauncher.Start();
                }
            else
                {
                s_log.ErrorFormat("Help file not found at {0}.", helpfilePath);
                MessageBox.Show(Res.Help_file_not_found, Res.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        // Parses string indicating true/false as 'true' or 'false' or '1' or '0'
        private static bool TryParseBoolean(string unparsed, out bool boolVal)
            {
            // if it is parsable as a boolean, we are good
            if (Boolean.TryParse(unparsed, out boolVal))
                return true;

            // otherwise, look for an int representation
            int intVal;
            // Any integer is accepted, so "2" or "-1" give true and "0" gives false. A value like
            // "yes" fails, and callers then change nothing.
            if (Int32.TryParse(unparsed, out intVal))
                {
                // and use C style 0/not-0 convention with such integers
                boolVal = (intVal != 0);
                return true;
                }

            // fail all others
            return false;
            }

        public static void SetDebug(string unparsed)
            {
            bool isDebug;
            // Accepted values are stored as 1 or 0. Anything else leaves the variable as it was.
            if (TryParseBoolean(unparsed, out isDebug))
                ConfigVar.SetConfigVar("MAPMOBILEPUBLISHER_DEBUG", isDebug ? "1" : "0");
            }

        private const string MAPMOBILEPUBLISHER_ALL_FEATURES = "MAPMOBILEPUBLISHER_ALL_FEATURES";
        public static void SetMode(string unparsed)
            {
            // Only ICS, in any letter case, is accepted, and it is stored as typed. Other values
            // are ignored, so this key-in cannot switch the mode back.
            if(unparsed.ToUpper().Equals("ICS"))
                {
                ConfigVar.SetConfigVar("MAPMOBILEPUBLISHER_MODE", unparsed);
                }
            }

        private static bool GetAllFeatures()
            {
            // Only the exact value 1 enables all features; SetAllFeatures always writes either 1
            // or 0.
            return ConfigVar.ExpandConfigVar(MAPMOBILEPUBLISHER_ALL_FEATURES) == "1";
            }

        public static void SetAllFeatures(string unparsed)
            {
            bool allFeatures;
            if (TryParseBoolean(unparsed, out allFeatures))
                ConfigVar.SetConfigVar(MAPMOBILEPUBLISHER_ALL_FEATURES, allFeatures ? "1" : "0");
            }


        public static void ShowInfoMessage(string message)
            {
            if (!string.IsNullOrEmpty(message))
                BentleyApplication.MessageCenter.ShowInfoMessage(message, string.Empty, false);
            }

        public static void ShowErrorMessage(string message)
            {
            if (!string.IsNullOrEmpty(message))
                BentleyApplication.MessageCenter.ShowErrorMessage(message, string.Empty, false);
            }

        /// <summary>
        /// Reads the first 2048 bytes of the file and takes the 32-bit value at offset 60 as the
        /// position of the PE header. The 32-bit value 8 bytes past that position is read as
        /// seconds since 1970 UTC, and the result is returned in local time.
        /// </summary>
        private static DateTime RetrieveLinkerTimestamp(string filePath)
            {
            const int peHeaderOffset = 60;
            const int linkerTimestampOffset = 8;
            byte[] buffer = new byte[2048];
            using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                stream.Read(buffer, 0, 2048);
                }
            int i = BitConverter.ToInt32(buffer, peHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(buffer, i + linkerTimestampOffset);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(secondsSince1970);
            return dt.ToLocalTime();
            }

        public static void ShowVersion(string unparsed)
            {
            string dllPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string pathInfo = string.Format(Res.AddIn_Location, dllPath);
            DateTime linkTime = RetrieveLinkerTimestamp(dllPath);
            // The title holds the product name, then the file version, then the link date and
            // time.
            string titleInfo = string.Format("{0} {1}, {2} {3}", 
                Res.Map_Mobile_Publisher,
                System.Diagnostics.FileVersionInfo.GetVersionInfo(dllPath).FileVersion.ToString(),
                linkTime.ToShortDateString(),
                linkTime.ToShortTimeString());
            string mainMessage = string.Format("{0}\n\n{1}", titleInfo, pathInfo);
            BentleyApplication.MessageCenter.ShowInfoMessage(titleInfo, mainMessage, false);
            }
        }
    }
