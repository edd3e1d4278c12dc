/*
 * Sets up the IceLink real-time stack and its native video codec, and exposes a single log event
 * for callers. Initialize sets the IceLink license and installs a log provider whose messages are
 * relayed through OnLogEvent. It then makes sure openh264.dll exists under the common application
 * data folder, downloading it if absent, and loads it into the process. Two static flags keep each
 * stage from repeating, so a failed codec load is retried on the next call. Errors are logged
 * rather than thrown.
 */
#region - Namespaces -
using System;
using System.IO;
using System.Threading.Tasks;
using FM.IceLink;
using System.Runtime.InteropServices;
using Bentley.Collaboration.RealTime.Providers;
using Bentley.Collaboration.RealTime.Properties;
#endregion

namespace Bentley.Collaboration.RealTime
{
  /// <summary>
  /// This class have operations to help initialize Bentley real-time functionality.
  /// </summary>
  public class RealTimeFactory
  {
    /// <summary>
    /// Win32 loader used to map openh264.dll into this process; SetLastError lets a failure code be
    /// read with Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    static extern IntPtr LoadLibrary(string libname);

    /// <summary>
    /// Event of class, notifies log from all the RealTime modules.
    /// </summary>
    public static event EventHandler<string> OnLogEvent;

    /// <summary>
    /// Set only after the license and log provider are in place; if either throws, it stays false
    /// and the whole setup reruns next time.
    /// </summary>
    static private Boolean s_IsInitialized = false;
    /// <summary>
    /// Stays false when the load fails, so a later Initialize call downloads and loads again.
    /// </summary>
    static private Boolean s_OpenH264Loaded = false;

    /// <summary>
    /// This method initialize the required components for real-time functionality.
    /// </summary>
    public static async Task Initialize()
    {
      try
      {
        // An exception in this block also skips the codec step for this call.
        if (!s_IsInitialized)
        {
          License.SetKey(Constants.IceLinkLicenseKey);

          IceLinkLogProvider logProvider = new IceLinkLogProvider(LogLevel.Debug);
          logProvider.OnLogEvent += IceLinkLogProvider_OnLogEvent;
          Log.Provider = logProvider;

          s_IsInitialized = true;
        }
        if (!s_OpenH264Loaded)
        {
          // The download finishes, or logs its own failure, before loading starts; LoadOpenH264
          // then returns false if the file is still missing.
          await DownloadOpenH264();
          s_OpenH264Loaded = LoadOpenH264();
        }
      }
      catch (Exception ex)
      {
        Logging.OperationError("execute method Initialize () in RealTimeFactory", ex);
      }
    }

    /// <summary>
    /// This method will download the OpenH264 dll if it does not exist
    /// </summary>
    private static async Task DownloadOpenH264()
    {
      try
      {
        string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        string bentleyDataPath = programData + @"\Bentley\AdvisoryService";
        // Download OpenH264 dll if not present in the machine.

        string libraryPath = bentleyDataPath;
        // For an x86 process the result is the application data folder followed by
        // \Bentley\AdvisoryService\lib\win_x86\openh264.dll; any other architecture uses win_x64.
        libraryPath += (Platform.Instance.Architecture == Architecture.X86)
                            ? @"\lib\win_x86\openh264.dll"
                            : @"\lib\win_x64\openh264.dll";

        FM.IceLink.FileStream openh264File = new FM.IceLink.FileStream(libraryPath);
        if (!openh264File.Exists())
        {
          string downloadUrl = FM.IceLink.OpenH264.Utility.GetDownloadUrl();
          Logging.Info("OpenH264 library missing. Downloading now from: " + downloadUrl + ".");

          // The blocking wait on the IceLink Future runs on a thread-pool thread, so the awaiting
          // caller is not blocked.
          await Task.Run(() =>
          {
            Future<object> futObject = HttpFileTransfer.DownloadFile(downloadUrl, libraryPath);
            futObject.WaitForResult();
          });

          Logging.Info("OpenH264 library downloaded.");
        }
      }
      catch (Exception ex)
      {
        Logging.OperationError("execute DownloadOpenH264 () method in RealTimeFactory.", ex);
      }
    }

    /// <summary>
    /// This method will load the OpenH264 dll
    /// </summary>
    private static Boolean LoadOpenH264()
    {

      try
      {

        string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        string bentleyDataPath = programData + @"\Bentley\AdvisoryService";

        string libraryPath = bentleyDataPath;
        // Must build the same path as DownloadOpenH264, or a freshly downloaded file would not be
        // found.
        libraryPath += (Platform.Instance.Architecture == Architecture.X86)
                            ? @"\lib\win_x86\openh264.dll"
                            : @"\lib\win_x64\openh264.dll";

        FM.IceLink.FileStream openh264File = new FM.IceLink.FileStream(libraryPath);
        if (openh264File.Exists())
        {
          Logging.Info("OpenH264 library loading now from: " + libraryPath + ".");

          IntPtr hModule = LoadLibrary(libraryPath);
          // A zero handle means the load failed; the Win32 error code is logged and the method
          // reports false.
          if (hModule == IntPtr.Zero)
          {
            var errorCode = Marshal.GetLastWin32Error();
            Logging.Error($"Failed to load library (ErrorCode: {errorCode})");
            return false;
          }
        }
        else
        {
          Logging.Error("OpenH264 library not found at: " + libraryPath + ".");
          return false;
        }
      }
      catch (Exception ex)
      {
        Logging.OperationError("execute DownloadOpenH264 () method in RealTimeFactory.", ex);
        return false;
      }
      // Reached only when the file exists and LoadLibrary returned a handle.
      return true;
    }

    private static void IceLinkLogProvider_OnLogEvent(object sender, string e)
    {
      try
      {
        // With no subscribers the message is dropped, and any exception from a subscriber is
        // logged here instead of propagating into IceLink's logging.
        if (OnLogEvent != null)
        {
          OnLogEvent(sender, e);
        }
      }
      catch (Exception ex)
      {
        Logging.OperationError("execute event IceLinkLogProvider_OnLogEvent in RealTimeFactory", ex);
      }
    }
  }
}
