/*
 * Writes a layer table to memory and reads back its entry count, to show that a long layer name
 * added twice counts as one entry.
 */
using System.IO;
using Syrofen.Framework.Support.Export.DXFWriter.Tables;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class DXFTableBaseTests
    {
        [Fact]
        public void ALayerNameLongerThan31CharactersAddedTwiceIsWrittenOnce()
        {
            DXFLayerTable table = new DXFLayerTable();
            // The name has 42 characters, past 31, and both calls give the same name and colour.
            table.AddType("Sanitary sewer trunk mains north catchment", 5);
            table.AddType("Sanitary sewer trunk mains north catchment", 5);

            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            table.Write(writer);
            writer.Flush();
            // Carriage returns are removed so that each array element is one DXF line.
            string[] lines = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Replace("\r", "").Split('\n');

            // The entry count follows group code 70.
            Assert.Equal("1", lines[System.Array.IndexOf(lines, "  70") + 1]);
        }
    }
}
