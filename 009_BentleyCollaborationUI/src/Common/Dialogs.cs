/*
 * Shows the panel's modal file and folder pickers and turns the user's choice into a FileInfo or
 * DirectoryInfo.
 */
using System.IO;

namespace Bentley.Collaboration.UI.Common
{
    /// <summary>
    /// The panel's file and folder dialogs. Each returns null when the user cancels.
    /// </summary>
    public static class Dialogs
    {
        public static FileInfo OpenSelectFileDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            // ShowDialog returns a nullable bool, so comparing it with true treats both false and
            // null as a cancel.
            return dialog.ShowDialog() == true ? new FileInfo(dialog.FileName) : null;
        }

        public static FileInfo OpenSaveFileDialog(string fileName)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            // The given name pre-fills the name box, but the returned FileInfo uses whatever name
            // the user leaves there.
            dialog.FileName = fileName;
            return dialog.ShowDialog() == true ? new FileInfo(dialog.FileName) : null;
        }

        public static DirectoryInfo OpenSelectFolderDialog()
        {
            // The WinForms dialog is disposable, so using releases it after the result has been
            // read.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? new DirectoryInfo(dialog.SelectedPath) : null;
            }
        }
    }
}
