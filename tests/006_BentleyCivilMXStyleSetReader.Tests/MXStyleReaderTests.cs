/*
 * Writes small style set files and loads them with MXStyleReader.LoadStyleSetFile. Between START
 * and END each line is one feature, with fields split by apostrophes, and from those fields the
 * tests check names, partial names, feature type and the by-level colour, weight, style and line
 * scale. The second test reads under a comma-decimal culture and restores the thread's culture in
 * finally.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Bentley.Civil.MX.StyleSetReader;
using Xunit;

namespace Bentley.Civil.MX.StyleSetReader.Tests
{
    public class MXStyleReaderTests
    {
        [Fact]
        public void LoadStyleSetFileReadsFeaturesAndMatchesStringNames()
        {
            string dir = Path.Combine(Path.GetTempPath(), "006_MXStyleReaderTests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "styles.set");
            File.WriteAllText(file,
                "STYLESET\r\n" +
                "START %0\r\n" +
                "Kerb'KE'''2'Kerb line''Kerbs''0''TRUE\r\n" +
                "Kerb'KB''BACK'2'Kerb back''Kerbs''0''FALSE\r\n" +
                "Spot levels'PT'''2'Spots''Points''0''FALSE''3''2''Dashed,2.5\r\n" +
                "END %0\r\n");

            MXStyleReader reader = MXStyleReader.LoadStyleSetFile(file);

            Assert.Equal(file, reader.StyleSet);
            // Both of the first two lines are named "Kerb"; the second is listed as "KERB2", so
            // the names stay unique.
            Assert.Equal(new[] { "Kerb", "KERB2", "Spot levels" }, reader.GetFeatureNames().ToArray());
            // "kerb" finds the "Kerb" feature, so the lookup ignores case.
            Assert.Equal("KE", reader.GetMXStyleHeader("kerb").PartialName);
            MXStyleHeader spots = reader.GetMXStyleHeader("Spot levels");
            // The fields '3', '2' and 'Dashed,2.5' give colour 3, weight 2 and style Dashed, with
            // 2.5 as the line scale.
            Assert.Equal(DTMFeatureType.Spot, spots.DTMFeatureType);
            Assert.Equal(3u, spots.ByLevelColour);
            Assert.Equal(2u, spots.ByLevelWeight);
            Assert.Equal("Dashed", spots.ByLevelStyle);
            // "KE01" starts with the partial name KE, so it gets that header.
            Assert.Equal("KE", reader.GetMXStyleHeaderForString("KE01", null).PartialName);
            // A string name that matches no partial name gets the header named "Default".
            Assert.Equal("Default", reader.GetMXStyleHeaderForString("ZZ01", null).Name);
        }

        [Fact]
        public void LineScaleIsReadWithAPeriodOnACommaDecimalMachine()
        {
            string dir = Path.Combine(Path.GetTempPath(), "006_MXStyleReaderTests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "german.set");
            File.WriteAllText(file,
                "STYLESET\r\n" +
                "START %0\r\n" +
                "Spot levels'PT'''2'Spots''Points''0''FALSE''3''2''Dashed,2.5\r\n" +
                "END %0\r\n");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so a culture-dependent parse of "2.5"
            // would not give 2.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                MXStyleReader reader = MXStyleReader.LoadStyleSetFile(file);
                Assert.Equal(2.5, reader.GetMXStyleHeader("Spot levels").ByLevelLineScale);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
