using System;
using System.IO;
using Bentley.EngineeringContent.StorageConfiguration.Oracle;
using Xunit;

namespace Bentley.EngineeringContent.StorageConfiguration.Oracle.Tests
{
    public class OracleConfigurationSetTests
    {
        // Connecting a set made of host, port and service parts: the parts become an Oracle connect
        // descriptor, the logon to it is refused (no server here) and the set reports the failure.
        [Fact]
        public void RawConnectRefusedWithoutAServer()
        {
            RawConnectConfigurationSet set = new RawConnectConfigurationSet();
            set.UserName = "SCOTT";
            set.Host = "dbsrv-" + Path.GetRandomFileName();
            set.Port = "1521";
            set.RemoteServiceName = "ORCL";

            Assert.Equal("(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + set.Host + ")(PORT = 1521)))(CONNECT_DATA = (SERVICE_NAME = ORCL)))", set.ConnectionString);
            ApplicationException refusal = Assert.Throws<ApplicationException>(() => set.Connect("TIGER"));
            Assert.Equal("The connection to the database failed: " + refusal.InnerException.Message, refusal.Message);
            Assert.Contains("ORA-12541", refusal.Message);
            Assert.Contains(set.Host, refusal.Message);
        }

        // Testing a set named by a TNS service: the throwaway logon is refused the same way.
        [Fact]
        public void ServiceNameTestConnectRefusedWithoutAServer()
        {
            ServiceNameConfigurationSet set = new ServiceNameConfigurationSet();
            set.UserName = "SCOTT";
            set.ServiceName = "ORCL_" + Path.GetRandomFileName();

            ApplicationException refusal = Assert.Throws<ApplicationException>(() => set.TestConnect("TIGER"));
            Assert.Contains("ORA-12541", refusal.Message);
            Assert.Contains(set.ServiceName, refusal.Message);
        }
    }
}
