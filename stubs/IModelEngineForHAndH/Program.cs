// Plain stand-in for the CAD-based i-model publishing engine process (outside code: the CAD host,
// its MDL functions, .NET and COM interop and the maker's native publishing). Started by 039's
// IModelIpcApplicationSide with the environment it sets, it serves IIModelIpcServiceContract on
// net.pipe://localhost/<IMODEL_IPC_PIPE_NAME>/IIModelIpcServiceContract (under Mono on
// net.tcp://127.0.0.1:<IMODEL_IPC_TCP_PORT>/<IMODEL_IPC_PIPE_NAME>/IIModelIpcServiceContract), signals the ready event
// IMODEL_IPC_SERVER_EVENT_NAME where it can be opened (not under Mono), answers the calls, creates no published file and says so, and ends
// on Exit or when the application process is gone.
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.IpcServiceContract;

namespace IModelEngineForHAndH
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EngineService : IIModelIpcServiceContract
    {
        public const string NothingPublished = "The i-model publishing engine is a stand-in (no CAD host): no i-model was published.";

        internal static readonly ManualResetEvent ExitRequested = new ManualResetEvent(false);

        public void StillAliveAndKicking()
        {
        }

        public void Exit()
        {
            ExitRequested.Set();
        }

        public string DoMessageBox(string message)
        {
            Console.WriteLine(message);
            return null;
        }

        public string DoEngineUI()
        {
            Console.WriteLine("The i-model publishing engine has no user interface here.");
            return null;
        }

        public string CreateIDgn(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                                 string productName, string productDisplayVersion, string identifier,
                                 ref CreateExtendedData extendedData, out string idgnPath)
        {
            idgnPath = string.Empty;
            return NothingPublished;
        }

        public string CreateIDgnInternal(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                                         string productName, string productDisplayVersion, string identifier,
                                         ref CreateExtendedData extendedData, out string idgnPath)
        {
            return CreateIDgn(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName,
                              productDisplayVersion, identifier, ref extendedData, out idgnPath);
        }

        public string ExecuteOperation(string productName, string productDisplayVersion, string identifier, ref ExecuteExtendedData extendedData)
        {
            return "The i-model publishing engine is a stand-in (no CAD host): the operation '" + identifier + "' was not run.";
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string pipeName = Environment.GetEnvironmentVariable("IMODEL_IPC_PIPE_NAME");
            string eventName = Environment.GetEnvironmentVariable("IMODEL_IPC_SERVER_EVENT_NAME");
            if (string.IsNullOrEmpty(pipeName) || string.IsNullOrEmpty(eventName))
            {
                Console.Error.WriteLine("IMODEL_IPC_PIPE_NAME and IMODEL_IPC_SERVER_EVENT_NAME must be set by the application.");
                return 1;
            }

            // Under Mono the application side names a loopback TCP port instead (the named-pipe
            // binding has no client channel there).
            string tcpPort = Environment.GetEnvironmentVariable("IMODEL_IPC_TCP_PORT");
            System.ServiceModel.Channels.Binding binding = string.IsNullOrEmpty(tcpPort)
                ? new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                : new NetTcpBinding(SecurityMode.None);
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.MaxValue;
            var host = new ServiceHost(new EngineService(), new Uri(string.IsNullOrEmpty(tcpPort)
                ? "net.pipe://localhost/" + pipeName : "net.tcp://127.0.0.1:" + tcpPort + "/" + pipeName));
            host.AddServiceEndpoint(typeof(IIModelIpcServiceContract), binding, "IIModelIpcServiceContract");
            host.Open();

            EventWaitHandle ready;
            if (EventWaitHandle.TryOpenExisting(eventName, out ready))
                ready.Set();
            else
                // Under Mono a named event is seen only inside the process that made it: the
                // application then knows the engine is ready when this endpoint answers.
                Console.Error.WriteLine("The application's ready event '" + eventName + "' cannot be opened from this process; the engine answers on its pipe.");

            Process application = null;
            int applicationId;
            if (int.TryParse(Environment.GetEnvironmentVariable("IMODEL_APPLICATION_PID"), out applicationId))
            {
                try { application = Process.GetProcessById(applicationId); } catch (ArgumentException) { }
            }
            while (!EngineService.ExitRequested.WaitOne(1000))
            {
                if (application != null && application.HasExited)
                    break;
            }
            host.Close();
            return 0;
        }
    }
}
