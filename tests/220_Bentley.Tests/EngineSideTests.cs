using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Bentley.ExtensionDiscovery;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.Engine;
using Bentley.IModelToolkit.IpcServiceContract;
using Xunit;

namespace IModelEngineAddIn.Tests
{
    /// <summary>
    /// The engine side's run loop, as the add-in starts it inside the CAD host, with the
    /// environment that 039's application side gives the engine under Mono: it serves the
    /// application on the loopback TCP port it is given, runs a create job through the registered
    /// plug-in in its main loop, and ends when the application asks it to exit.
    /// </summary>
    // Shares the test create plug-in (and its Called flag) with IModelEngineUtilitiesTests.
    [Collection("The test create plug-in")]
    public class EngineSideTests : IDisposable
    {
        private static readonly string[] Variables = { "IMODEL_IPC_API_VERSION", "IMODEL_IPC_PIPE_NAME", "IMODEL_IPC_TCP_PORT", "IMODEL_APPLICATION_PID", "IMODEL_IPC_SERVER_EVENT_NAME" };
        private readonly string m_product = "E" + Path.GetRandomFileName().Replace(".", "");
        private readonly string m_location = typeof(EngineTestCreatePlugin).Assembly.Location;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            foreach (string variable in Variables)
                Environment.SetEnvironmentVariable(variable, null);
            RegistryIndex.RemoveExtension(m_product, "1.0", m_location);
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void RunServesTheApplicationOnTheLoopbackTcpPortAndEndsOnExit()
        {
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("IMODEL_DIR", m_dir);
            RegistryIndex.AddExtension(m_product, "1.0", "1.0", "1.0", m_location);
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();
            string pipeName = "IMODEL_PIPE" + port;
            Environment.SetEnvironmentVariable("IMODEL_IPC_API_VERSION", "1.0");
            Environment.SetEnvironmentVariable("IMODEL_IPC_PIPE_NAME", pipeName);
            Environment.SetEnvironmentVariable("IMODEL_IPC_TCP_PORT", port.ToString());
            Environment.SetEnvironmentVariable("IMODEL_APPLICATION_PID", Process.GetCurrentProcess().Id.ToString());
            Environment.SetEnvironmentVariable("IMODEL_IPC_SERVER_EVENT_NAME", "IMODEL_EVENT" + port);
            Exception failure = null;
            Thread engine = new Thread(() =>
            {
                try { IModelIpcMicrostationSide.Run(string.Empty); }
                catch (Exception error) { failure = error; }
            });
            engine.IsBackground = true;
            engine.Start();

            var binding = new NetTcpBinding(SecurityMode.None);
            var channels = new ChannelFactory<IIModelIpcServiceContract>(binding,
                new EndpointAddress("net.tcp://127.0.0.1:" + port + "/" + pipeName + "/IIModelIpcServiceContract"));
            IIModelIpcServiceContract engineProxy = null;
            Stopwatch waited = Stopwatch.StartNew();
            while (engineProxy == null && waited.Elapsed < TimeSpan.FromSeconds(30) && engine.IsAlive)
            {
                try
                {
                    IIModelIpcServiceContract proxy = channels.CreateChannel();
                    proxy.StillAliveAndKicking();
                    engineProxy = proxy;
                }
                catch (Exception)
                {
                    Thread.Sleep(250);
                }
            }
            Assert.True(engineProxy != null, "The engine did not answer: " + failure);

            EngineTestCreatePlugin.Called = false;
            var data = new CreateExtendedData();
            string idgnPath;
            string answer = engineProxy.CreateIDgn(Path.Combine(m_dir, "a.dgn"), Path.Combine(m_dir, "s.ecschema.xml"), 1, 0,
                m_product, "1.0", "ENGINETEST", ref data, out idgnPath);
            try
            {
                // As the application side asks it: the engine may close before its answer is sent.
                engineProxy.Exit();
            }
            catch (Exception)
            {
            }

            Assert.True(EngineTestCreatePlugin.Called);
            Assert.Equal("Adding the file provenance failed.", answer);
            Assert.Equal(string.Empty, idgnPath);
            Assert.True(engine.Join(TimeSpan.FromSeconds(30)));
            Assert.Null(failure);
        }
    }
}
