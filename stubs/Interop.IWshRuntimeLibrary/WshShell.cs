// Stand-in for the Windows Script Host shell object (COM "WScript.Shell"): it names the special
// folders and makes shortcut objects. Folders that the system has no path for are kept under the
// local application data folder, one folder a name.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        IWshCollection SpecialFolders { get; }

        object CreateShortcut(string PathLink);
    }

    public class WshShell : IWshShell
    {
        public IWshCollection SpecialFolders
        {
            get { return new WshSpecialFolders(); }
        }

        /// <summary>Returns an IWshShortcut for the .lnk path; nothing is written until Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshCollection
    {
        object Item(ref object Index);
    }

    internal class WshSpecialFolders : IWshCollection
    {
        public object Item(ref object Index)
        {
            string name = Convert.ToString(Index);
            Environment.SpecialFolder folder;
            switch (name)
            {
                case "AllUsersDesktop": folder = Environment.SpecialFolder.CommonDesktopDirectory; break;
                case "AllUsersStartMenu": folder = Environment.SpecialFolder.CommonStartMenu; break;
                case "AllUsersPrograms": folder = Environment.SpecialFolder.CommonPrograms; break;
                case "AllUsersStartup": folder = Environment.SpecialFolder.CommonStartup; break;
                case "Desktop": folder = Environment.SpecialFolder.DesktopDirectory; break;
                case "StartMenu": folder = Environment.SpecialFolder.StartMenu; break;
                case "Programs": folder = Environment.SpecialFolder.Programs; break;
                case "Startup": folder = Environment.SpecialFolder.Startup; break;
                case "MyDocuments": folder = Environment.SpecialFolder.Personal; break;
                case "Favorites": folder = Environment.SpecialFolder.Favorites; break;
                case "AppData": folder = Environment.SpecialFolder.ApplicationData; break;
                default: return string.Empty;
            }
            string path = Environment.GetFolderPath(folder);
            if (path.Length == 0)
                path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WshSpecialFolders"), name);
            return path;
        }
    }
}
