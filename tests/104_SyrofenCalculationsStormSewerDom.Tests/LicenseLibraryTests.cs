/*
 * Builds a SQLite storm-sewer model with two conduits in a temp folder unique to the test
 * instance. It then calls LicenseLibrary.ValidateLicense twice on the same desktop StormCAD
 * licence. With the last argument false, the call must throw EngineFatalErrorException carrying
 * one error notification. With true, it must return that notification tagged with the scenario.
 * Dispose closes the data source before deleting the folder, so the model file is released first.
 */
using System;
using System.IO;
using Syrofen.Calculations.StormSewer.Domain.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Domain.Tests
{
    /// <summary>
    /// The licence size check the sewer engine runs before each scenario (LicenseLibrary), on a
    /// storm-sewer model under a StormCAD licence that the licence client refuses.
    /// </summary>
    public class LicenseLibraryTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID for each instance keeps repeated or parallel tests from sharing one model
        /// file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "104-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            // The source is null if NewModelWithTwoConduits never ran, and it may already be
            // closed.
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// The data set type is added inside a schema edit after Create and Open, and only then is
        /// StormSewerDomainDataSet read. The two Add calls give the model the links that the
        /// ExceededNumberOfLinksInLicense message counts against the licence.
        /// </summary>
        private IDomainDataSet NewModelWithTwoConduits()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model104.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            return dataSet;
        }

        [Fact]
        public void ARefusedLicenceStopsAnInteractiveRunAndGivesABatchRunANotice()
        {
            IDomainDataSet dataSet = NewModelWithTwoConduits();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            using (License license = License.Default(new ProductRelease(ProductId.Bentley_StormCAD, "10.00")))
            {
                license.StartDesktop(false);

                // With false as the last argument the refusal is fatal, and the exception carries
                // exactly one notification, at Error level.
                EngineFatalErrorException stop = Assert.Throws<EngineFatalErrorException>(
                    () => LicenseLibrary.ValidateLicense(dataSet, license, scenario, false));
                IUserNotification refusal = Assert.Single(stop.UserNotifications);
                Assert.Equal("ExceededNumberOfLinksInLicense", refusal.MessageKey);
                Assert.Equal(NotificationLevel.Error, refusal.Level);

                // The same check with true returns the notification instead of throwing, and
                // stamps it with the scenario ID passed in.
                IUserNotification notice = LicenseLibrary.ValidateLicense(dataSet, license, scenario, true);
                Assert.NotNull(notice);
                Assert.Equal("ExceededNumberOfLinksInLicense", notice.MessageKey);
                Assert.Equal(scenario, notice.ScenarioId);
            }
        }
    }
}
