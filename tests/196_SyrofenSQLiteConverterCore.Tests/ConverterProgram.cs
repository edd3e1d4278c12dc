using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Syrofen.SQLiteConverter.Core.Tests
{
    /// <summary>
    /// Starts the converter program (195): on its own, as its callers start it, or in this process,
    /// where the windows it shows are read and closed as a user would.
    /// </summary>
    internal static class ConverterProgram
    {
        // The program where it was built to (the test runner may run a shadow copy of it).
        private static readonly string program = new Uri(typeof(ConversionDriver).Assembly.CodeBase).LocalPath;

        /// <summary>
        /// The program's folder, which its callers start it in (the prototype stores are there).
        /// </summary>
        public static string Folder
        {
            get { return System.IO.Path.GetDirectoryName(program); }
        }

        public static int Run(string workingDirectory, IDictionary<string, string> environment, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = workingDirectory
            };
            if (environment != null)
                foreach (KeyValuePair<string, string> variable in environment)
                    start.EnvironmentVariables[variable.Key] = variable.Value;
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(120000));
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Runs Main in this process; every window it opens is read (its title, or a message's
        /// text) and closed.
        /// </summary>
        public static List<string> RunShowing(params string[] args)
        {
            List<string> shown = new List<string>();
            Thread main = new Thread(() => typeof(ConversionDriver).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            HashSet<Form> seen = new HashSet<Form>();
            for (int i = 0; i < 600 && main.IsAlive; i++)
            {
                Thread.Sleep(100);
                List<Form> forms = new List<Form>();
                foreach (Form form in Application.OpenForms)
                    forms.Add(form);
                foreach (Form form in forms)
                {
                    if (!form.Visible || !seen.Add(form))
                        continue;
                    // A message box draws its text itself; Mono keeps it in msgbox_text.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    form.BeginInvoke(form.Close);
                }
            }
            Assert.True(main.Join(10000));
            return shown;
        }
    }
}
