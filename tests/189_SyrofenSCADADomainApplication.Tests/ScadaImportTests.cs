/*
 * Each test builds a ScadaWaterModel under TestUnitPermission.Assert and disposes it before
 * RevertAssert. A ScadaAdapter over the model's dataset reads signal values, either raw or through
 * the data source's transform rules. The initial-settings importer writes a signal's value into
 * the active initial-settings alternative.
 */
using System;
using Syrofen.Domain;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.SCADA.Domain.Application.Tests
{
    /// <summary>
    /// SCADA imports into a water model, run behind the licence check through the program's own
    /// test permission.
    /// </summary>
    public class ScadaImportTests : IDisposable
    {
        private readonly ScadaWaterModel m_model;

        public ScadaImportTests()
        {
            TestUnitPermission.Assert();
            m_model = new ScadaWaterModel();
        }

        public void Dispose()
        {
            m_model.Dispose();
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void InitialSettingsImportSetsTheTankLevelFromItsSignal()
        {
            using (ScadaAdapter adapter = new ScadaAdapter(m_model.DataSet))
            {
                InitialSettingsSCADAImporter importer = new InitialSettingsSCADAImporter(m_model.DataSet, adapter, null);
                // The target pairs the active initial-settings alternative with the active
                // constituent alternative.
                AlternativeInitialSettingsTarget target = new AlternativeInitialSettingsTarget(
                    m_model.ActiveAlternative(AlternativeType.InitialSettingsAlternative), m_model.ActiveAlternative(AlternativeType.ConstituentAlternative));

                // 30 ft at 12:10, the closest reading within the half-hour tolerance.
                ImportStatistics statistics = importer.DoSCADAImport(SCADAImportType.Historical, ScadaWaterModel.Start.AddHours(2).AddMinutes(10),
                    null, false, target, m_model.ScenarioID, false, null);

                // Exactly one entry was imported.
                Assert.Single(statistics.Imported);
                IUnitizedField level = (IUnitizedField)m_model.DataSet.IdahoTankElementManager.DomainElementField("InitialSettings_TankInitialLevel", "InitialSettings");
                // Reading in meters turns 30 ft into 30 × 0.3048 = 9.144 m, which is compared to
                // six decimals.
                level.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                Assert.Equal(30 * 0.3048, level.GetDoubleValue(m_model.Tank), 6);
            }
        }

        [Fact]
        public void PumpStatusIsReadThroughTheSourcesThresholdRules()
        {
            // As the data source's transform table holds them: a catch-all "off" first, then
            // "on above 5", which the rules take before the catch-all.
            AddPumpRule(RelationalOperator.Default, 0.0, TransformPumpStatus.PumpOff);
            AddPumpRule(RelationalOperator.Greater, 5.0, TransformPumpStatus.PumpOn);
            // These are five hourly times from the model's start, one for each reading.
            DateTime[] hours = new DateTime[5];
            for (int hour = 0; hour < 5; hour++)
            {
                hours[hour] = ScadaWaterModel.Start.AddHours(hour);
            }

            // The readings 0 and 3 fall to the catch-all rule and give 1, while 6, 9 and 12 pass
            // the "greater than 5" rule and give 0.
            using (ScadaAdapter adapter = new ScadaAdapter(m_model.DataSet))
            {
                // PMP reads 0, 3, 6, 9 and 12.
                Assert.Equal(new double[] { 1, 1, 0, 0, 0 }, adapter.GetSignalValues(m_model.PumpSignalID, ScadaValueType.PumpStatus, hours));
                // Without a value type the call returns the raw reading, which is 6 at the third
                // hour.
                Assert.Equal(6.0, adapter.GetSignalValue(m_model.PumpSignalID, hours[2]));
            }
        }

        [Fact]
        public void SignalValuesPastTheLastReadingHaveNoValue()
        {
            using (ScadaAdapter adapter = new ScadaAdapter(m_model.DataSet))
            {
                // PMP reads 9 at 13:00 and 12 at 14:00, its last reading; 14:30 has none, as a
                // single read there gives.
                DateTime late = ScadaWaterModel.Start.AddHours(4.5);
                // xUnit treats NaN as equal to NaN, so this checks that no value was found.
                Assert.Equal(double.NaN, adapter.GetSignalValue(m_model.PumpSignalID, late));
                // The list form gives 9 at 13:00 and NaN at 14:30, the same as single reads.
                Assert.Equal(new[] { 9.0, double.NaN }, adapter.GetSignalValues(m_model.PumpSignalID, new[] { ScadaWaterModel.Start.AddHours(3), late }));
            }
        }

        /// <summary>
        /// Adds one threshold row to the data source's transform list. The list is read from the
        /// SignalTransforms field, a row is added and filled, and the whole list is set back on the
        /// data source.
        /// </summary>
        private void AddPumpRule(RelationalOperator relationalOperator, double threshold, TransformPumpStatus status)
        {
            IEditField transforms = (IEditField)m_model.DataSet.SupportElementManager((int)SupportElementType.ScadaDataSource).SupportElementField("SignalTransforms");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)transforms.GetValue(m_model.DataSourceID);
            // Add returns the new row's id, which each field write then uses.
            int row = rows.Add();
            ((IEditField)rows.Field("TransformTargetElementType")).SetValue(row, (int)TransformTargetElementType.Pump);
            ((IEditField)rows.Field("TransformType")).SetValue(row, (int)TransformType.ThresholdTransform);
            ((IEditField)rows.Field("RelationalOperator")).SetValue(row, (int)relationalOperator);
            ((IEditField)rows.Field("ThresholdTransformType_ThresholdValue")).SetValue(row, threshold);
            ((IEditField)rows.Field("TransformPumpStatus")).SetValue(row, (int)status);
            transforms.SetValue(m_model.DataSourceID, rows);
        }
    }
}
