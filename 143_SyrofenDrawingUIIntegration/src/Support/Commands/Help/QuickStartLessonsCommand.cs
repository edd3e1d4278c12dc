/*
 * Ribbon command that opens the application's lesson file with the shell's default handler,
 * enabled only if that file existed when the command was built. The file check runs once in the
 * constructor, so a file added or removed later does not change CanExecute. Execute passes the
 * path to OpenURL, which logs any launch failure instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Help
{
    public class QuickStartLessonsCommand : RibbonCommandBase
    {
        private Boolean m_boolFileExist;

        public QuickStartLessonsCommand(SyrofenParentFormUIModelBase parentFormUIModel) : base("HelpQuickStartLessons", parentFormUIModel)
        {
             m_boolFileExist = System.IO.File.Exists(ParentFormUIModel.ApplicationModel.Description.LessonFile);
        }

        public override bool CanExecute(object parameter)
        {
            return m_boolFileExist;
        }

        public override void Execute(object parameter)
        {
            OpenURL(ParentFormUIModel.ApplicationModel.Description.LessonFile);
        }

        private bool OpenURL(string URL)
        {
            try
            {
                // UseShellExecute lets the shell choose the program registered for the file type
                // rather than running the path as an executable.
                Process.Start(new ProcessStartInfo(URL) { UseShellExecute = true });
                return true;
            }
            catch(Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, e + ": " + URL);
                return false;
            }
        }
    }
}
