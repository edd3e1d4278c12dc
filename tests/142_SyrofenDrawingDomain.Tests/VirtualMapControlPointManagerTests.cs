/*
 * Round-trips a control point manager through the binary storage streams. Four stored points are
 * read at file version 40, written again and read back, and the test expects three points with
 * their stored latitudes kept.
 */
using System.IO;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    public class VirtualMapControlPointManagerTests
    {
        /// <summary>
        /// Header with empty Read and Write, so the streams carry only the values the test and the
        /// manager put in. It reports version 40, the version given to Read below.
        /// </summary>
        private sealed class DrawingFileHeader : StorageFileHeaderBase
        {
            public DrawingFileHeader() : base("Drawing") { }
            public override string Name { get { return "DrawingFileHeader"; } }
            public override void Read(IStorageReadStream astream, int aiVersion) { }
            public override void Write(IStorageWriteStream astream) { }
            protected override int CurrentFileVersion { get { return 40; } }
        }

        [Fact]
        public void StoredPointsWithTheOldFourthPointLoadAndSaveAsThreePoints()
        {
            MemoryStream stored = new MemoryStream();
            BinaryStorageWriteStream writer = new BinaryStorageWriteStream(new DrawingFileHeader(), new BinaryWriter(stored));
            // The point count comes first, ahead of the four elements, in the order the manager
            // reads them.
            writer.Write(4);
            for (int i = 1; i <= 4; i++)
                new VirtualMapControlPointElement(i * 100, i * 200, 40 + i, -75 - i).Write(writer);
            // Rewound so the manager reads from the first byte.
            stored.Position = 0;

            VirtualMapControlPointManager manager = new VirtualMapControlPointManager();
            manager.Read(new BinaryStorageReadStream(new DrawingFileHeader(), new BinaryReader(stored)), 40);

            MemoryStream saved = new MemoryStream();
            manager.Write(new BinaryStorageWriteStream(new DrawingFileHeader(), new BinaryWriter(saved)));
            saved.Position = 0;
            VirtualMapControlPointManager reloaded = new VirtualMapControlPointManager();
            reloaded.Read(new BinaryStorageReadStream(new DrawingFileHeader(), new BinaryReader(saved)), 40);

            Assert.Equal(3, reloaded.NumberOfControlPoints);
            // Index 2 holds the point made with i = 3, whose latitude argument is 40 + 3 = 43.
            Assert.Equal(43.0, ((VirtualMapControlPointElement)reloaded.Elements()[2]).Latitude);
        }
    }
}
