/*
 * Checks that the API factory returns nothing until a product id is set, and that once the
 * settings are set it copies each of them into the data contract held by the object it returns.
 * The settings are static values shared by the process, so the finally clears the product id
 * again. The alias ApiSettings stands for the API library's factory class.
 */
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
                // Without a product id, CreateApi answers null.
                Assert.Null(ApiSettings.CreateApi());

                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductId", "1234");
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductName", "Storm");
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductVersion", "10.1");
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductDocumentationDirectory", docs);
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_OpenCAOnWhatsNew", "True");
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ServiceReadyTimeoutMs", "100");
                // The host asks the API library, which hands on to this part's factory.
                object api = ApiSettings.CreateApi();

                Assert.IsAssignableFrom<Bentley.Connect.Advisor.Api.ICAApi>(api);
                // m_apiData is private and read by reflection, so renaming that field breaks this
                // test.
                var data = (CAApiDataContract)api.GetType().GetField("m_apiData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(api);
                // The setting strings are parsed: "1234" becomes the integer 1234 and "True"
                // becomes true.
                Assert.Equal(1234, data.ProductId);
                Assert.Equal("Storm", data.ProductName);
                Assert.Equal("10.1", data.ProductVersion);
                // Both sides go through GetFullPath so that a trailing separator or a relative
                // form does not fail the comparison.
                Assert.Equal(Path.GetFullPath(docs), Path.GetFullPath(data.ProductDocumentationDirectory));
                Assert.True(data.OpenCAOnWhatsNew);

                // The advisor's service process is not beside the library: the call fails and answers -1.
                Assert.Equal(-1, ((Bentley.Connect.Advisor.Api.ICAApi)api).Show("pond"));
            }
            finally
            {
                // With the id cleared, CreateApi answers null again, as the first assertion
                // expects.
                ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductId", null);
                Directory.Delete(docs, true);
            }
        }
    }
}
