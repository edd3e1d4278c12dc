/*
 * Runs an external converter executable as a child process to turn a DgnV8 file into an output
 * file, with a command line built from the input and output names and the compression flag.
 * Convert starts the process and sends its standard output and error lines to the two handlers,
 * then blocks until the process ends. The error handler and Convert share m_endedWithErrors, which
 * Convert reads after the wait to decide its result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Syrofen.Support.Library;


namespace Syrofen.DgnPlatform
{
    internal class DgnV8Converter
    {
        /// <summary>
        /// Set by the error handler when a line arrives on standard error, and reset at the start
        /// of each Convert call, so it only reflects the latest run.
        /// </summary>
        private bool m_endedWithErrors;
        private string m_converterExecutable;
        private bool m_compressToIModel;

        public DgnV8Converter(string converterExecutable)
        {
            m_endedWithErrors = false;
            m_converterExecutable = converterExecutable;
            m_compressToIModel = false;
        }

        public bool Convert(string dgnV8Filename, string outputFilename, string rootModel)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();

            startInfo.FileName = m_converterExecutable;
            // The converter runs with its own folder as working directory, so any relative path it
            // opens is resolved there.
            startInfo.WorkingDirectory = Path.GetDirectoryName(m_converterExecutable);
            startInfo.Arguments = BuildConverterCommandline(dgnV8Filename, outputFilename, rootModel);
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            m_endedWithErrors = false;
            Process conversionProcess = new Process();

            try
            {
                conversionProcess.StartInfo = startInfo;

                conversionProcess.OutputDataReceived += new DataReceivedEventHandler(HandleOutputDataReceived);
                conversionProcess.ErrorDataReceived += new DataReceivedEventHandler(HandleErrorDataReceived);

                conversionProcess.Start();

                // Asynchronous reading can only begin after Start. Each line then raises the
                // matching handler, possibly on another thread.
                conversionProcess.BeginOutputReadLine();
                conversionProcess.BeginErrorReadLine();

                // With asynchronous redirection, this parameterless wait also waits for both
                // streams to reach their end, so every handler call has finished before the flag
                // is read.
                conversionProcess.WaitForExit();
                // Success depends only on whether anything arrived on standard error; the exit
                // code is not read.
                return !m_endedWithErrors;
            }
            finally
            {
                conversionProcess.Dispose();
            }
        }

        public string Executable
        {
            get { return m_converterExecutable; }
        }

        public bool CompressToIModel
        {
            get { return m_compressToIModel; }
            set { m_compressToIModel = value; }
        }

        // Private methods

        private void HandleOutputDataReceived(object p, DataReceivedEventArgs args)
        {
            if (args.Data != null)
            {
                // A line of two or more characters that opens with '[' followed by a non-space,
                // such as "[x", is dropped. A line like "[ x", "[" or "x" is traced as a caution.
                bool messageIsFromIDgnDb = args.Data.Length > 1 && args.Data[0] == '[' && args.Data[1] != ' ';
                if (!messageIsFromIDgnDb)
                    TraceLibrary.WriteLine(HmTraceLevel.Caution, args.Data);
            }
        }


        private void HandleErrorDataReceived(object p, DataReceivedEventArgs args)
        {
            if (args.Data != null)
            {
                // A single non-null line on standard error marks the whole run as failed.
                m_endedWithErrors = true;
                TraceLibrary.WriteLine(HmTraceLevel.Release, args.Data);
            }
        }

        private void AppendCmdLineArgument(StringBuilder cmdLineBuilder, string argument,
                                           string value)
        {
            cmdLineBuilder.Append(argument);
            cmdLineBuilder.Append('=');
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(value);
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(" ");
        }

        private string BuildConverterCommandline(string dgnV8Filename, string outputFilename,
                                                 string rootModel)
        {
            // For input "a.dgn", output "b.out" and compression off, this yields --input="a.dgn"
            // --output="b.out"  --no-compress --no-assert-dialogs. Each value is quoted so that
            // paths with spaces stay one argument.
            StringBuilder cmdLineBuilder = new StringBuilder();
            cmdLineBuilder.Append("--input");
            cmdLineBuilder.Append('=');
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(dgnV8Filename);
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(" ");

            cmdLineBuilder.Append("--output");
            cmdLineBuilder.Append('=');
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(outputFilename);
            cmdLineBuilder.Append("\"");
            cmdLineBuilder.Append(" ");

            if (!m_compressToIModel)
                cmdLineBuilder.Append(" --no-compress"); // For debug only, we will always compress to *.idgndbs

            // Rather than having the conversion error output containing a lot of assert messages when the converter finds 
            // a library it cannot find, we will assume it internally has something meaningful to do so it will not open 
            // an overwhelming number of dialogs, messages or assert.
            cmdLineBuilder.Append(" --no-assert-dialogs");

            return cmdLineBuilder.ToString();
        }
    }
}
