// Stand-in for the Windows Script Host shortcut object: Save writes the link as a small text file
// ([InternetShortcut]-style key=value lines) at FullName, since shell links are a Windows format.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName)
        {
            FullName = fullName;
            Arguments = string.Empty;
            IconLocation = string.Empty;
            TargetPath = string.Empty;
            WorkingDirectory = string.Empty;
        }

        public string FullName { get; private set; }
        public string Arguments { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        public void Save()
        {
            var text = new StringBuilder();
            text.AppendLine("[Shortcut]");
            text.AppendLine("TargetPath=" + TargetPath);
            text.AppendLine("Arguments=" + Arguments);
            text.AppendLine("WorkingDirectory=" + WorkingDirectory);
            text.AppendLine("IconLocation=" + IconLocation);
            File.WriteAllText(FullName, text.ToString());
        }
    }
}
