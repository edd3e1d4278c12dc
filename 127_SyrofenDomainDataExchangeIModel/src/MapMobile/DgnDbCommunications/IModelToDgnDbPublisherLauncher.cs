/*
 * Runs an external console converter as a hidden child process, passing it paths and flags from
 * the PublishingInfo given to the constructor, and blocks until the process exits. Lines the child
 * writes to stdout and stderr are traced only when Debug is set. A nested listener polls a
 * PublishingCommunicator every 100 ms and flushes any queued status messages. A static service
 * host, shared by all instances, is closed and cleared through CloseServiceHost.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataExchange.IModel.MapMobile.DgnDbCommunications
{
  /// <summary>
  /// Launches the external application for converting and packaging an iModel into DgnDb format.
  /// </summary>
  public class IModelToDgnDbPublisherLauncher
  {
    private const string DGNDB_PUBLISHER = "Bentley.Map.Mobile.DgnDbPublisher.Console.exe";

    private static ServiceHost s_serviceHost;

    private class CommunicatorListener
    {
      /// <summary>
      /// How long between syncs, in milliseconds
      /// </summary>
      private const int PERIOD_FOR_SYNC = 100;
      private PublishingCommunicator m_communicator;

      public CommunicatorListener(PublishingCommunicator communicator)
      {
        m_communicator = communicator;
      }
      /// <summary>
      /// Runs on the calling thread, sleeping first and then flushing whatever the communicator has
      /// queued, for as long as the communicator reference is non-null.
      /// </summary>
      public void DoWork()
      {
        while (m_communicator != null)
        {
          // Pause the synchronization for a little while
          Thread.Sleep(PERIOD_FOR_SYNC);

          if (m_communicator.IsStatusPending())
          {
            m_communicator.DisplayPending();
          }
        }
      }
    }

    public IModelToDgnDbPublisherLauncher(PublishingInfo info)
    {
      PublishingInfo = info;
    }

    private PublishingInfo PublishingInfo { get; set; }

    /// <summary>
    /// Runs the external converter executable.
    /// </summary>
    public void LaunchPublisher()
    {
      ProcessStartInfo processStartInfo = new ProcessStartInfo();
      processStartInfo.CreateNoWindow = true;
      // Shell execution must be off for the standard stream redirection set below to be allowed.
      processStartInfo.UseShellExecute = false;
      // The executable name is fixed, so only its folder comes from PublishingInfo.
      processStartInfo.FileName = Path.Combine(PublishingInfo.ConsoleApplicationPath, DGNDB_PUBLISHER);
      processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

      processStartInfo.RedirectStandardError = true;
      processStartInfo.RedirectStandardInput = true;
      processStartInfo.RedirectStandardOutput = true;

      // Booleans format as True or False, so Debug = true yields --debug=True, and the
      // merge-references flag is always passed as False.
      try
      {
        // Compose arguments for DGNDB_PUBLISHER to run
        processStartInfo.Arguments = string.Format("--input=\"{0}\" --output=\"{1}\" --fontPaths=\"{2}\" --debug={3} --compress={4} --merge-references={5}",
                                      PublishingInfo.IntermediateFile,
                                      PublishingInfo.OutputFile,
                                      PublishingInfo.FontPaths,
                                      PublishingInfo.Debug,
                                      PublishingInfo.Compress,
                                      false);

        TraceLibrary.WriteLine(HmTraceLevel.Informational, this,
                                String.Format("starting publisher with arguments: {0}", processStartInfo.Arguments));

        using (Process process = new Process())
        {
          process.StartInfo = processStartInfo;
          process.EnableRaisingEvents = true;

          process.OutputDataReceived += new DataReceivedEventHandler(exeProcess_OutputDataReceived);
          process.ErrorDataReceived += new DataReceivedEventHandler(exeProcess_ErrorDataReceived);

          process.Start();
          // Reading both streams asynchronously stops the child from stalling on a full pipe while
          // WaitForExit blocks this thread.
          process.BeginErrorReadLine();
          process.BeginOutputReadLine();
          process.WaitForExit();
        }
      }
      catch (Exception ex)
      {
        // Any failure, including a missing executable, is traced and swallowed, so the caller
        // cannot tell a failed launch from a finished one.
        TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "LaunchPublisher", ex);
      }
    }

    /// <summary>
    /// close the serviceHost if still running
    /// </summary>
    public void CloseServiceHost()
    {
      // The host is closed only if it exists and is not already closed; clearing the field
      // afterward makes repeat calls do nothing.
      if ((s_serviceHost != null) && (s_serviceHost.State != CommunicationState.Closed))
      {
        s_serviceHost.Close();
      }

      s_serviceHost = null;
    }

    /// <summary>
    /// Exe process_ error data received.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">E.</param>
    private void exeProcess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
      // Runs on a background thread; a null Data marks the end of the stream and is skipped, as
      // are empty lines.
      if (PublishingInfo.Debug && !string.IsNullOrEmpty(e.Data))
      {
        TraceLibrary.WriteLine(HmTraceLevel.Informational, this, e.Data.ToString());
      }
    }

    /// <summary>
    /// Exe process_ output data received.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">E.</param>
    private void exeProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
      if (PublishingInfo.Debug && !string.IsNullOrEmpty(e.Data))
      {
        TraceLibrary.WriteLine(HmTraceLevel.Informational, this, e.Data.ToString());
      }
    }
  }
}
