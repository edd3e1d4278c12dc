/*
 * Loads the add-in by its task id, runs it through the non-public Run method, and checks return
 * codes and the errors logged to an in-memory log4net appender. The constructor sends that logging
 * assembly's repository to the appender, and Dispose resets the repository and clears the product
 * id setting. Statics changed by config reading are restored in a finally block, because they
 * outlive each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Bentley.MicroStation;
using CONNECTAdvisor;
using log4net.Appender;
using log4net.Core;
using Xunit;
using ApiSettings = Bentley.Connect.Advisor.Api.CAApiFactory;

namespace CONNECTAdvisor.Tests
{
    /// <summary>
    /// Plays the CAD host (MicroStation) loading the add-in: it finds the class carrying AddIn in
    /// the loaded assembly, creates it with the program's descriptor and calls Run.
    /// </summary>
    public class AddInTests : IDisposable
    {
        private readonly MemoryAppender m_log = new MemoryAppender();

        public AddInTests()
        {
            // Errors logged through the logging assembly's repository land in m_log, where Errors
            // reads them.
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Bentley.Logging.LoggerFactory).Assembly), m_log);
        }

        public void Dispose()
        {
            ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductId", null);
            log4net.LogManager.GetRepository(typeof(Bentley.Logging.LoggerFactory).Assembly).ResetConfiguration();
        }

        private static AddIn Load(string taskId)
        {
            Type type = typeof(CONNECTAdvisorMain).Assembly.GetTypes().Single(t =>
                t.GetCustomAttributes(typeof(AddInAttribute), false).Cast<AddInAttribute>().Any(a => a.MdlTaskID == taskId));
            // The public constructor takes the host's descriptor; IntPtr(1) is a non-zero value.
            return (AddIn)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.Instance, null, new object[] { new IntPtr(1) }, null);
        }

        private static int Run(AddIn addIn)
        {
            return (int)typeof(AddIn).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addIn, new object[] { new string[0] });
        }

        private string[] Errors()
        {
            return m_log.GetEvents().Where(e => e.Level == Level.Error).Select(e => e.RenderedMessage).ToArray();
        }

        [Fact]
        public void LoadedAddInAsksTheAdvisorApiWhichCannotStartTheAdvisor()
        {
            // Without the host product's id the API makes no advisor.
            Assert.Equal(-1, Run(Load("CONNECTAdvisor")));
            Assert.Contains("CONNECT Advisor API could not be created.", Errors());

            // The product id gets the API past the first failure; the timeout keeps the wait for
            // the service short.
            ApiSettings.SetApiSettingValue("CONNECTAdvisor_ProductId", "1234");
            ApiSettings.SetApiSettingValue("CONNECTAdvisor_ServiceReadyTimeoutMs", "100");
            // Clearing the log leaves only the second run's errors for the next assertion.
            m_log.Clear();
            AddIn addIn = Load("CONNECTAdvisor");

            // The advisor's service process is not beside the API: it cannot start.
            Assert.Equal(-1, Run(addIn));
            Assert.Contains("CONNECT Advisor could not be started: -1", Errors());
            Assert.Equal(5, CONNECTAdvisorMain.s_MaxGuidsForAdvice);
            Assert.True(CONNECTAdvisorMain.isInProcessImplementation());
        }

        [Fact]
        public void SettingsBesideTheAddInAreReadAndABadValueKeepsItsDefault()
        {
            // The add-in's settings are read from <assembly path>.config, written here and deleted
            // afterwards.
            string config = typeof(CONNECTAdvisorMain).Assembly.Location + ".config";
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"InProcessImplementation\" value=\"False\" />" +
                "<add key=\"ShowFeatureIDstoMessageCenter\" value=\"true\" />" +
                "<add key=\"UseInvalidGuidsList\" value=\"yes\" />" +
                "<add key=\"MaxNumberOfFeatureGuidsForContextualAdvice\" value=\"abc\" />" +
                "</appSettings></configuration>");
            try
            {
                // Setting 9 first shows that the bad value "abc" restores the default 5 rather
                // than keeping the previous value.
                CONNECTAdvisorMain.s_MaxGuidsForAdvice = 9;
                ((CONNECTAdvisorMain)Load("CONNECTAdvisor")).ReadConfigVars();

                Assert.False(CONNECTAdvisorMain.isInProcessImplementation());
                Assert.True(CONNECTAdvisorMain.s_ShowFeatureIDstoMessageCenter);
                // "yes" is not a boolean, so the flag stays false; together with "abc" it accounts
                // for the two logged errors.
                Assert.False(CONNECTAdvisorMain.s_UseInvalidGuidsList);
                Assert.Equal(5, CONNECTAdvisorMain.s_MaxGuidsForAdvice);
                Assert.Equal(2, Errors().Length);
            }
            finally
            {
                File.Delete(config);
                CONNECTAdvisorMain.s_isInProc = true;
                CONNECTAdvisorMain.s_ShowFeatureIDstoMessageCenter = false;
            }
        }
    }
}
