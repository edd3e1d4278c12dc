/*
 * Command-line entry point that checks for a model path argument, checks that the file exists, and
 * checks for the SS1 schema version file. It then opens and upgrades the model through FileUpdater
 * and returns the exit code. The code is 0 unless a check fails or an exception is caught, and
 * each failure returns a distinct negative ErrorCodes value.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Library;


namespace Syrofen.CivilStormSS1Updater
{
    static class Program
    {
        #region Initialize Code

        [STAThread]
        static int Main(string[] args)
        {
            #region Check the arguments

            if (args.Length == 0)
            {
                return ErrorCodes.NoFilename;
            }
            // Only the first argument is used, and any extra arguments are ignored.
            string filename = args[0];

            if (!File.Exists(filename))
            {
                return ErrorCodes.FileNoExists;
            }

            // Make sure the schema version file exists.
            if (!File.Exists(Path.GetFullPath(@"Syrofen.Domain.SchemaVersion_SS1.bin")))
            {
                return ErrorCodes.BinFileNoExists;
            }

            #endregion

            int exitCode = 0;
            // The using block calls Dispose, which calls Close again after the finally block.
            // Close's IsOpen check makes that second call do nothing.
            using (FileUpdater updater = new FileUpdater(filename))
            {
                try
                {

                    if (updater.Open())
                    {
                        updater.UpdateModel();
                    }
                }

                #region Catch any exception

                catch (Exception ex)
                {
                    // If we are not running interactive, then we cannot show a message box.
                    if (Environment.UserInteractive)
                    { 
                        // Display a message.
                        MessageBoxLibrary.ShowWarning(ex.Message, "CSD SS1 Updater");
                    }
                    // This covers exceptions from UpdateModel, including the progress form it
                    // creates. The warning box appears only in interactive sessions.
                    exitCode = ErrorCodes.Exception;
                }

                #endregion

                finally
                {
                    // This runs whether Open succeeded, returned false, or the update threw.
                    updater.Close();
                }
            }

            return exitCode;
        }
        #endregion
    }
}
