/*
 * Runs a publishing job from the command line while a Windows Forms progress window shows its
 * status. Main creates the form and a Worker, starts the worker thread once the form is shown, and
 * then runs the message loop. The worker parses the arguments into PublishParams and checks the
 * input and output paths. It routes ProgressReporter events to the log, the console and the form,
 * then calls DgnDbApi.PublishIModel. Parse and path errors, cancellation and publishing exceptions
 * set the process exit code to 1, while warnings are tallied in a shared "Warnings" counter that
 * is reported at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bentley.Map.Mobile.DgnDbPublisher.Core;
using Bentley.Map.Mobile.Shared;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.DgnDbPublisher.Console
    {
    internal class Program
        {
            /// <summary>
            /// Single static logger used by both WriteLog overloads, so the worker thread and the
            /// UI thread write to the same log.
            /// </summary>
            private static log4net.ILog s_log = log4net.LogManager.GetLogger (typeof (Bentley.Map.Mobile.DgnDbPublisher.Console.Program));

            /// <summary>
            /// Holds the arguments and the form so that DoWork can serve as a parameterless thread
            /// start.
            /// </summary>
            private class Worker
                {
                private readonly string[] m_args;
                private readonly ProgressForm m_form;

                public Worker (string[] args, ProgressForm form)
                    {
                    m_args = args;
                    m_form = form;
                    }

                public void DoWork ()
                    {
                    // Resetting first makes the final total count only the warnings raised by this
                    // run.
                    Counters.Reset ("Warnings"); //reset the previous counters, anymore counters will be defined in the classes themselves
                    PublishTask (m_args);

                    // The form is touched only if the user has not already closed it while
                    // publishing ran; DoWork reaches here even after a failed argument parse or
                    // path check.
                    if (!m_form.IsDisposed)
                        {
                        m_form.WorkDone = true;
                        CloseProgressForm ();
                        }

                    //displays the grand total warning at the end of publishing
                    Int64 warnings = Counters.GetCount ("Warnings");
                    // The total includes Warning and LogWarning events as well as
                    // PublishingExceptionThrown events, since all three increment the same
                    // counter.
                    if (warnings > 0)
                        WriteLog (string.Format ("DgnDb Publisher finished with {0} warnings", warnings));
                    }

                /// <summary>
                /// Calls the close button in the progress window
                /// </summary>
                private void CloseProgressForm ()
                    {
                    m_form.FormClose ();
                    }

                /// <summary>
                /// Parses and validates the arguments, wires the reporter events, publishes, and
                /// removes intermediate files; any validation failure returns early with exit code
                /// 1 before publishing starts.
                /// </summary>
                private void PublishTask (string[] args)
                    {
                    WriteLog ("Start PublishTask");
                    //parse the argument, writes to the publish params for publish task to pull on begin executing
                    PublishParams publishParams = new PublishParams ();
                    string parseError = "";

                    // ParseCommandLine has already logged the reason, so only the exit code is set
                    // here.
                    if (!ParseCommandLine (publishParams, args, ref parseError))
                        {
                        System.Environment.ExitCode = 1;
                        return;
                        }

                    // The path is absolute at this point because ParsePathFromArg resolves it; if
                    // no input argument was given the path is null, File.Exists returns false, and
                    // this branch reports it.
                    if (!File.Exists (publishParams.InputFilePath))
                        {
                        System.Console.Error.WriteLine (string.Format (Res.I_Model_file_does_not_exist, publishParams.InputFilePath));
                        System.Environment.ExitCode = 1;
                        return;
                        }

                    // The output path is required, because publishing writes there and
                    // DeleteIntermediateFiles uses its directory to find the config file.
                    if (string.IsNullOrEmpty (publishParams.OutIModelFilePath))
                        {
                        System.Console.Error.WriteLine (Res.No_output_directory_specified);
                        System.Environment.ExitCode = 1;
                        return;
                        }

                    //reports the publishing progress to the log, the console and the progress window
                    ProgressReporter reporter = new ProgressReporter ();

                    //add a function for the event, executes when cancel button is clicked from the task
                    m_form.Canceled += () =>
                        {
                        // Cancellation counts as a failed run for the exit code, and the reporter
                        // is asked to stop the ongoing PublishIModel call.
                        System.Environment.ExitCode = 1;
                        reporter.Cancel ();
                        };

                    // Percentages are logged with two decimals, so 42.5 appears as "Publishing
                    // 42.50 % completed".
                    reporter.PercentCompletedChanged += (percent) =>
                        {
                        WriteLog (String.Format ("Publishing {0:N2} % completed", percent));
                        m_form.UpdatePercents (percent);
                        };

                    reporter.TaskNameChanged += (taskName) =>
                        {
                        WriteLog (String.Format ("Task {0}", taskName));
                        m_form.UpdateTask (taskName);
                        };

                    reporter.PublishingComplete += (message) =>
                    {
                        WriteLog (String.Format ("Publishing Completed {0}", message));
                        m_form.UpdateTask (message);

                        // Any exception from writing to standard output is ignored, so the
                        // completion handler finishes after the log and form updates.
                        try
                            {
                            System.Console.Out.WriteLine (message);
                            }
                        catch (Exception)
                            {
                            }
                        };

                    reporter.SubTaskNameChanged += (subtaskName) =>
                        {
                        WriteLog (String.Format ("SubTask {0}", subtaskName));
                        m_form.UpdateSubtask (subtaskName);
                        };

                    // Info messages go to the console only and are not written to the log file.
                    reporter.Info += (info) => System.Console.Out.WriteLine (info);

                    reporter.Warning += (warning) =>
                    {
                        // Passing false keeps warnings out of the console and writes them to the
                        // log file only.
                        WriteLog (String.Format ("Publisher Warning {0}", warning), false);
                        Counters.Increment ("Warnings");
                    };

                    reporter.LogWarning += (warning) =>
                    {
                        WriteLog (String.Format ("Publisher Warning {0}", warning), false);
                        Counters.Increment ("Warnings");
                    };

                    reporter.PublishingExceptionThrown += (exception) =>
                    {
                        // An exception event does not stop this method: it marks the run as
                        // failed, logs the message and counts it as a warning.
                        System.Environment.ExitCode = 1;
                        WriteLog (String.Format ("Publisher Warning {0}", exception.Message), false);
                        Counters.Increment ("Warnings");
                    };

                    //start the publishing process.
                    var worker = new DgnDbApi();
                    // Runs synchronously on the worker thread, so the cleanup and the final log
                    // line wait until publishing returns.
                    worker.PublishIModel (publishParams, reporter);

                    // In debug mode the intermediate input and config files are kept for
                    // inspection.
                    if (!publishParams.Debug)
                        DeleteIntermediateFiles (publishParams);

                    WriteLog ("Map Mobile Publisher Completed");
                    }
                }

            /// <summary>
            /// logs the passing information, this is required for every additional log functions.
            /// </summary>
            /// <param name="log">Log understood by the program</param>
            private static void WriteLog (string log)
                {
                WriteLog (log, true);
                }

            /// <summary>
            /// Every message goes to log4net at Info level; consoleMessage decides whether it is
            /// also echoed to standard output.
            /// </summary>
            private static void WriteLog (string log, bool consoleMessage)
                {
                s_log.Info (log);

                if (consoleMessage)
                    {
                    System.Console.Out.WriteLine (log);
                    }
                }

            /// <summary>
            /// Windows Forms requires the UI thread to be single-threaded apartment.
            /// </summary>
            [STAThread]
            private static void Main (string[] args)
                {
                // This should be done before any GUI handles (such as a MessageBox) are created
                Application.EnableVisualStyles ();
                // Like EnableVisualStyles, this must run before the first window is created.
                Application.SetCompatibleTextRenderingDefault (false);

                //create the windows forms progress window and create the thread to execute the publisher
                ProgressForm progressForm = new ProgressForm ();
                Worker worker = new Worker (args, progressForm);
                // DoWork runs off the UI thread, so every form update and the final FormClose call
                // come from this thread.
                Thread workerThread = new Thread (worker.DoWork);
                // A new Thread is a foreground thread, so the process keeps running until
                // publishing returns even if the window is closed earlier. It starts once the
                // window is shown: a worker that ended before that could not close it.
                progressForm.Shown += (sender, e) => workerThread.Start ();

                // Blocks in the message loop until the progress form closes, either through
                // FormClose from the worker or because the user closed it.
                Application.Run (progressForm);
                }

            /// <summary>
            /// Delete the input file and the config file used as intermediate publisher files
            /// </summary>
            /// <param name="publishParams">Publish parameters</param>
            private static void DeleteIntermediateFiles (PublishParams publishParams)
                {
                try
                    {
                    // Mode is compared case-insensitively by upper-casing it; in ICS mode nothing
                    // is deleted.
                    if (!publishParams.Mode.ToUpper ().Equals ("ICS"))
                        {
                        if (File.Exists (publishParams.InputFilePath))
                            File.Delete (publishParams.InputFilePath);

                        // The config file is looked for beside the output, e.g. output
                        // C:\out\a.imodel with config-file=c.cfg gives the combined path of C:\out
                        // and c.cfg.
                        string configOut = Utilities.CombinePaths (Path.GetDirectoryName (publishParams.OutIModelFilePath), publishParams.ConfigFile);
                        if (File.Exists (configOut))
                            File.Delete (configOut);
                        }
                    }
                catch (IOException)
                    {
                    // An IOException, for example when a file is still open elsewhere, only prints
                    // a message and does not change the exit code.
                    System.Console.Error.WriteLine (Res.Intermediate_files_could_not_be_deleted_in_use);
                    }
                catch (UnauthorizedAccessException)
                    {
                    System.Console.Error.WriteLine (Res.Intermediate_files_could_not_be_deleted_restricted);
                    }
                }

            private static string ParseValueFromArg (string arg)
                {
                // Takes the text after the first '=', strips double quotes from both ends, then
                // whitespace, so description="My map" yields My map; with no '=', IndexOf gives -1
                // and the whole argument is returned.
                return arg.Substring (arg.IndexOf ('=') + 1).Trim (new char[] {'\"'}).Trim ();
                }

            private static string ParsePathFromArg (string arg)
                {
                string path = ParseValueFromArg (arg);
                // Relative paths are resolved against the current working directory at parse time.
                if (!Path.IsPathRooted (path))
                    path = Utilities.CombinePaths (Environment.CurrentDirectory, path);

                return path;
                }

            private static Boolean ParseBoolFromArg (string arg)
                {
                // A bare flag such as "debug" means true.
                if (arg.IndexOf ('=') == -1) //just flag, true
                    return true;

                string value = ParseValueFromArg (arg);
                if (String.IsNullOrEmpty (value))// just flag, true
                    return true;

                // Only "true", in any letter case, gives true; compress=yes or compress=1 gives
                // false.
                return value.ToLower ().Equals ("true");
                }

            private static Boolean ParseCommandLine (PublishParams publishParams, string[] args, ref string parseError)
                {
                // Fewer than two arguments fails at once, before anything is logged about the
                // argument line.
                if (args.Length < 2)
                    {
                    parseError = "";
                    WriteLog (Res.Argument_parsing_error);
                    return false;
                    }

                // The arguments are joined with spaces and then split again on "--", so a value
                // the shell broke at a space is rejoined; for example, --input=C:\My and
                // Maps\a.dgn become the single token input=C:\My Maps\a.dgn.
                string argLine = "";
                foreach (string arg in args)
                    {
                    argLine += " " + arg;
                    }
                argLine = argLine.Trim ();

                // The full argument line goes to the log file only and is not echoed to the
                // console.
                WriteLog (String.Format ("{0}.exe.arguments:\r\n{1}", "Bentley.Map.Mobile.Console", argLine), false);

                //each argument stored in the form argName=arg, where argName is the name of the setting
                string[] delim = new string[] {"--"};
                // Empty pieces, such as the one before a leading "--", are dropped and each token
                // is trimmed; short forms like -i= match only tokens that still begin with a
                // single dash after the split.
                string[] argArray = argLine.Split (delim, StringSplitOptions.RemoveEmptyEntries).Select ((a) => a.Trim ()).ToArray ();

                //loop through each argument and set it on the publish parameters
                foreach (string arg in argArray)
                    {
                    // Each token is checked against the known names in order, and a repeated
                    // argument overwrites the earlier value.
                    if (arg.StartsWith ("input=") || arg.StartsWith ("-i="))
                        {
                        publishParams.InputFilePath = ParsePathFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("output=") || arg.StartsWith ("-o="))
                        {
                        publishParams.OutIModelFilePath = ParsePathFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("description="))
                        {
                        publishParams.Description = ParseValueFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("embed-directory="))
                        {
                        publishParams.EmbedDirectory = ParsePathFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("fontPaths="))
                        {
                        publishParams.FontPaths = ParseValueFromArg (arg);
                        continue;
                        }

                    // The Equals test accepts the bare flag, which ParseBoolFromArg turns into
                    // true.
                    if (arg.StartsWith ("compress=") || arg.Equals ("compress"))
                        {
                        publishParams.Compress = ParseBoolFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("debug=") || arg.Equals ("debug"))
                        {
                        publishParams.Debug = ParseBoolFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("merge-references=") || arg.Equals ("merge-references"))
                        {
                        publishParams.MergeReferences = ParseBoolFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("config-file="))
                        {
                        publishParams.ConfigFile = ParseValueFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("mode="))
                        {
                        publishParams.Mode = ParseValueFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("min-fts-length="))
                        {
                        int minLength = 0;
                        // A value that is not an integer is silently ignored, leaving MinFTSLength
                        // at whatever PublishParams already holds.
                        if (Int32.TryParse (ParseValueFromArg (arg), out minLength))
                            publishParams.MinFTSLength = minLength;

                        continue;
                        }

                    if (arg.StartsWith ("offset-cell-z=") || arg.Equals ("offset-cell-z"))
                        {
                        publishParams.OffsetCellZValues = ParseBoolFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("publish=") || arg.Equals ("publish"))
                        {
                        publishParams.PublishToConnect = ParseBoolFromArg (arg);
                        continue;
                        }

                    if (arg.StartsWith ("project-guid="))
                        {
                        string guidString = ParseValueFromArg (arg);
                        // An empty value leaves ProjectGuid unchanged, while a malformed GUID
                        // fails the whole parse.
                        if (!String.IsNullOrEmpty (guidString))
                            {
                            try
                                {
                                publishParams.ProjectGuid = new Guid (guidString);
                                }
                            catch (FormatException)
                                {
                                parseError = string.Format (Res.Unrecognized_argument, arg);
                                WriteLog (parseError);
                                return false;
                                }
                            }
                        continue;
                        }

                    // Any token that matches no known name stops parsing and fails the run, so the
                    // publisher never starts with an argument it does not understand.
                    parseError = string.Format (Res.Unrecognized_argument, arg);
                    WriteLog (parseError);
                    return false;
                    }

                // Reached only when every token matched, although required values such as output
                // may still be missing; PublishTask checks those.
                return true;
                }
        }
    }
