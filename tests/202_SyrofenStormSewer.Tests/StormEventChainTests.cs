/*
 * Tests storm-event groups of a fresh storm-sewer model. The first part is the UK standard storm
 * initializer: how many storms it creates, their labels, types, return periods and IDF rows, and
 * the empty result for a zero ratio. The second part is the fields and library calls that resolve
 * a scenario's storm from the GUID stored in its rainfall-runoff alternative: the return period,
 * the maximum intensity, the source and the total depth. Storm collections are read from a group,
 * edited, and written back to the group; the helpers Storms, RowOf and AddStorm wrap that round
 * trip. One IDF test imports a text file instead and checks that rows with an unparsable duration
 * are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm events of a storm-sewer model (139's schema, storm event group support type): the UK
    /// standard storms that 176's MDX import initialises (UKStandardStormInitializer), and a storm's
    /// total depth read by the storm event library.
    /// </summary>
    public class StormEventChainTests : IDisposable
    {
        /// <summary>
        /// One directory per test instance. It is created in the constructor and deleted
        /// recursively in Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202sev_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Readonly, and one source per instance, so each test opens at most one model.
        /// </summary>
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public StormEventChainTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// A random file name in the test's directory, so the model file is new each time.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, Path.GetRandomFileName() + ".sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }

        /// <summary>
        /// Returns the group's storm collection as a list manager. Edits to it are written back
        /// with SetValue on the group field, as each test does after changing it.
        /// </summary>
        private static ICollectionFieldListManager Storms(ISupportElementManager groups, int group)
        {
            return (ICollectionFieldListManager)groups.SupportElementField("StormEventsCollection").GetValue(group);
        }

        /// <summary>
        /// Linear scan comparing each row's storm identifier to the GUID by string value. Returns
        /// -1 when no row matches.
        /// </summary>
        private static int RowOf(ICollectionFieldListManager storms, string guid)
        {
            for (int i = 0; i < storms.Count; i++)
                if ((string)storms.Field("StormEventsCollection_StormIdentifier").GetValue(i) == guid)
                    return i;
            return -1;
        }

        [Fact]
        public void AUKStandardStormGivesAnIdfStormPerReturnPeriodWithItsIntensities()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ICollectionFieldListManager storms = Storms(groups, group);

            // The returned dictionary maps a return period in years to the GUID of the storm made
            // for it. For example, guids[5] is the 5-year storm and guids[10] is the 10-year
            // storm. The second argument acts as a ratio (0.0 makes no storms, as the last UK test
            // shows). The third argument is the existing comment's M5-60 depth of 20 mm.
            Dictionary<int, string> guids = new UKStandardStormInitializer().PopulateCollection(storms, 0.4, 20.0, 0);
            ((IEditField)groups.SupportElementField("StormEventsCollection")).SetValue(group, storms);

            // The collection is read again from the group, so the asserts check what was written
            // back, not the local object.
            storms = Storms(groups, group);
            Assert.Equal(12, storms.Count);
            Assert.Equal(12, guids.Count);
            // The 5-year storm is found by its GUID, not by a fixed row, so the test does not
            // depend on row order.
            int fiveYear = RowOf(storms, guids[5]);
            Assert.True(fiveYear >= 0);
            Assert.Equal("MDX-Imported-Rain - 5 Year", storms.Field("StormEventsCollection_Label").GetValue(fiveYear));
            Assert.Equal((int)StormEventDataTypeEnum.IDFStormEventType, Convert.ToInt32(storms.Field("StormEventType").GetValue(fiveYear)));
            IUnitizedField returnEvent = (IUnitizedField)storms.Field("StormEventsCollection_ReturnEvent");
            // The working unit is set before reading, so GetDoubleValue returns years.
            returnEvent.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            Assert.Equal(5.0, returnEvent.GetDoubleValue(fiveYear), 6);

            ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("IDFCurve").GetValue(fiveYear);
            // Each generated IDF curve has 22 duration rows.
            Assert.Equal(22, idf.Count);
            IUnitizedField time = (IUnitizedField)idf.Field("IDFCurve_IDFTime");
            time.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            IUnitizedField intensity = (IUnitizedField)idf.Field("IDFCurve_IDFIntensity");
            intensity.WorkingUnitIndex = UnitConversionManager.UnitIndex.MilliMetersPerHour;
            // The sixth duration is an hour; the 5-year 60-minute depth is M5-60 itself (20 mm), so 20 mm/h.
            Assert.Equal(1.0, time.GetDoubleValue(5), 6);
            // Reading in mm/h gives 20 for the one-hour row, which ties the intensity to the 20.0
            // passed to PopulateCollection.
            Assert.Equal(20.0, intensity.GetDoubleValue(5), 6);
        }

        [Fact]
        public void TheScenarioReturnPeriodFieldGivesTheReturnPeriodOfTheScenariosStorm()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ICollectionFieldListManager storms = Storms(groups, group);
            Dictionary<int, string> guids = new UKStandardStormInitializer().PopulateCollection(storms, 0.4, 20.0, 0);
            ((IEditField)groups.SupportElementField("StormEventsCollection")).SetValue(group, storms);
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            // The scenario's storm, as 176's MDX import sets it.
            dataSet.SetSystemAlternativeValue(scenario, AlternativeType.RainfallRunoffAlternative, "SystemStormEventID", guids[10]);

            // The field takes a scenario id and follows the scenario's stored storm GUID to that
            // storm's return event. guids[10] therefore gives 10 years.
            StormEventScenarioReturnPeriodField returnPeriod = new StormEventScenarioReturnPeriodField(dataSet);
            returnPeriod.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            Assert.Equal(10.0, returnPeriod.GetDoubleValue(scenario), 6);
        }

        [Fact]
        public void TheMaximumIntensityOfAScenariosIdfTableStormIsItsLargestTabulatedIntensity()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.IdfTable);
            string guid = AddStorm(groups, group, StormEventDataTypeEnum.IDFStormEventType, (storms, row) =>
            {
                ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("IDFCurve").GetValue(row);
                IUnitizedField intensity = (IUnitizedField)idf.Field("IDFCurve_IDFIntensity");
                intensity.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                // The largest value, 5.0, is in the middle row, so the field cannot pass by taking
                // the first or last row.
                foreach (double inPerHour in new[] { 2.0, 5.0, 3.0 })
                    ((IEditField)intensity).SetValue(idf.Add(), inPerHour);
                ((IEditField)storms.Field("IDFCurve")).SetValue(row, idf);
            });
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetSystemAlternativeValue(scenario, AlternativeType.RainfallRunoffAlternative, "SystemStormEventID", guid);
            // Unlike the return period field, the maximum intensity field is keyed by the
            // rainfall-runoff alternative id rather than the scenario id.
            int runoff = ((IScenario)dataSet.ScenarioManager.Element(scenario)).AlternativeID("RainfallRunoff");

            // Read in the field's default working unit. With the values entered in in/h, the
            // expected maximum is 5.0.
            Assert.Equal(5.0, new StormEventMaxIntensityField(dataSet).GetDoubleValue(runoff), 6);
        }

        [Fact]
        public void TheMaximumIntensityIsReadAgainInANewWorkingUnit()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.IdfTable);
            string guid = AddStorm(groups, group, StormEventDataTypeEnum.IDFStormEventType, (storms, row) =>
            {
                ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("IDFCurve").GetValue(row);
                IUnitizedField intensity = (IUnitizedField)idf.Field("IDFCurve_IDFIntensity");
                intensity.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                ((IEditField)intensity).SetValue(idf.Add(), 2.0);
                ((IEditField)storms.Field("IDFCurve")).SetValue(row, idf);
            });
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetSystemAlternativeValue(scenario, AlternativeType.RainfallRunoffAlternative, "SystemStormEventID", guid);
            int runoff = ((IScenario)dataSet.ScenarioManager.Element(scenario)).AlternativeID("RainfallRunoff");
            // The field is read once before its working unit is changed. The second read must
            // convert again rather than return the first result: 2 x 25.4 = 50.8.
            StormEventMaxIntensityField maximum = new StormEventMaxIntensityField(dataSet);
            // Read once in the field's storage unit, in/h.
            maximum.GetDoubleValue(runoff);

            maximum.WorkingUnitIndex = UnitConversionManager.UnitIndex.MilliMetersPerHour;

            // 2 in/h is 50.8 mm/h.
            Assert.Equal(50.8, maximum.GetDoubleValue(runoff), 6);
        }

        [Fact]
        public void AnIdfTextFileRowWhoseDurationWillNotParseIsSkipped()
        {
            IDomainDataSet dataSet = NewModel();
            int group = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup).Add();
            // The storm-sewer formatters plus a short time formatter in minutes, given to the IDF
            // manager's presentation manager.
            ArrayList formats = new ArrayList(StandardFormatters.StormSewerFormatters()) { StandardFormatters.Time_Short(Unit.Minutes, Unit.Minutes) };
            IDFCollectionFieldListManager idf = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                dataSet, NumericPresentationManager.Initialized(formats), group, null, null);
            string path = Path.Combine(m_directory, "idf.txt");
            // A header row (Duration, then return periods 2 and 10) and three data rows. The abc
            // row has a duration that cannot be parsed.
            File.WriteAllText(path, "Duration,2,10\n5,4,6\nabc,1,1\n60,2,3\n");

            // The import still reports success when a row is skipped.
            Assert.True(idf.ImportTextFile(path));

            // The unparsed row adds no row, so the 60-minute row keeps its own intensities: 3 against 6.
            Assert.Equal(2, idf.Count);
            // The second column is the 10-year intensity. The test compares row 1 against half of
            // row 0 (3 against 6), so the check holds whatever unit the intensities are read in.
            // If the abc row had become row 1, its value would be 1 and the check would fail.
            IUnitizedField tenYear = (IUnitizedField)idf.Columns()[1];
            tenYear.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
            Assert.Equal(tenYear.GetDoubleValue(0) / 2.0, tenYear.GetDoubleValue(1), 6);
        }

        [Fact]
        public void AStormOfAGroupFromNoEngineeringLibraryIsALocalStorm()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ICollectionFieldListManager storms = Storms(groups, group);
            Dictionary<int, string> guids = new UKStandardStormInitializer().PopulateCollection(storms, 0.4, 20.0, 0);
            ((IEditField)groups.SupportElementField("StormEventsCollection")).SetValue(group, storms);
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetSystemAlternativeValue(scenario, AlternativeType.RainfallRunoffAlternative, "SystemStormEventID", guids[2]);
            int runoff = ((IScenario)dataSet.ScenarioManager.Element(scenario)).AlternativeID("RainfallRunoff");

            // The group was added straight to the model, not from an engineering library.
            // Comparing with the localized text keeps the test independent of the display
            // language.
            StormEventSourceField source = new StormEventSourceField(dataSet, HmiProductBeta.StormCAD);

            Assert.Equal(TextManager.Current["localstormevent"], source.GetValue(runoff));
        }

        [Fact]
        public void AUKStandardStormWithoutAPositiveRatioAddsNoStorms()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            ICollectionFieldListManager storms = Storms(groups, groups.Add());

            // A zero ratio gives an empty dictionary and leaves the collection with no rows.
            Assert.Empty(new UKStandardStormInitializer().PopulateCollection(storms, 0.0, 20.0, 0));
            Assert.Equal(0, storms.Count);
        }

        /// <summary>
        /// Adds one storm row with a new GUID and the given type, and lets fill set the
        /// type-specific data on that row. It then writes the whole collection back to the group
        /// and returns the GUID, so a scenario or the library can look the storm up.
        /// </summary>
        private static string AddStorm(ISupportElementManager groups, int group, StormEventDataTypeEnum type, Action<ICollectionFieldListManager, int> fill)
        {
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = Storms(groups, group);
            int row = storms.Add();
            // The default Guid format is 32 hex digits with hyphens, and it is stored as the
            // storm's identifier string.
            string guid = Guid.NewGuid().ToString();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(row, guid);
            ((IEditField)storms.Field("StormEventType")).SetValue(row, (int)type);
            fill(storms, row);
            stormsField.SetValue(group, storms);
            return guid;
        }

        [Fact]
        public void TheStormEventLibrarySumsAnIncrementalDepthStormInMillimetres()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            string guid = AddStorm(groups, group, StormEventDataTypeEnum.DepthStormEventType, (storms, row) =>
            {
                ((IEditField)storms.Field("StormEventDepthType")).SetValue(row, (int)StormEventDepthTypeEnum.IncrementalDepthType);
                // With the incremental depth type, the library adds the entered depths: 1 + 2.5 +
                // 4 = 7.5 mm.
                ICollectionFieldListManager depths = (ICollectionFieldListManager)storms.Field("StormEventDepths").GetValue(row);
                IUnitizedField depth = (IUnitizedField)depths.Field("StormEventDepths_StormEventDepth");
                depth.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                foreach (double mm in new[] { 1.0, 2.5, 4.0 })
                    ((IEditField)depth).SetValue(depths.Add(), mm);
                ((IEditField)storms.Field("StormEventDepths")).SetValue(row, depths);
            });

            // The library finds the storm by its GUID alone, across the data set's storm groups.
            Assert.Equal(7.5, StormEventLibrary.GetStormEventDepth(dataSet, guid), 6);
        }

        [Fact]
        public void TheStormEventLibrarySumsAnIntensityStormsIntensitiesTimesItsIncrement()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            string guid = AddStorm(groups, group, StormEventDataTypeEnum.IntensityStormEventType, (storms, row) =>
            {
                // The 5-minute increment is the multiplier the library applies to each intensity
                // in the sum checked below.
                IUnitizedField increment = (IUnitizedField)storms.Field("StormEvent_Increment");
                increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                ((IEditField)increment).SetValue(row, 5.0);
                ICollectionFieldListManager intensities = (ICollectionFieldListManager)storms.Field("StormEventIntensities").GetValue(row);
                IUnitizedField intensity = (IUnitizedField)intensities.Field("StormEventIntensities_StormEventIntensity");
                intensity.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                foreach (double inPerHour in new[] { 2.0, 4.0 })
                    ((IEditField)intensity).SetValue(intensities.Add(), inPerHour);
                ((IEditField)storms.Field("StormEventIntensities")).SetValue(row, intensities);
            });

            // Intensities in in/h times the increment in minutes, as the library sums them: (2 + 4) x 5.
            Assert.Equal(30.0, StormEventLibrary.GetStormEventDepth(dataSet, guid), 6);
        }
    }
}
