/*
 * Writes a small drawing to a temporary file and checks the text DXF it produces. The sections
 * come in HEADER, TABLES, BLOCKS, ENTITIES order and the file ends with the 0/EOF pair. Each line
 * is written as a POLYLINE with VERTEX records and a SEQEND, and the layer appears in the tables.
 * A second test gives a path under a missing folder and expects Write to return false instead of
 * throwing. Each test instance gets its own file name, which Dispose deletes.
 */
using System;
using System.IO;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class DXFWriterTests : IDisposable
    {
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "dxf-" + Guid.NewGuid().ToString("N") + ".dxf");

        public void Dispose()
        {
            File.Delete(m_path);
        }

        /// <summary>
        /// Builds a polyline on layer Pipes with colour 5 and adds both ends as vertices, which
        /// gives the two VERTEX records per line counted below.
        /// </summary>
        private static DXFPolyLine Line(double x1, double y1, double x2, double y2)
        {
            DXFPolyLine line = new DXFPolyLine(x1, y1, "Pipes", 5);
            line.AddVertex(x1, y1);
            line.AddVertex(x2, y2);
            return line;
        }

        [Fact]
        public void TwoLinesAndATextAreWrittenAsEntities()
        {
            DXFWriter writer = new DXFWriter(m_path);
            writer.AddLayer("Pipes", 5);
            writer.AddEntity(Line(0, 0, 10.5, 0));
            writer.AddEntity(Line(10.5, 0, 10.5, 20));
            writer.AddEntity(new DXFText("P-1 Ø300", 5, 1, 0));

            Assert.True(writer.Write());

            string[] lines = File.ReadAllLines(m_path);
            string text = string.Join("\n", lines);
            Assert.True(text.IndexOf("HEADER") < text.IndexOf("TABLES"));
            Assert.True(text.IndexOf("TABLES") < text.IndexOf("BLOCKS"));
            Assert.True(text.IndexOf("BLOCKS") < text.IndexOf("ENTITIES"));
            Assert.Equal(new[] { "  0", "EOF" }, new[] { lines[lines.Length - 2], lines[lines.Length - 1] });

            string entities = text.Substring(text.IndexOf("ENTITIES"));
            // Two lines give two POLYLINE and two SEQEND records and 2 × 2 = 4 VERTEX records.
            // Newlines around each marker keep a word that only contains it from being counted.
            Assert.Equal(2, Count(entities, "\nPOLYLINE\n"));
            Assert.Equal(4, Count(entities, "\nVERTEX\n"));
            Assert.Equal(2, Count(entities, "\nSEQEND\n"));
            Assert.Contains("\nTEXT\n", entities);
            Assert.Contains("\n10.5\n", entities);
            // Characters past ASCII are written as \U+ codes.
            Assert.Contains("\n  1\nP-1 \\U+00D8300\n", entities);
            Assert.Contains("\nLAYER\n", text);
            Assert.Contains("\nPipes\n", text);
        }

        [Fact]
        public void AFileThatCannotBeOpenedIsReportedAsNotWritten()
        {
            // m_path names a file that was never created, so treating it as a folder gives a path
            // that Write cannot open.
            DXFWriter writer = new DXFWriter(Path.Combine(m_path, "missing", "out.dxf"));

            Assert.False(writer.Write());
        }

        /// <summary>
        /// Each search resumes one character past the last hit, so overlapping hits count: "aa" in
        /// "aaa" counts 2.
        /// </summary>
        private static int Count(string text, string part)
        {
            int count = 0;
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
            {
                count++;
            }
            return count;
        }
    }
}
