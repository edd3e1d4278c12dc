/*
 * CreateApi hooks up assembly resolution once, then copies the host's settings from the static
 * properties of Api.CAApiFactory into a CAApiDataContract and returns it wrapped in a
 * CAApiOopWrapper. InitializeEnvironment runs before those properties are read, and a static flag
 * keeps it to a single attempt per process. Along the way the documentation directory is turned
 * into a full path and process details are logged. Any failure while building the contract is
 * logged, and the caller gets null instead of a wrapper.
 */
namespace Bentley.Connect.Advisor.ApiFactory
    {
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.ServiceModel;
    using System.Text;
    using Bentley.Connect.Advisor.Logging;
    using ServiceContract;

    /// <summary>
    /// CA Factory for creating CA Api's.
    /// Friend class for Managed Application usage which needs to use the Api from the known location
    /// of the CA dlls using the .Net Assembly Load rules.
    /// </summary>
    public class CAApiFactory
        {
        /// <summary>
        /// Is the initialization initialized.
        /// </summary>
        private static bool s_environmentInitialized = false;

        /// <summary>
        /// Creates a managed CA Api. This call has the side effect of initializing the assembly resolution environment so that
        /// the Api implementation can be found.
        /// Will return null on failure.
        /// </summary>
        /// <returns></returns>
        public static object CreateApi()
            {
            // This call stays outside the try block, so the resolver is hooked before any
            // Api.CAApiFactory value is read.
            InitializeEnvironment();

            CAApiDataContract result = new CAApiDataContract();

            // Every exception in this block, including the ProductId check below, ends up in the
            // catch, and the method then returns null.
            try
                {
                // LogInitInfo catches its own exceptions, so a logging failure cannot stop the
                // factory.
                LogInitInfo();

                CALogger.Instance.Debug("CAApiFactory.CreateApi:");
                CALogger.Instance.DebugFormat("    ProductId {0}", Api.CAApiFactory.ProductId);
                CALogger.Instance.DebugFormat("    ProductBeCommunitiesUrlBuddi {0}", Api.CAApiFactory.ProductBeCommunitiesUrlBuddi);
                CALogger.Instance.DebugFormat("    ProductGenerationName {0}", Api.CAApiFactory.ProductGenerationName);
                CALogger.Instance.DebugFormat("    ProductYoutubeChannelName {0}", Api.CAApiFactory.ProductYoutubeChannelName);
                CALogger.Instance.DebugFormat("    UICultureInfo {0}", Api.CAApiFactory.UICultureInfo);
                CALogger.Instance.DebugFormat("    Release Label {0}", Api.CAApiFactory.ReleaseLabel);
                CALogger.Instance.DebugFormat("    Documentation Dir {0}", Api.CAApiFactory.ProductDocumentationDirectory);
                CALogger.Instance.DebugFormat("    CONNECTED Project {0}", Api.CAApiFactory.ConnectedProjectGuid);

                result.ProductId = Api.CAApiFactory.ProductId;
                // A ProductId of -1 counts as unset. The throw goes to the catch below, so the
                // caller receives null and no half-filled wrapper.
                if (-1 == result.ProductId)
                    {
                    throw new System.ApplicationException("ProductId must be set");
                    }
                
                result.ProductBeCommunitiesUrlBuddi = Api.CAApiFactory.ProductBeCommunitiesUrlBuddi;
                result.ProductGenerationName = Api.CAApiFactory.ProductGenerationName;
                result.ProductYoutubeChannelName = Api.CAApiFactory.ProductYoutubeChannelName;
                result.UICultureInfo = Api.CAApiFactory.UICultureInfo;
                result.ReleaseLabel = Api.CAApiFactory.ReleaseLabel;
                result.ParentWindowHandle = Api.CAApiFactory.ParentWindowHandle;
                // Unlike the other settings, this value is not copied as is: it becomes a full
                // path that exists, or null.
                result.ProductDocumentationDirectory = GetFullDocumentationDirectoryPath(Api.CAApiFactory.ProductDocumentationDirectory);
                result.ProductName = Api.CAApiFactory.ProductName;
                result.ProductVersion = Api.CAApiFactory.ProductVersion;
                result.ConnectedProjectGuid = Api.CAApiFactory.ConnectedProjectGuid;
                result.WhatsNewTags = Api.CAApiFactory.WhatsNewTags;
                result.OpenCAOnWhatsNew = Api.CAApiFactory.OpenCAOnWhatsNew;

                CALogger.Instance.DebugFormat("    Full Documentation Dir resolved to {0}", result.ProductDocumentationDirectory);

                // The wrapper is returned as object, so callers need no compile-time reference to
                // its type.
                return new CAApiOopWrapper(result);
                }
            catch (System.Exception e)
                {
                CALogger.Instance.Error("API settings exception", e);
                }
            return null;
            }
        /// <summary>
        /// Ensures the API knows how to resolve the implementation of the Api.
        /// </summary>
        private static void InitializeEnvironment()
            {
            // The flag is set even when Activate throws, so activation is tried only once per
            // process. AssemblyResolver.Activate also does nothing when its instance already
            // exists.
            if (!s_environmentInitialized)
                {
                try
                    {
                    AssemblyResolver.Activate();
                    }
                catch (Exception)
                    {
                    // There may be places we get hosted and someone else does the assembly resolver.
                    }
                // Reaching this line after a swallowed exception still marks the environment as
                // initialized.
                s_environmentInitialized = true;
                }
            }

        /// <summary>
        /// Resolves the documentation directory. When the given path does not exist as it is,
        /// it is taken relative to the directory of the current process executable.
        /// </summary>
        private static String GetFullDocumentationDirectoryPath(String relativePath)
            {
            CALogger.Instance.DebugFormat("GetFullDocumentationDirectoryPath using relativePath as {0}", relativePath);
            // Null or empty input returns null without touching the file system.
            if (String.IsNullOrEmpty(relativePath))
                {
                return null;
                }

            // A relative path here is resolved against the current working directory. For example,
            // "Docs" is accepted if the folder exists under that directory.
            DirectoryInfo di = new DirectoryInfo(relativePath);
            if (di.Exists)
                {
                return di.FullName;
                }

            // Resolve 
            Process process = Process.GetCurrentProcess();
            // The fallback base is the folder of the running executable, which can differ from
            // both the working directory and this assembly's folder.
            String processFullPath = process.MainModule.FileName;
            if (string.IsNullOrEmpty(processFullPath))
                {
                CALogger.Instance.Error("Failed to get current process path when resolving documentation path");
                return null;
                }

            String processDirectory = Path.GetDirectoryName(processFullPath);

            if (String.IsNullOrEmpty(processDirectory))
                {
                CALogger.Instance.Error("Process directory is empty");
                return null;
                }

            // For example, an executable at C:\App\app.exe with relativePath "Docs" gives
            // C:\App\Docs. If relativePath is rooted, Path.Combine returns it unchanged.
            String resolvedPath = Path.Combine(processDirectory, relativePath);

            di = new DirectoryInfo(resolvedPath);
            if (di.Exists)
                {
                return di.FullName;
                }

            // A missing folder is only logged; the result's ProductDocumentationDirectory becomes
            // null and the API is still created.
            CALogger.Instance.ErrorFormat("Product Documentation folder {0} does not exist", resolvedPath);

            return null;
            }

        /// <summary>
        /// Log init info for diagnostics purpose
        /// </summary>
        private static void LogInitInfo()
            {
            try
                {
                var info = new StringBuilder();
                info.Append("\n=====================================================================================================");
                // The process name and id are written into the banner so that log lines from
                // different host processes can be told apart.
                info.Append("\n \t\tPROCESS INFORMATION : CURRENT-EXE : " + System.Diagnostics.Process.GetCurrentProcess().ProcessName + " PROCESS-ID : " + System.Diagnostics.Process.GetCurrentProcess().Id + "");
                info.Append("\n=====================================================================================================\n");
                info.AppendFormat("\t\tMACHINE NAME        :\t{0}\n", System.Environment.MachineName);
                info.AppendFormat("\t\tMACHINE lOCALE      :\t{0}\n", CultureInfo.CurrentCulture.EnglishName);
                info.AppendFormat("\t\tLOCALE NAME         :\t{0}\n", CultureInfo.CurrentCulture);
                info.AppendFormat("\t\tOS VERSION          :\t{0}\n", System.Environment.OSVersion.ToString());
                info.AppendFormat("\t\tBUILD NUMBER        :\t{0}\n", typeof(CAApiFactory).Assembly.GetName().Version.Build);
                info.AppendFormat("\t\tOS ARCHITECTURE     :\t{0}\n", System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"));
                info.AppendFormat("\t\tRUNTIME VERSION     :\t{0}\n", System.Environment.Version.ToString());
                info.AppendFormat("\t\tPROCESSOR           :\t{0}\n", System.Environment.ProcessorCount);
                info.AppendFormat("\t\tUSER DOMAIN NAME    :\t{0}\n", System.Environment.UserDomainName);
                info.AppendFormat("\t\tUSER-NAME           :\t{0}\n", System.Environment.UserName);
                // The value logged under this label is the current working directory.
                info.AppendFormat("\t\tINSTALL DIRECTORY   :\t{0}\n", Directory.GetCurrentDirectory());
                CALogger.Instance.Info(info.ToString());
                }
            catch (Exception ex)
                {
                // Only the exception message is logged, and control returns normally to CreateApi.
                CALogger.Instance.Error(ex.Message);
                }
            }
        }
    }
