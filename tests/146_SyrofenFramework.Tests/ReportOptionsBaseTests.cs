/*
 * Writes report options through an XML storage manager to a file in a temporary folder, then reads
 * them back into a second instance. Both instances are built on plain global user options. Each
 * storage manager registers its options object, then writes or reads, then closes, in that order.
 * The header font size set to 12 must come back as 12.
 */
using System;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ReportOptionsBaseTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-report-" + Guid.NewGuid().ToString("N"));

        public ReportOptionsBaseTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Report options made with global options that keep no report settings read a stored
        /// file back with its header font size.
        /// </summary>
        [Fact]
        public void StoredOptionsAreReadWithPlainGlobalOptions()
        {
            string path = Path.Combine(m_directory, "report.xml");
            // Writer and reader use the same "Report" name and the same path, so the reader reads
            // the file the writer produced.
            ReportOptions saved = new ReportOptions(new GlobalUserOptionsBase());
            saved.HeaderFontSize = 12;
            IStorageManager writer = new StorageManagerBase(new XmlStorageFileBase("Report", path));
            writer.Register(saved);
            writer.Write(new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
            // The writer is closed before a second storage manager opens the same path.
            writer.Close();

            ReportOptions loaded = new ReportOptions(new GlobalUserOptionsBase());
            IStorageManager reader = new StorageManagerBase(new XmlStorageFileBase("Report", path));
            reader.Register(loaded);
            reader.Read();
            reader.Close();

            Assert.Equal(12f, loaded.HeaderFontSize);
        }
    }
}
