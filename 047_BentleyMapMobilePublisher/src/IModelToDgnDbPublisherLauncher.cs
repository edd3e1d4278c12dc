/*
 * Runs the DgnDb publisher console program as a hidden child process; the program is looked for in
 * the folder of this add-in's assembly. The constructor stores the publishing info, the font paths
 * and the debug flag. LaunchPublisher builds the command line from these and from configuration
 * variables, then starts the process. Each line the process writes to standard output or standard
 * error is relayed as a key-in. ExitCode only reflects the process after a call that waited for it
 * to exit.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

using Bentley.Map.Mobile.Shared;
using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.NativeApiWrapper;

namespace Bentley.Map.Mobile.Publisher
    {
    class IModelToDgnDbPublisherLauncher
        {
        private const string DGNDB_PUBLISHER = "Bentley.Map.Mobile.DgnDbPublisher.Console.exe";
        private PublishingInfo m_info;
        private string m_fontPaths;
        private bool m_debug;
        /// <summary>
        /// Stays 0 unless LaunchPublisher waited for the process to exit. A failure to start is
        /// reported in the message center, not through this value.
        /// </summary>
        private int m_exitCode;

        public IModelToDgnDbPublisherLauncher(PublishingInfo info, string fontPaths, bool debug)
            {
            m_info = info;
            m_fontPaths = fontPaths;
            m_debug = debug; 
            m_exitCode = 0;
            }

        public void LaunchPublisher(bool waitForExit)
            {
            // Only in iCS mode does this slot hold an option; otherwise it adds nothing but the
            // spaces around it.
            string modeOption = (ConfigVar.GetIcsMode()) ? "--mode=iCS" : string.Empty;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            // Shell execution must be off for the three stream redirections below to work.
            startInfo.UseShellExecute = false;
            // The executable is resolved against the folder of the executing assembly, not the
            // current directory.
            startInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DGNDB_PUBLISHER);
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;

            try
                {
                string configPath = null;
                // A relative config file is resolved against the output file's folder. For
                // example, ConfigFile "cfg.xml" with OutputFile "C:\out\a.imodel" combines
                // "C:\out" with "cfg.xml".
                if (!Path.IsPathRooted(m_info.ConfigFile))
                    configPath = Utilities.CombinePaths(Path.GetDirectoryName(m_info.OutputFile), m_info.ConfigFile);
                else
                    configPath = m_info.ConfigFile;

                // The booleans format as True or False. --compress and --offset-cell-z carry the
                // negation of their "no" variables, so a set no-compression variable gives
                // --compress=False.
                startInfo.Arguments =
                    string.Format("--input=\"{0}\" --output=\"{1}\" --fontPaths=\"{2}\" --debug={3} --compress={4} --config-file=\"{5}\" {6} --min-fts-length={7} --offset-cell-z={8} " +
                                  "--publish={9} --project-guid={10}",
                    m_info.IntermediateFile,
                    m_info.OutputFile,
                    m_fontPaths,
                    m_debug,
                    !ConfigVar.GetNoCompression(),
                    configPath,
                    modeOption,
                    ConfigVar.GetMinFTSLength(),
                    !ConfigVar.GetNoOffsetCellZ(),
                    m_info.PublishToConnect,
                    ConfigVar.GetConnectProjectGuid()).Trim();

                if (ConfigVar.GetDebugMode())
                    {
                    Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage("Console Application started", startInfo.FileName + " " + startInfo.Arguments, false);
                    }

                using (Process exeProcess = new Process())
                    {
                    exeProcess.StartInfo = startInfo;
                    exeProcess.EnableRaisingEvents = true;
                    exeProcess.OutputDataReceived += new DataReceivedEventHandler(exeProcess_OutputDataReceived);
                    exeProcess.ErrorDataReceived += new DataReceivedEventHandler(exeProcess_ErrorDataReceived);

                    exeProcess.Start();
                    // Asynchronous reading can only begin after Start. From then on each received
                    // line raises one of the two handlers below.
                    exeProcess.BeginErrorReadLine();
                    exeProcess.BeginOutputReadLine();

                    if (waitForExit)
                        {
                        // Polls once a second until the process has exited. ExitCode is read only
                        // after HasExited turns true.
                        while (!exeProcess.HasExited)
                            Thread.Sleep(1000);

                        m_exitCode = exeProcess.ExitCode;

                        }
                    }
                }
            catch (Exception ex)
                {
                // Any failure while building the arguments or starting the process ends here. The
                // caller sees no exception, and ExitCode keeps its earlier value.
                Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage(Res.Error_DgbDbPublisher_error,
                    string.Format(Res.Error_DgbDbPublisher_error_detailed, ex.Message), false);
                }
            finally
                {
                }
            }

            // This is used to log error messages output by the external exe we spawn
            void exeProcess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
                {
                // Each stderr line becomes a PUBLISHER MESSAGE ERROR key-in. When the stream
                // closes, e.Data is null and only the prefix is sent.
                MdlHelper.SendKeyIn("PUBLISHER MESSAGE ERROR " + e.Data);
                }

            // This is used to log info messages output by the external exe we spawn
            void exeProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
                {
                // Same as the error handler, but for stdout lines and with the INFO prefix.
                MdlHelper.SendKeyIn("PUBLISHER MESSAGE INFO " + e.Data);
                }

        public int ExitCode
            {
            get { return m_exitCode; }
            }

        private static Bentley.Interop.MicroStationDGN.Application s_msApp = 
            Bentley.MicroStation.InteropServices.Utilities.ComApp;
        }
    }
