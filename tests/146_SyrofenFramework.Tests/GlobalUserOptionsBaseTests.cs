using System;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class GlobalUserOptionsBaseTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-options-" + Guid.NewGuid().ToString("N"));

        public GlobalUserOptionsBaseTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// The flushing symbol size and line width multipliers the user set are there again after
        /// the options file is saved and read back, as on a restart.
        /// </summary>
        [Fact]
        public void FlushingMultipliersAreKeptInTheOptionsFile()
        {
            GlobalUserOptionsBase options = new GlobalUserOptionsBase();
            options.FlushingSymbolSizeMultiplier = 2.5;
            options.FlushingLineWidthMultiplier = 3;
            new GlobalUserOptionsSettingsFile(m_directory).Save(options, new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));

            GlobalUserOptionsBase loaded = (GlobalUserOptionsBase)new GlobalUserOptionsSettingsFile(m_directory).Instantiate();

            Assert.Equal(2.5, loaded.FlushingSymbolSizeMultiplier);
            Assert.Equal(3, loaded.FlushingLineWidthMultiplier);
        }
    }
}
