/*
 * Runs a SCADA signal read inside a new application domain under a licensing context whose feature
 * model the licence client refuses, then checks the result from the calling domain. The callback
 * builds the water model and sets the adapter's static licensing context before it creates the
 * adapter. It then reads the tank signal two hours after the model's start and leaves the value,
 * the quality name and the last warning as domain data. The test reads that data back before it
 * unloads the domain.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.SCADA.Domain.Application.Tests
{
    /// <summary>
    /// The SCADA licence check without the test permission, in a domain of its own (the adapter
    /// keeps its licence state for the life of a domain): the host's licensing context with the
    /// product's licensed feature set, which the licence client refuses.
    /// </summary>
    public class ScadaLicenceTests
    {
        [Fact]
        public void WithTheLicenceRefusedSignalsReadAsUnlicensed()
        {
            AppDomainSetup setup = new AppDomainSetup();
            // The new domain's base is the test assembly's folder, so it can load this assembly
            // and the libraries beside it to run the callback.
            setup.ApplicationBase = System.IO.Path.GetDirectoryName(new Uri(typeof(ScadaLicenceTests).Assembly.CodeBase).LocalPath);
            AppDomain domain = AppDomain.CreateDomain("SCADA licence", null, setup);
            try
            {
                // The whole read runs in the new domain, so the static licensing context set there
                // stays out of the default domain shared by other tests.
                domain.DoCallBack(new CrossAppDomainDelegate(ReadTheTankSignal));

                // Everything is read through GetData before the finally block unloads the domain.
                // The cast unboxes the double that GetSignalValue returned. Two hours after start
                // would be the 30 ft reading if licensed.
                Assert.True(double.IsNaN((double)domain.GetData("value")));
                // The quality crossed as its enum name, so it is compared with the name of
                // noLicense rather than with the enum value.
                Assert.Equal(SignalValueQuality.noLicense.ToString(), domain.GetData("quality"));
                Assert.Contains("does not enable analysis", (string)domain.GetData("warning"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Static, so the delegate refers to no test instance that would have to cross into the
        /// other domain.
        /// </summary>
        private static void ReadTheTankSignal()
        {
            Warnings warnings = new Warnings();
            using (ScadaWaterModel model = new ScadaWaterModel())
            {
                // Assigned before the adapter is constructed below, and handed the same Warnings
                // instance as the feature model, so refusal messages from either end up in one
                // place.
                ScadaAdapter.SCADALicensingContext = new SCADALicensingContext("ScadaLicenceTests", "10.00", 0,
                    new ActiveLicenseFeatureModel(0, null, true, 1239, "10.00", warnings), warnings);
                using (ScadaAdapter adapter = new ScadaAdapter(model.DataSet))
                {
                    // Start plus 2 hours is 12:00, the third hourly T1 reading.
                    DateTime time = ScadaWaterModel.Start.AddHours(2);
                    AppDomain.CurrentDomain.SetData("value", adapter.GetSignalValue(model.TankSignalID, time));
                    AppDomain.CurrentDomain.SetData("quality", adapter.GetSignalValueQuality(model.TankSignalID, time).ToString());
                }
            }
            // Read after both using blocks end. Last holds only the most recent message, so an
            // earlier warning would be overwritten.
            AppDomain.CurrentDomain.SetData("warning", warnings.Last);
        }

        /// <summary>
        /// Message handler that keeps only the latest warning; Last stays null if none arrives.
        /// </summary>
        private sealed class Warnings : IMessageHandler
        {
            public string Last;

            public void ShowWarning(string message)
            {
                Last = message;
            }
        }
    }
}
