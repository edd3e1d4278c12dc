using System;
using System.IO;
using System.Reflection;
using Bentley.Connect.Advisor.ServiceContract;
using Xunit;
using ApiSettings = Bentley.Connect.Advisor.Api.CAApiFactory;

namespace Bentley.Connect.Advisor.ApiFactory.Tests
{
    public class CAApiFactoryTests
    {
        [Fact]
        public void CreateApiFillsTheDataContractFromTheProductSettingsAndRefusesAProductWithoutId()
        {
            string docs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(docs);
            try
            {
                ApiSettings.ProductId = -1;
                Assert.Null(CAApiFactory.CreateApi());

                ApiSettings.ProductId = 1234;
                ApiSettings.ProductName = "Storm";
                ApiSettings.ProductVersion = "10.1";
                ApiSettings.ProductDocumentationDirectory = docs;
                ApiSettings.OpenCAOnWhatsNew = true;
                object api = CAApiFactory.CreateApi();

                Assert.IsAssignableFrom<Bentley.Connect.Advisor.Api.ICAApi>(api);
                var data = (CAApiDataContract)api.GetType().GetField("m_apiData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(api);
                Assert.Equal(1234, data.ProductId);
                Assert.Equal("Storm", data.ProductName);
                Assert.Equal("10.1", data.ProductVersion);
                Assert.Equal(Path.GetFullPath(docs), Path.GetFullPath(data.ProductDocumentationDirectory));
                Assert.True(data.OpenCAOnWhatsNew);

                // The advisor's service process is not beside the library: the call fails and answers -1.
                Assert.Equal(-1, ((Bentley.Connect.Advisor.Api.ICAApi)api).Show("pond"));
            }
            finally
            {
                ApiSettings.ProductId = -1;
                Directory.Delete(docs, true);
            }
        }
    }
}
