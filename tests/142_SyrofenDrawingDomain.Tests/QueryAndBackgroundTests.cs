/*
 * Holds two tests. The first runs the orphaned-nodes drawing query over three manholes, two of
 * them joined by a conduit, and expects only the unjoined one back. The second writes a one-record
 * polyline shapefile and adds it as a file background layer. It then writes the layer manager to a
 * memory stream, reads it into a fresh manager, and checks that the label, file name and layer
 * type came through unchanged.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Mapping;
using Syrofen.Shapefile;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    public class QueryAndBackgroundTests
    {
        [Fact]
        public void OrphanedNodesQueryFindsTheManholeThatNoConduitReaches()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                int up = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(0, 0), model.Project.Object);
                int down = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(100, 0), model.Project.Object);
                // The third manhole, at (50, 80), gets no conduit, so it is the only orphan.
                int lone = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(50, 80), model.Project.Object);
                model.Domain.CreateLink(StormSewerDrawing.Conduit, new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0) },
                    new ElementIdentifier(StormSewerDrawing.Manhole, up), new ElementIdentifier(StormSewerDrawing.Manhole, down), model.Project.Object);
                // The query runs through the feature manager, so the elements are drawn into it
                // after they exist and before the query.
                model.Draw();

                string message;
                // The query returns the matching element IDs, and the out parameter receives its
                // message text.
                HmIDCollection found = model.Features.ExecuteDrawingQuery(DrawingQueryType.OrphanedNodes, model.Project.Object, null, null, null, null, out message);

                Assert.Equal(new[] { lone }, found.ToArray());
            }
        }

        /// <summary>
        /// A shapefile made by the shapefile writer, added as a background layer and kept with the
        /// drawing file's other elements.
        /// </summary>
        [Fact]
        public void ShapefileBackgroundLayerKeepsItsFilesThroughStorage()
        {
            // The file name is fixed, so every run writes the same path in the temp folder.
            string shapefile = Path.Combine(Path.GetTempPath(), "roads142.shp");
            DBFFieldInfo name = new DBFFieldInfo("NAME", DBFFieldType.Text);
            // A text field needs a length, and 30 characters is enough for the single value
            // written below.
            name.FieldLength = 30;
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            Assert.True(writer.CreateDataFile(shapefile, new[] { name }, true, Syrofen.Shapefile.ShapeType.Polyline));
            // Each record goes between AddRecordBegin and AddRecordEnd, with its field data and
            // geometry written in between.
            writer.AddRecordBegin();
            writer.WriteFieldData("Main Street", "NAME");
            writer.WritePolylineGeometry(new[] { new GeometryPoint(0, 0), new GeometryPoint(250, 40) });
            writer.AddRecordEnd();
            // Close is called before the layer checks that its files exist on disk.
            writer.Close();

            BackgroundLayerDefinitionManager layers = new BackgroundLayerDefinitionManager();
            // Inserting at index 0 with the File data type creates a file-based definition, which
            // is why the cast is needed.
            BackgroundLayerFileDefinitionData roads = (BackgroundLayerFileDefinitionData)layers.Insert(0, new object[] { EnumBackgoundLayerDefinitionDataType.File });
            roads.Label = "Roads";
            roads.Filename = shapefile;
            roads.BackgroundLayerType = BackgroundLayerType.ShpLine;
            // Every file the layer reports as needed must exist.
            Assert.All(roads.GetAllFilenamesNeeded(), file => Assert.True(File.Exists(file)));

            MemoryStream memory = new MemoryStream();
            // The same header type is used for writing and reading, and the read is given the
            // writer's Version, so the stream is read in the format it was written in.
            layers.Write(new BinaryStorageWriteStream(new DrawingFileHeader(), new BinaryWriter(memory)));
            // The stream is rewound so that reading starts at the first byte written.
            memory.Position = 0;
            BackgroundLayerDefinitionManager read = new BackgroundLayerDefinitionManager();
            read.Read(new BinaryStorageReadStream(new DrawingFileHeader(), new BinaryReader(memory)), layers.Version);

            IBackgroundLayerFileDefinitionData kept = (IBackgroundLayerFileDefinitionData)read.ElementAt(0);
            Assert.Equal("Roads", kept.Label);
            Assert.Equal(shapefile, kept.Filename);
            Assert.Equal(BackgroundLayerType.ShpLine, kept.BackgroundLayerType);
        }

        /// <summary>
        /// A minimal header that reads and writes nothing of its own. It only supplies the header
        /// that the binary storage streams take.
        /// </summary>
        private sealed class DrawingFileHeader : StorageFileHeaderBase
        {
            public DrawingFileHeader() : base("Drawing") { }
            public override string Name { get { return "DrawingFileHeader"; } }
            public override void Read(IStorageReadStream astream, int aiVersion) { }
            public override void Write(IStorageWriteStream astream) { }
            protected override int CurrentFileVersion { get { return 40; } }
        }
    }
}
