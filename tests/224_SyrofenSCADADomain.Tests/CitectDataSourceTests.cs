using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.SCADA.Domain;
using Xunit;

namespace Syrofen.SCADA.Domain.Tests
{
    /// <summary>
    /// A Citect source, whose client (the CTAPI.dll stand-in) has no server to connect to.
    /// </summary>
    public class CitectDataSourceTests
    {
        [Fact]
        public void CitectSourceReportsTheRefusedConnectionAndReadsNothing()
        {
            using (DataSourceBase source = ScadaFactory.NewCitectDataSource(true, "scada-server", true, "operator", "secret", 5, true))
            {
                // The client takes no 64-bit process; a 32-bit one is refused by the server.
                List<string> messages = new List<string>();
                TestConnectionResult expected = IntPtr.Size == 8 ? TestConnectionResult.ConnectionDoesNotSupport64Bit : TestConnectionResult.ConnectionNotAvailable;
                Assert.Equal(expected, source.Connection.TestConnection(new MessageHandler(messages)));
                Assert.NotEmpty(messages);

                Assert.False(source.Connection.Open());
                Assert.Equal(ScadaConnectionState.Failed, source.Connection.ScadaConnectionState);

                // The client's errors are logged with their text.
                long logLength = File.Exists(EventLogger.Instance.LogFilePath) ? new FileInfo(EventLogger.Instance.LogFilePath).Length : 0;
                Assert.Empty(source.GetAvailableSignals());
                Assert.Empty(source.ReadSignalValues("Tank1_Level", DateTime.Now.AddHours(-1), DateTime.Now));
                using (StreamReader reader = new StreamReader(EventLogger.Instance.LogFilePath))
                {
                    reader.BaseStream.Seek(logLength, SeekOrigin.Begin);
                    Assert.Contains("Bad handle specified", reader.ReadToEnd());
                }
            }
        }
    }
}
