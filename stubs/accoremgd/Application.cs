// Stand-in for the CAD host's (AutoCAD's) core application API (accoremgd.dll): the application
// with its documents and system variables, the command line's editor, and the command attribute.
// The host here is release 20.1 (2016). Its command line is the console: prompts and the commands
// sent to a document are written to Console.Out, and the user's answers are read from Console.In.
// CPROFILE is the active profile, which the host keeps as the default value of its Profiles key
// under HKEY_CURRENT_USER; other system variables are kept in memory for the session.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Microsoft.Win32;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name, bool changed)
        {
            Name = name;
            Changed = changed;
        }

        public string Name { get; private set; }

        public bool Changed { get; private set; }
    }

    public class Document
    {
        private readonly Editor m_editor;

        internal Document(string name)
        {
            Name = name;
            m_editor = new Editor(this);
        }

        public string Name { get; private set; }

        public Editor Editor
        {
            get { return m_editor; }
        }

        /// <summary>Sends the text to the document's command line, as if typed; a trailing space
        /// or newline ends the command.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            if (echoCommand)
            {
                Console.Out.Write("Command: " + command.TrimEnd(' ', '\n') + Environment.NewLine);
            }
        }
    }

    public class DocumentCollection
    {
        private readonly List<Document> m_documents = new List<Document>();

        internal DocumentCollection()
        {
            // The host starts with one new drawing open.
            m_documents.Add(new Document("Drawing1.dwg"));
            MdiActiveDocument = m_documents[0];
        }

        public Document MdiActiveDocument { get; private set; }

        public int Count
        {
            get { return m_documents.Count; }
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private const string PROFILES_KEY = "Profiles";
        private const string UNNAMED_PROFILE = "<<Unnamed Profile>>";

        private static readonly DocumentCollection s_documents;
        private static readonly Dictionary<string, object> s_variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        [DllImport("ole32.dll")]
        private static extern int CoInitializeEx(IntPtr reserved, int coInit);

        static Application()
        {
            // The host is an OLE host: COM is started before any add-in runs.
            CoInitializeEx(IntPtr.Zero, 2);
            s_variables["TRUSTEDPATHS"] = string.Empty;
            s_variables["WSCURRENT"] = "Drafting & Annotation";
            s_documents = new DocumentCollection();
        }

        public static event SystemVariableChangedEventHandler SystemVariableChanged;

        public static DocumentCollection DocumentManager
        {
            get { return s_documents; }
        }

        public static Version Version
        {
            get { return new Version(20, 1, 0, 0); }
        }

        public static object GetSystemVariable(string name)
        {
            if (string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
            {
                return ActiveProfile();
            }
            object value;
            if (!s_variables.TryGetValue(name, out value))
            {
                throw new ArgumentException("eInvalidInput: unknown system variable " + name);
            }
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            if (string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("eInvalidInput: CPROFILE is read-only");
            }
            s_variables[name] = value;
            SystemVariableChangedEventHandler handler = SystemVariableChanged;
            if (handler != null)
            {
                handler(null, new SystemVariableChangedEventArgs(name, true));
            }
        }

        private static string ActiveProfile()
        {
            HostApplicationServices services = HostApplicationServices.Current;
            if (services == null || services.UserRegistryProductRootKey == null)
            {
                return UNNAMED_PROFILE;
            }
            using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(services.UserRegistryProductRootKey + "\\" + PROFILES_KEY))
            {
                string name = profiles == null ? null : profiles.GetValue(string.Empty) as string;
                return string.IsNullOrEmpty(name) ? UNNAMED_PROFILE : name;
            }
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    using Autodesk.AutoCAD.ApplicationServices;

    public enum PromptStatus
    {
        None = 5000,
        Modeless = 5027,
        Other = -5019,
        OK = 5100,
        Keyword = -5005,
        Cancel = -5002,
        Error = -5001,
    }

    public class PromptStringOptions
    {
        public PromptStringOptions(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public bool AllowSpaces { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text)
        {
            Status = status;
            StringResult = text;
        }

        public PromptStatus Status { get; private set; }

        public string StringResult { get; private set; }
    }

    public class Editor
    {
        internal Editor(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }

        /// <summary>Prompts on the command line and reads the user's answer; without AllowSpaces
        /// the answer ends at the first space. End of input cancels.</summary>
        public PromptResult GetString(PromptStringOptions options)
        {
            Console.Out.Write(options.Message);
            string line = Console.In.ReadLine();
            if (line == null)
            {
                return new PromptResult(PromptStatus.Cancel, string.Empty);
            }
            if (!options.AllowSpaces)
            {
                int space = line.IndexOf(' ');
                if (space >= 0)
                {
                    line = line.Substring(0, space);
                }
            }
            return new PromptResult(PromptStatus.OK, line);
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }
}
