/*
 * Picks an action from the first command-line argument, compared with case counted. "/install" and
 * "/uninstall" parse option flags and drive AutoCADInstaller, "/b" runs a batch script, "/regedit"
 * imports a registry file after filling in the current folder, and any other value is passed to
 * ProductIntegrator. With no arguments it does nothing. Exceptions on the installer and
 * ProductIntegrator paths go to SupportLibrary.DebugMessage, while failures on the script and
 * registry paths are ignored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Syrofen.Integrator.AutoCAD;

using System.Globalization;

namespace Syrofen.Integrator
{
    public class Integrator
    {
        /// <summary>
        /// Application entry point
        /// </summary>
        /// <param name="args">Command line arguments</param>
        [MTAThread]
        static void Main(string[] args)
		{
            if (args.Length == 0)
            {
                return;
            }

            if (args[0] == "/install" || args[0] == "/uninstall")
            {
                string sInstallFolder = string.Empty;
                string sReleaseVersion = string.Empty;
                string sCultureString = string.Empty;
                string sShortcutFilename = string.Empty;
                bool bMakeDesktopLink = false;

                if (args.Length > 1)
                {
                    // The second argument is taken as the install folder and made absolute against
                    // the current directory. It is read by position, separately from the flag
                    // loop.
                    sInstallFolder = Path.GetFullPath(args[1]);
                }

                // Walk through and process option flags first.
                for (int index = 0; index < args.Length; index++)
                {
                    // Uppercase this instance.
                    string sArgument = args[index].ToUpper(CultureInfo.InvariantCulture);

                    // Flags match without regard to case, and each one takes the next argument as
                    // its value; a flag in last place with no value is ignored. The loop starts at
                    // index 0, so any argument equal to a flag name is treated as that flag.
                    switch (sArgument)
                    {
                        case "/FORMAT":
                        case "/F":
                            if (index + 1 < args.Length) { sReleaseVersion = args[index + 1]; }
                            break;

                        case "/DESKLINK":
                        case "/D":
                            if (index + 1 < args.Length)
                            {
								// After trimming, any value except "0" turns on the desktop link,
								// so "1" or "yes" both enable it.
								if (args[index+1].Trim() != "0")
								{
									bMakeDesktopLink = true;
								}
                            }
                            break;

                        case "/SHORTCUTFILE":
                        case "/S":
                            if (index + 1 < args.Length)
                            {
                                // SetIniFilename is called as soon as the flag is read, which is
                                // before the installer is created below.
                                sShortcutFilename = args[index + 1].Trim();

                                // Set the filename to use for the specific platform
                                SupportLibrary.SetIniFilename(sShortcutFilename);

                            }
                            break;

                        case "/CULTURE":
                        case "/C":
                            if (index + 1 < args.Length) { sCultureString = args[index + 1]; }
                            break;

                        case "/DEBUG":
                            SupportLibrary.SetDebug();
                            break;
                    }
                }

                try
                {
                    // The installer runs only when this key exists under HKEY_LOCAL_MACHINE;
                    // otherwise the command ends without output.
                    if (SupportLibrary.SubKeyExists("Software\\AutoDesk\\AutoCAD", Registry.LocalMachine))
                    {
                        AutoCADInstaller installer = new AutoCADInstaller(sInstallFolder, sReleaseVersion, bMakeDesktopLink, sCultureString, sShortcutFilename);

                        if (args[0] == "/install") { installer.Install(); }
                        else if (args[0] == "/uninstall") { installer.Uninstall(); }

                        // A non-empty Exceptions string is shown to the user in an information box
                        // as a list of components that may not be integrated, not raised as an
                        // error.
                        if (installer.Exceptions != string.Empty)
                        {
                            MessageBox.Show("The following components might not have been integrated:\n" + installer.Exceptions + "\n\nIn some circumstances, this can cause problems running Bentley software in AutoCAD mode. We suggest that you attempt to use the software normally; if you experience problems, contact your Network Administrator for assistance with integrating the above components.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (System.Exception exc)
                {
                    // Exceptions are sent to SupportLibrary.DebugMessage along with their stack
                    // trace, so the process exits normally.
                    SupportLibrary.DebugMessage(exc.Message + "\n\n" + exc.StackTrace);
                }
            }
            else if (args[0] == "/b")
            {
                string sBatchScriptFile = "Syrofen.Integrator.bat";

                if (args.Length > 1)
                {
                    sBatchScriptFile = args[1].Trim();
                }

                // A relative script name resolves against the current directory. A rooted args[1]
                // is used as it is, because Path.Combine returns the second path when it is
                // rooted.
                string sFullBatchScriptFile = Path.Combine(Directory.GetCurrentDirectory(), sBatchScriptFile);

                try
                {
                    if (File.Exists(sFullBatchScriptFile))
                    {
                        // The script is started through its shell association, and the program
                        // waits for it to finish before exiting.
                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(sFullBatchScriptFile);

                        // Wait for the batch script to finish.
                        process.WaitForExit();

                    }
                }
                catch (System.Exception) { /* Not critical if this doesn't work */ }

            }
            else if (args[0] == "/regedit")
            {
                if (args.Length > 1)
                {
                    string sRegeditFile = Path.Combine(Directory.GetCurrentDirectory(), args[1]);

                    try
                    {
                        if (File.Exists(sRegeditFile))
                        {
                            StreamReader sr = new StreamReader(sRegeditFile);
                            string sContent = sr.ReadToEnd();
                            sr.Close();

                            // %INSTALLDIR% becomes the current directory with backslashes turned
                            // into forward slashes, so "C:\App" becomes "C:/App".
                            sContent = sContent.Replace("%INSTALLDIR%", Directory.GetCurrentDirectory().Replace('\\', '/'));

                            // The filled-in content goes to a new temporary file, so the source
                            // file is not changed.
                            sRegeditFile = Path.GetTempFileName();

                            StreamWriter sw = new StreamWriter(sRegeditFile);
                            sw.Write(sContent);
                            sw.Close();

                            // "/s" makes regedit import the file without prompting. Waiting for it
                            // ensures the import finishes before the temp file is deleted.
                            System.Diagnostics.Process process = System.Diagnostics.Process.Start("regedit.exe", "/s \"" + sRegeditFile + "\"");

                            process.WaitForExit();

                            File.Delete(sRegeditFile);
                        }
                    }
                    catch (System.Exception) { /* Not critical if this doesn't work */ }
                }
            }
            else
            {
                try
                {
                    // Creating ProductIntegrator with all the arguments is the only action on this
                    // path; the instance is not used afterwards.
                    ProductIntegrator integrator = new ProductIntegrator(args);
                }
                catch (System.Exception exc)
                {
                    SupportLibrary.DebugMessage(exc.Message + "\n\n" + exc.StackTrace);
                }
            }
        }
    }

}
