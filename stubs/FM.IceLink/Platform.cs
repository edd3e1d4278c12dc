// Stand-in for the IceLink SDK's platform helpers (FM.IceLink core): the process
// architecture, a file-existence check, the licence key (refused: no key is valid here) and the
// HTTP file download (refused: the stand-in reaches no network).
using System;

namespace FM.IceLink
{
    public class Platform
    {
        private static readonly Platform s_instance = new Platform();

        public static Platform Instance
        {
            get { return s_instance; }
        }

        /// <summary>The process's architecture (the framework's own enum).</summary>
        public System.Runtime.InteropServices.Architecture Architecture
        {
            get { return Environment.Is64BitProcess ? System.Runtime.InteropServices.Architecture.X64 : System.Runtime.InteropServices.Architecture.X86; }
        }
    }

    public class FileStream
    {
        public FileStream(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool Exists()
        {
            return System.IO.File.Exists(Path);
        }
    }

    public static class License
    {
        /// <summary>Refuses every key: the stand-in holds no licence.</summary>
        public static void SetKey(string key)
        {
            throw new UnauthorizedAccessException("The IceLink licence key is not valid.");
        }
    }

    public static class HttpFileTransfer
    {
        public static Future<object> DownloadFile(string url, string path)
        {
            return Promise<object>.RejectNow(new NotSupportedException("The IceLink stand-in downloads nothing: " + url));
        }
    }
}

namespace FM.IceLink.OpenH264
{
    public static class Utility
    {
        public static string GetDownloadUrl()
        {
            return "http://ciscobinary.openh264.org/openh264-1.7.0-win" + (Platform.Instance.Architecture == System.Runtime.InteropServices.Architecture.X86 ? "32" : "64") + ".dll.bz2";
        }
    }
}
