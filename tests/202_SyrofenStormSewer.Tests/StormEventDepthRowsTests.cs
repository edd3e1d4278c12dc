/*
 * Tests how a storm event report lays out a depth storm's values in its depth table. The test
 * builds a real SQLite-backed storm event group library, adds one group with one storm, and writes
 * seven depths into that storm. It then hands the depth list to a
 * StormEventCollectionFieldListManager and reads back the row count, each row's time, and chosen
 * depth cells. The library service is process-wide state: the constructor opens it, and Dispose
 * closes it and deletes what it wrote.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The depth table of a storm event report (StormEventCollectionFieldListManager, which the single
    /// storm event report fills from a depth storm event of a storm event group library): the event's
    /// depths, one a time step, laid out five to a row with the time of each row's first depth.
    /// </summary>
    public class StormEventDepthRowsTests : IDisposable
    {
        /// <summary>
        /// The same product is used to register the library type and to create and fetch the
        /// library; the three calls have to agree on it.
        /// </summary>
        private const HmiProductBeta Product = HmiProductBeta.StormCAD;
        /// <summary>
        /// Each test instance gets its own folder, named with a fresh GUID, for the library file.
        /// The library call creates the folder, so Dispose deletes it only if it exists.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "202sd-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// ConnectionType and ProductName are set before Open. The product name carries a new GUID
        /// each time, so each instance opens the service under a name no other run uses.
        /// </summary>
        public StormEventDepthRowsTests()
        {
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            EngineeringLibraryService.ProductName = "Tests202d-" + Guid.NewGuid().ToString("N");
            EngineeringLibraryService.Open();
        }

        public void Dispose()
        {
            // The config file's folder is read while the service is still open. After Close, that
            // folder and everything in it is deleted.
            string registryFolder = Path.GetDirectoryName(EngineeringLibraryService.ConfigFilename);
            EngineeringLibraryService.Close();
            Directory.Delete(registryFolder, true);
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        [Fact]
        public void SevenDepthsMakeTwoRowsOfFiveWithTheLastPaddedAndTimedAtItsFirstDepth()
        {
            // The library type must be registered for the product before a library of that type
            // can be created for it.
            EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiStormEventGroupLibrary, new[] { Product });
            Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(Path.Combine(m_folder, "Storms.xml"), StandardEngineeringLibraryType.HmiStormEventGroupLibrary, Product);
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, Product);
            // A new group record of the library. Its id selects the group's nested collections
            // below.
            int group = library.Add();
            // Each group holds a collection of storm events, and each storm holds its own depth
            // collection. The next lines walk group, then storm, then depths.
            ICollectionFieldListManager events = (ICollectionFieldListManager)library.EngineeringLibraryField("StormEventsCollection").GetValue(group);
            int storm = events.Add();
            ICollectionFieldListManager depths = (ICollectionFieldListManager)events.Field("StormEventDepths").GetValue(storm);
            IEditField depth = (IEditField)depths.Field("StormEventDepths_StormEventDepth");
            // Each depth is written into a newly added row, so the rows hold 0.1 for i = 0 up to
            // 0.7 for i = 6, in order.
            for (int i = 0; i < 7; i++)
                depth.SetValue(depths.Add(), 0.1 * (i + 1));

            // The table is built with no owner. Load is what fills it, from the depth list and the
            // named depth field.
            StormEventCollectionFieldListManager table = new StormEventCollectionFieldListManager(null);
            // With 0 and 300 given, the asserts below expect row times of 0 and 1500.
            table.Load(depths, "StormEventDepths_StormEventDepth", UnitConversionManager.UnitIndex.Inches, 0, 300, 1800);

            // Seven depths, five to a row, give one full row (0.1 to 0.5) and a second row holding
            // only the sixth and seventh depths.
            Assert.Equal(2, table.Count);
            IUnitizedField time = (IUnitizedField)table.Field("RainfallCurveTime");
            Assert.Equal(0, time.GetDoubleValue(0), 6);
            // The second row starts at the sixth depth, five steps of 300 after 0: 5 × 300 = 1500.
            Assert.Equal(1500, time.GetDoubleValue(1), 6);
            IUnitizedField first = (IUnitizedField)table.Field("StormEventDepths_StormEventDepth1");
            IUnitizedField second = (IUnitizedField)table.Field("StormEventDepths_StormEventDepth2");
            IUnitizedField third = (IUnitizedField)table.Field("StormEventDepths_StormEventDepth3");
            IUnitizedField fifth = (IUnitizedField)table.Field("StormEventDepths_StormEventDepth5");
            Assert.Equal(0.1, first.GetDoubleValue(0), 6);
            Assert.Equal(0.5, fifth.GetDoubleValue(0), 6);
            Assert.Equal(0.6, first.GetDoubleValue(1), 6);
            Assert.Equal(0.7, second.GetDoubleValue(1), 6);
            // Cells past the last depth in the padded second row read back as NaN, not zero.
            Assert.True(double.IsNaN(third.GetDoubleValue(1)));
        }
    }
}
