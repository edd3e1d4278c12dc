/*
 * Round-trips sample elements through the binary and XML storage files, reading them back either
 * all at once or one element at a time. Each element is registered with a storage manager, which
 * writes or reads every registered element through its attribute-based Read and Write overrides.
 * The other tests check that DGN packages are packed and expanded, that backup files are copied or
 * moved, that bulk data rows are laid out as expected, and that nested edits of XML settings do
 * not block. Every test works inside its own temporary directory, which is created in the
 * constructor and deleted in Dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Support.Tests
{
    public class StorageAndFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own empty
        /// directory.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "SyrofenSupportTests_" + Guid.NewGuid().ToString("N"));

        public StorageAndFileTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // The delete is recursive, so files left behind by any test are removed as well.
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// A stored element as the program's own elements are written: attributes by name.
        /// </summary>
        private class SampleElement : InstanceStorageElementBase
        {
            /// <summary>
            /// Public fields let AssertSame compare the values read back with the values that were
            /// written.
            /// </summary>
            public double Length;
            public string Label;
            public DrawingColor Color;
            public GeometryPoint Point;

            public SampleElement(int id) : base(id, "Sample" + id) { }

            /// <summary>
            /// The version is 1; Read receives the stored version in aiVersion but reads the same
            /// attributes whatever its value.
            /// </summary>
            public override int Version { get { return 1; } }

            /// <summary>
            /// Attributes are read by name, so their order here does not have to match the order in
            /// Write.
            /// </summary>
            public override void Read(IStorageReadStream astream, int aiVersion)
            {
                Length = astream.ReadDoubleAttribute("Length");
                Label = astream.ReadStringAttribute("Label");
                Color = astream.ReadDrawingColorAttribute("Color");
                Point = astream.ReadGeometryPointAttribute("Point");
            }

            public override void Write(IStorageWriteStream astream)
            {
                astream.WriteAttribute("Length", Length);
                astream.WriteAttribute("Label", Label);
                astream.WriteAttribute("Color", Color);
                astream.WriteAttribute("Point", Point);
            }
        }

        /// <summary>
        /// Each value depends on id, so elements 1 and 2 hold different data; for example, element
        /// 2 has Length 25.0, colour blue byte 32 and point (2.5, -2.5).
        /// </summary>
        private static SampleElement Filled(int id)
        {
            SampleElement element = new SampleElement(id);
            element.Length = 12.5 * id;
            element.Label = "pipe " + id;
            element.Color = new DrawingColor(10, 20, (byte)(30 + id), 255);
            element.Point = new GeometryPoint(1.25 * id, -2.5);
            return element;
        }

        private static void Write(IStorageFile file, params SampleElement[] elements)
        {
            // Most tests write with a four-part product version; the two-part case calls the
            // overload below directly.
            Write(file, new Version(10, 2, 3, 3), elements);
        }

        private static void Write(IStorageFile file, Version productVersion, params SampleElement[] elements)
        {
            // The manager writes only the elements registered with it, and the write context
            // carries the product version into the file.
            StorageManagerBase manager = new StorageManagerBase(file);
            foreach (SampleElement element in elements)
                manager.Register(element);
            manager.Write(new StorageWriteContext(1, productVersion, "REG"));
        }

        private static void AssertSame(SampleElement expected, SampleElement actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            Assert.Equal(expected.Label, actual.Label);
            Assert.Equal(expected.Color, actual.Color);
            Assert.Equal(expected.Point, actual.Point);
        }

        [Fact]
        public void BinaryStorageFileIsReadBackWholeAndByElement()
        {
            string path = Path.Combine(m_directory, "results.bin");
            Write(new BinaryStorageFileBase("Results", path), Filled(1), Filled(2));

            // The readers get new, empty elements with the same ids, so matching values can only
            // come from the file.
            SampleElement first = new SampleElement(1);
            SampleElement second = new SampleElement(2);
            StorageManagerBase reader = new StorageManagerBase(new BinaryStorageFileBase("Results", path));
            reader.Register(first);
            reader.Register(second);
            reader.Read();
            AssertSame(Filled(1), first);
            AssertSame(Filled(2), second);

            // Random access: one element straight from the element map.
            SampleElement single = new SampleElement(2);
            // Read(single) on an unregistered element fetches that one element through the file's
            // element map, without reading the whole file.
            StorageManagerBase randomReader = new StorageManagerBase(new BinaryStorageFileBase("Results", path));
            randomReader.Read(single);
            // Close is called after a random-access read; the whole-file Read above is not
            // followed by one.
            randomReader.Close();
            AssertSame(Filled(2), single);
        }

        [Fact]
        public void BinaryStorageFileWrittenByATwoPartVersionIsReadBack()
        {
            string path = Path.Combine(m_directory, "twopart.bin");
            // new Version(10, 2) leaves Build and Revision at -1, so the header is written from a
            // version with undefined parts.
            Write(new BinaryStorageFileBase("Results", path), new Version(10, 2), Filled(1));

            SampleElement first = new SampleElement(1);
            StorageManagerBase reader = new StorageManagerBase(new BinaryStorageFileBase("Results", path));
            reader.Register(first);
            reader.Read();

            AssertSame(Filled(1), first);
        }

        [Fact]
        public void DgnModelNamesLeaveExistingFilesAndExpandingCreatesTheFolder()
        {
            string model = Path.Combine(m_directory, "Plan.dgn");
            File.WriteAllBytes(model, new byte[] { 1, 2, 3 });
            DGNGZipStream package = new DGNGZipStream();
            // The model file is packed into an in-memory byte array; the original file stays in
            // the directory.
            byte[] packed = package.CompressFiles(new[] { model });

            // GetModelNames returns names without the .dgn extension, and the asserts that follow
            // check that the model file already in the folder keeps its bytes.
            Assert.Equal(new[] { "Plan" }, package.GetModelNames(packed, m_directory));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(model));

            string target = Path.Combine(m_directory, "expanded");
            // The "expanded" folder does not exist beforehand; ExpandData creates it and returns
            // the full paths of the files it wrote.
            Assert.Equal(new[] { Path.Combine(target, "Plan.dgn") }, package.ExpandData(packed, target));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(target, "Plan.dgn")));
        }

        [Fact]
        public void XmlStorageFileIsReadBackSkippingUnregisteredElements()
        {
            string path = Path.Combine(m_directory, "settings.xml");
            Write(new XmlStorageFileBase("Settings", path), Filled(1), Filled(2));

            SampleElement second = new SampleElement(2);
            StorageManagerBase reader = new StorageManagerBase(new XmlStorageFileBase("Settings", path));
            // Only element 2 is registered, so the reader must pass over element 1's data in the
            // XML and still read element 2 correctly.
            reader.Register(second);
            reader.Read();

            AssertSame(Filled(2), second);
        }

        [Fact]
        public void BackupFileIsNamedFromTheTextTableAndCopiedOrMoved()
        {
            string path = Path.Combine(m_directory, "project.stsw");
            File.WriteAllText(path, "content");

            // With true, the file is copied: the backup holds the content and the original stays
            // in place.
            FileLibrary.CreateBackupFile(path, true);
            Assert.Equal("content", File.ReadAllText(path + ".bak"));
            Assert.True(File.Exists(path));

            File.WriteAllText(path, "newer");
            // With false, the file is moved: the backup, already present from the first call, is
            // replaced with "newer" and the original is gone.
            FileLibrary.CreateBackupFile(path, false);
            Assert.Equal("newer", File.ReadAllText(path + ".bak"));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void BulkDataFileEndsEachRowWithItsLastValue()
        {
            DataTable table = new DataTable("Pipe");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Label", typeof(string));
            table.Columns.Add("Diameter", typeof(int));
            table.Rows.Add(7, "P-1", 300);

            // WriteBulkDataFile is non-public and static, so it is reached through reflection; it
            // returns the path of the file it wrote, which the test deletes.
            MethodInfo write = typeof(SqlClientLibrary).GetMethod("WriteBulkDataFile", BindingFlags.NonPublic | BindingFlags.Static);
            string path = (string)write.Invoke(null, new object[] { table });
            string text = File.ReadAllText(path);
            File.Delete(path);

            // The row holds 7 in ID, but the expected line starts with 0. Values are separated by
            // tabs, and the line ends with a newline straight after 300, without a trailing tab.
            Assert.Equal("0\tP-1\t300" + Environment.NewLine, text);
        }

        [Fact]
        public void XmlSettingsSecondBeginEditKeepsTheOpenEdit()
        {
            string xsd = "<xs:schema id='Settings' xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Settings'><xs:complexType>"
                + "<xs:sequence><xs:element name='Option' minOccurs='0' maxOccurs='unbounded'><xs:complexType><xs:attribute name='Name' type='xs:string'/>"
                + "</xs:complexType></xs:element></xs:sequence></xs:complexType></xs:element></xs:schema>";
            string path = Path.Combine(m_directory, "options.xml");
            // The settings are built from an inline XSD that defines Option rows with a Name
            // attribute; path is where EndEdit writes the data.
            XmlApplicationSettings settings = new XmlApplicationSettings(new MemoryStream(Encoding.UTF8.GetBytes(xsd)), path);

            settings.BeginEdit();
            settings.DataSet.Tables["Option"].Rows.Add("first");
            // The second BeginEdit runs on another thread and must return within 10 seconds
            // instead of waiting for the first edit to end.
            Assert.True(Task.Run(() => settings.BeginEdit()).Wait(10000));
            settings.EndEdit();

            // The row added during the first edit survives the second BeginEdit and is saved by
            // EndEdit.
            Assert.Contains("first", File.ReadAllText(path));
        }
    }
}
