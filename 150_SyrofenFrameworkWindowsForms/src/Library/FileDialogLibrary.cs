/*
 * Shows a file dialog limited to one extension and reports whether the user confirmed it; the
 * chosen path comes back through the out parameter, or null on cancel, and each dialog is disposed
 * before returning. The filter pairs a description with a pattern, so "Text" and "txt" become
 * "Text (*.txt)|*.txt".
 */
using System.Windows.Forms;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Library
{
	public sealed class FileDialogLibrary
	{
		private FileDialogLibrary()
		{}

		public static bool OpenFileInteractively(string afilename, string aext, string adescription, out string apath)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			
			fileDialog.CheckFileExists = true;
			fileDialog.FileName = afilename;
			fileDialog.DefaultExt = aext;
            fileDialog.Filter = adescription + " (*." + aext + ")|*." + aext;
			
			bool result = (fileDialog.ShowDialog() == DialogResult.OK);
			
			if (result)
			{
				apath = fileDialog.FileName;
			}
			else
			{
				apath = null;
			}
			fileDialog.Dispose();
			return result;
		}
		
		public static bool SaveFileInteractively(string afilename, string aext, string adescription, out string apath)
		{
			SaveFileDialog lfileDialog = new SaveFileDialog();
			
			// The title is looked up from TextManager.Current by key. The other settings let the
			// user name a new file, require its folder to exist, prompt before overwriting, and
			// append aext when a name is typed without an extension.
			lfileDialog.Title = TextManager.Current["saveFile"];
			lfileDialog.CheckFileExists = false;
			lfileDialog.CheckPathExists = true;
			lfileDialog.OverwritePrompt = true;
			lfileDialog.ValidateNames = true;
			lfileDialog.FileName = afilename;
			lfileDialog.DefaultExt = aext;
			lfileDialog.AddExtension = true;
            lfileDialog.Filter = adescription + " (*." + aext + ")|*." + aext;

			bool result = (lfileDialog.ShowDialog() == DialogResult.OK);
			
			if (result)
			{
				apath = lfileDialog.FileName;
			}
			else
			{
				apath = null;
			}
			lfileDialog.Dispose();
			return result;
		}
    }
}
