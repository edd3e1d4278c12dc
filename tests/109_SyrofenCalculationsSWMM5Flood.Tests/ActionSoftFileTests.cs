/*
 * Checks how ActionSoftFile reads a control file of KEY: value lines. Lines starting with "!" are
 * skipped, and <NAME> … </NAME> blocks become Sections whose keys do not show at the top level. A
 * missing key reads as an empty string. Keys of the stormwater file named by STORMWATER_DAT are
 * read too, and its relative MODEL_CONFIGURATION path is made absolute. A key given twice throws
 * ArgumentException.
 */
using System;
using System.IO;
using Syrofen.Calculations.SWMM5.Flood.Support;
using Xunit;

namespace Syrofen.Calculations.SWMM5.Flood.Tests
{
    public class ActionSoftFileTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose deletes along with everything in
        /// it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ActionSoftFileTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        private string Write(string name, params string[] lines)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ReadsOptionsSectionsAndTheLinkedStormwaterFile()
        {
            // The space before the colon in the second line still parses, as the read of out.hdf5
            // shows.
            var stormwater = Write("stormwater.dat",
                "MODEL_CONFIGURATION: model/config.inp",
                "STORMWATER_HDF : out.hdf5");
            var control = Write("control." + SwmmFloodFileTypes.INP,
                "! made control file",
                "ROOT: basin",
                "STORMWATER_DAT: " + stormwater,
                "<RUNOFF>",
                "RUNOFF_DATA: runoff.dat",
                "! comment inside",
                "</RUNOFF>",
                "<BASIN>",
                "BASIN_HDF: basin.hdf5",
                "</BASIN>");

            var file = new ActionSoftFile(control);

            Assert.Equal("basin", file[ActionSoftStrings.NOMFICH_ROOT]);
            Assert.Equal("out.hdf5", file[ActionSoftStrings.NOMFICH_STORMWATER_HDF]);
            // The relative path is resolved against _dir, the folder that holds both files.
            Assert.Equal(Path.GetFullPath(Path.Combine(_dir, "model/config.inp")),
                file[ActionSoftStrings.STORMWATER_DAT_MODEL_CONFIGURATION]);
            Assert.Equal(string.Empty, file["NOT_THERE"]);
            Assert.Equal(2, file.Sections.Count);
            Assert.Equal("runoff.dat", file.Sections[0][ActionSoftStrings.NOMFICH_RUNOFF_DATA]);
            // A key set only inside a section is not found at the top level.
            Assert.Equal(string.Empty, file[ActionSoftStrings.NOMFICH_RUNOFF_DATA]);
        }

        [Fact]
        public void KeyGivenTwiceIsRefused()
        {
            var control = Write("twice.inp", "ROOT: a", "ROOT: b");
            Assert.Throws<ArgumentException>(() => new ActionSoftFile(control));
        }
    }
}
