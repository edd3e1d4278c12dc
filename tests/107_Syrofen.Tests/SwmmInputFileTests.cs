/*
 * Builds an input file in memory for US customary units and CFS flow. It fills one row each in the
 * junction, outfall, conduit, cross-section and subcatchment sections by setting named columns,
 * then writes the file to a temporary folder and reads the text back. The asserts check that the
 * sections appear in order with subcatchments first, and that each length given in metres is
 * written in feet. Number pulls a single value out of one section's text. A second class checks
 * that CompositeLIDOutputReader combines the extremes reported by two stub readers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.Output;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using Xunit;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The input file that the export writes: rows put in its sections as the element adapters put
    /// them (values in the model's units, converted to the file's unit system), written in SWMM 5's
    /// section order.
    /// </summary>
    public class SwmmInputFileTests
    {
        [Fact]
        public void SectionsAreWrittenWithTheRowsValuesInTheFilesUnits()
        {
            // The unit system chosen here drives every SetValue call that passes a unit: each
            // value is converted from that unit into file.UnitSystem.
            SwmmInputFile file = new SwmmInputFile(UnitConversionManager.UnitSystemIndex.UsCustomary, UnitConversionManager.UnitIndex.CubicFeetPerSecond);

            // GetSection returns the general section type, so the cast to a table section is
            // needed to add rows. Rows made by NewInputRow are written with the section.
            SwmmInputRow junction = ((SwmmInputTableSection)file.GetSection("JUNCTIONS")).NewInputRow();
            junction.SetValue(SwmmJunctionInputSection.NAME, "MH-1");
            // 30.48 m goes in as 100 ft, the value checked in the junction section below.
            junction.SetValue(SwmmJunctionInputSection.INVERT, 30.48, Unit.Meters, file.UnitSystem);

            SwmmInputRow outfall = ((SwmmInputTableSection)file.GetSection("OUTFALLS")).NewInputRow();
            outfall.SetValue(SwmmOutfallInputSection.NAME, "O-1");
            // 3.048 m becomes 10 ft.
            outfall.SetValue(SwmmOutfallInputSection.INVERT, 3.048, Unit.Meters, file.UnitSystem);
            outfall.SetValue(SwmmOutfallInputSection.OUTFALL_TYPE, "FREE");

            SwmmInputRow conduit = ((SwmmInputTableSection)file.GetSection("CONDUITS")).NewInputRow();
            conduit.SetValue(SwmmConduitInputSection.NAME, "CO-1");
            conduit.SetValue(SwmmConduitInputSection.INLET_NODE, "MH-1");
            conduit.SetValue(SwmmConduitInputSection.OUTLET_NODE, "O-1");
            // 15.24 m becomes 50 ft.
            conduit.SetValue(SwmmConduitInputSection.LENGTH, 15.24, Unit.Meters, file.UnitSystem);
            // Manning's n is set as a string with no unit, so it is written as given. It also
            // serves as an anchor at the end of the conduit pattern.
            conduit.SetValue(SwmmConduitInputSection.MANNING_N, "0.013");

            SwmmInputRow xsection = ((SwmmInputTableSection)file.GetSection("XSECTIONS")).NewInputRow();
            xsection.SetValue(SwmmXSectionInputSection.LINK, "CO-1");
            // The shape enum is turned into SWMM's section keyword; the cross-section check
            // expects CIRCULAR.
            xsection.SetValue(SwmmXSectionInputSection.TYPE, SwmmXSectionInputSection.GetSectionTypeFromConduitEnum(ConduitShapeEnum.CircularConduitType));
            xsection.SetValue(SwmmXSectionInputSection.GEOM_1, 0.6096, Unit.Meters, file.UnitSystem);

            SwmmInputRow catchment = ((SwmmInputTableSection)file.GetSection("SUBCATCHMENTS")).NewInputRow();
            catchment.SetValue(SwmmSubcatchmentsInputSection.NAME, "CM-1");
            catchment.SetValue(SwmmSubcatchmentsInputSection.OUTLET, "MH-1");

            // A GUID in the folder name keeps runs apart, and the finally block removes the folder
            // even when an assert fails.
            string folder = Path.Combine(Path.GetTempPath(), "107_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string fileName = Path.Combine(folder, "model.inp");
                // The writer is closed before reading so that whatever WriteToStream left in its
                // buffer reaches the file; reading first could see a partial file.
                StreamWriter writer = new StreamWriter(fileName);
                file.WriteToStream(ref writer);
                writer.Close();
                string text = File.ReadAllText(fileName);

                int subcatchments = text.IndexOf("[SUBCATCHMENTS]");
                int junctions = text.IndexOf("[JUNCTIONS]");
                int outfalls = text.IndexOf("[OUTFALLS]");
                int conduits = text.IndexOf("[CONDUITS]");
                int xsections = text.IndexOf("[XSECTIONS]");
                // The whole text is passed as the failure message, so a wrong order shows up at
                // once.
                Assert.True(subcatchments >= 0 && subcatchments < junctions && junctions < outfalls && outfalls < conduits && conduits < xsections, text);

                // Each pattern runs only on the text from its section's header to the next header,
                // because names such as MH-1 also appear in other sections' rows.
                Assert.Equal(100.0, Number(text.Substring(junctions, outfalls - junctions), @"MH-1\s+(\S+)"), 6);
                Assert.Equal(10.0, Number(text.Substring(outfalls, conduits - outfalls), @"O-1\s+(\S+)\s+FREE"), 6);
                Assert.Equal(50.0, Number(text.Substring(conduits, xsections - conduits), @"CO-1\s+MH-1\s+O-1\s+(\S+)\s+0\.013"), 6);
                Assert.Equal(2.0, Number(text.Substring(xsections), @"CO-1\s+CIRCULAR\s+(\S+)"), 6);
                // One column sits between the catchment name and its outlet, which in SWMM's
                // layout is the rain gage.
                Assert.Matches(@"CM-1\s+\S+\s+MH-1", text.Substring(subcatchments, junctions - subcatchments));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Returns the pattern's first captured group as a number. A missing match fails the test,
        /// with the section text as the message.
        /// </summary>
        private static double Number(string section, string pattern)
        {
            Match match = Regex.Match(section, pattern);
            Assert.True(match.Success, section);
            // Invariant culture makes '.' the decimal separator whatever the machine's locale.
            return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The LID results of a run, read through the LID units' reader and the catchments' reader
    /// together.
    /// </summary>
    public class CompositeLIDOutputReaderTests
    {
        /// <summary>
        /// A stub that answers only the min/max query. Its other members throw, so the composite's
        /// min/max call must not reach them.
        /// </summary>
        private sealed class Reader : ILIDOutputReader
        {
            private readonly double _Max;
            private readonly double _Min;

            public Reader(double max, double min)
            {
                _Max = max;
                _Min = min;
            }

            public bool GetLIDMinMaxValues(int scenarioID, int elementTypeID, TimeVariantFieldType lidFieldType, ref double max, ref double min)
            {
                max = _Max;
                min = _Min;
                return true;
            }

            public double GetLIDResultValue(TimeVariantFieldType lidFieldType, int elementID, int scenarioID, int timeStepIndex) { throw new NotSupportedException(); }
            public double[] GetLIDResultValuesOverTime(TimeVariantFieldType lidFieldType, int elementID, int scenarioID) { throw new NotSupportedException(); }
            public IDictionary GetLIDResultValues(TimeVariantFieldType lidFieldType, int scenarioID, int timeStepIndex) { throw new NotSupportedException(); }
            public IDictionary GetLIDResultValuesForElementIDs(TimeVariantFieldType lidFieldType, HmIDCollection elementIDs, int scenarioID, int timeStepIndex) { throw new NotSupportedException(); }
            public double[] GetTimeStepsInSeconds(int elementID, int scenarioID) { throw new NotSupportedException(); }
        }

        [Fact]
        public void MinimumAndMaximumAreTakenOverBothReaders()
        {
            // The first reader has the larger maximum and the second the smaller minimum, so
            // results of 8 and -2 can only come from taking each extreme over both readers.
            CompositeLIDOutputReader reader = new CompositeLIDOutputReader(new Reader(8.0, 1.0), new Reader(5.0, -2.0));
            // Starting from NaN shows that the asserted values were written by the call.
            double max = double.NaN;
            double min = double.NaN;

            Assert.True(reader.GetLIDMinMaxValues(1, 1, TimeVariantFieldType.LID_TOTAL_INFLOW, ref max, ref min));
            Assert.Equal(8.0, max);
            Assert.Equal(-2.0, min);
        }
    }
}
