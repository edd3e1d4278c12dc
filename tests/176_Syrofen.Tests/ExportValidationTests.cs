/*
 * Tests FenleLixExportValidationManager on a real storm-sewer SQLite model. The test creates and
 * opens the data source, adds the storm-sewer data set type inside a schema edit and uses the data
 * set's active scenario. Two unsupported-element messages must become warnings that keep the
 * export valid, and an unchecked key must throw. Dispose closes the source and removes the file
 * after the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Maps;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The checks before a FenleLix export: the export's validation manager on a storm-sewer model's
    /// active scenario, as the export's loader factory makes it.
    /// </summary>
    public class ExportValidationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own file.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model176-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Stays null until the test creates it; Dispose checks for null and for an open source, so
        /// a test that fails early still cleans up.
        /// </summary>
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        [Fact]
        public void UnsupportedElementsAreReportedAsWarningsThatLeaveTheExportValid()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            // No scenario is added; the test uses the one the data set reports as active.
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

            FenleLixExportValidationManager checks = new FenleLixExportValidationManager(dataSet, scenarioID);
            // The arguments are the message key, element id 12, the element type as an int and a
            // parameter. With "" no parameter is expected, while "Headloss" in the next call
            // yields exactly one.
            checks.ApplyMessage(MessageKeys.UnsupportedElementConversionNotAvailable, 12, (int)DomainElementType.CatchmentElementManager, "");
            checks.ApplyMessage(MessageKeys.UnsupportedElementGeneric, 7, (int)DomainElementType.ManholeElementManager, "Headloss");

            Assert.True(checks.IsCurrentlyValid);
            Assert.Equal(2, checks.Notifications.Count);
            IUserNotification first = checks.Notifications[0];
            Assert.Equal(NotificationLevel.Warning, first.Level);
            Assert.Equal("UnsupportedElementConversionNotAvailable", first.MessageKey);
            Assert.Equal(12, first.ElementId);
            Assert.Empty(first.Parameters);
            // The one-parameter check names the field it could not export.
            Assert.Single(checks.Notifications[1].Parameters);
            // A key the export does not check has no validator.
            Assert.Throws<KeyNotFoundException>(() => checks.ApplyMessage(MessageKeys.STMUKFenleLixUnsupportedMDXType, 1, 1, ""));
        }
    }
}
