/*
 * Creates a storm-sewer model file in its own temporary folder and adds two culvert inlet
 * coefficient sets with the same values, except that the second has a negative Ke. It reads both
 * sets through the culvert coefficient loader of HHElementDataLoaderFactory. The first read is
 * checked field by field and leaves the factory's validation valid. The second read must add a
 * cannot-be-negative notification for that set and must not throw. Dispose closes the source and
 * deletes the folder.
 */
using System;
using System.IO;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Tests
{
    /// <summary>
    /// A storm-sewer model's culvert inlet coefficient sets read by the H&amp;H support-element
    /// loader factory, as the storm-sewer H&amp;H adapter reads them for its culverts.
    /// </summary>
    public class CulvertCoefficientTests : IDisposable
    {
        /// <summary>
        /// Two fresh GUIDs give each test instance its own folder and file, so Dispose can delete
        /// the whole folder without touching other runs.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "088-" + Guid.NewGuid().ToString("N"), "model088-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private StormSewerDataSource source;

        public void Dispose()
        {
            // source is still null if the test failed before it was created, hence the null check
            // before closing.
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.Delete(Path.GetDirectoryName(fileName), true);
        }

        [Fact]
        public void CoefficientSetIsReadAndANegativeLossIsReported()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;

            ISupportElementManager sets = dataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);
            int good = sets.Add();
            int bad = sets.Add();
            // A circular concrete square-edged headwall: form 1 (stored 0), barrel shape 0.
            object[] values = { "CulvertKe", 0.5, "CulvertKr", 1.0, "CulvertK", 0.0098, "CulvertM", 2.0, "CulvertC", 0.0398, "CulvertY", 0.67 };
            // values holds name-value pairs: even indexes are field-name suffixes and odd indexes
            // are their values, so i = 0 sets CulvertInletCoefficients_CulvertKe to 0.5 on both
            // sets.
            for (int i = 0; i < values.Length; i += 2)
            {
                IEditField field = (IEditField)sets.SupportElementField("CulvertInletCoefficients_" + values[i]);
                field.SetValue(good, values[i + 1]);
                field.SetValue(bad, values[i + 1]);
            }
            ((IEditField)sets.SupportElementField("CulvertInletCoefficients_CulvertKe")).SetValue(bad, -0.2);

            // By this point the bad set differs from the good one only in its Ke, which was
            // overwritten with -0.2 after the loop.
            HHElementDataLoaderFactory factory = new HHElementDataLoaderFactory(dataSet);
            CulvertCoefficientSet set = factory.CulvertCoeffDataLoader.GetElement(good);
            Assert.Equal(0.5, set.Ke, 9);
            Assert.Equal(0.0398, set.C, 9);
            Assert.Equal(0.67, set.Y, 9);
            // No field above sets SlopeCorrection, so the expected -0.5 comes from the loader
            // itself.
            Assert.Equal(-0.5, set.SlopeCorrection, 9);
            Assert.Equal(1, set.EquationForm);
            Assert.True(factory.ValidationManager.IsCurrentlyValid);

            // The return value is ignored: reading the bad set must not throw, only record a
            // notification keyed to its id.
            factory.CulvertCoeffDataLoader.GetElement(bad);
            Assert.Contains(factory.ValidationManager.Notifications, n => n.MessageKey == MessageKeys.ValCannotBeNegative.ToString() && n.ElementId == bad);
        }
    }
}
