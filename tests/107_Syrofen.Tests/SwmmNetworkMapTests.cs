using System;
using System.Collections;
using System.IO;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Xunit;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The map between the model's element ids and the engine's indices that the engine writes
    /// beside the input file and the results read back; a missing map gives empty maps.
    /// </summary>
    public class SwmmNetworkMapTests
    {
        [Fact]
        public void MapFileIsReadBackAsWrittenAndAMissingOneGivesEmptyMaps()
        {
            string folder = Path.Combine(Path.GetTempPath(), "107_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string fileName = Path.Combine(folder, "model.map");
                new SwmmNetworkMapReaderWriter().WriteMapFile(fileName,
                    new Hashtable { { 11, 0 }, { 12, 1 } }, new Hashtable { { 21, 0 } }, new Hashtable { { 31, 0 } }, new Hashtable { { 11, 5 } });

                IDictionary nodes, links, catchments, codes;
                SWMMLibrary.LoadMapFile(fileName, out nodes, out links, out catchments, out codes);
                Assert.Equal(2, nodes.Count);
                Assert.Equal(1, nodes[12]);
                Assert.Equal(0, links[21]);
                Assert.Equal(0, catchments[31]);
                Assert.Equal(5, codes[11]);

                SWMMLibrary.LoadMapFile(Path.Combine(folder, "missing.map"), out catchments);
                Assert.Equal(0, catchments.Count);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
