using System;
using System.IO;
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    /// <summary>
    /// The file mover's save of a project file: the file at the destination is backed up before the store's file is
    /// copied over it; a file saved onto itself (as 115's profile store saves its file in the temporary folder) stays.
    /// </summary>
    public class TempFileMoverTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "146-mover-" + Guid.NewGuid().ToString("N"));

        public TempFileMoverTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void AFileSavedOntoItselfIsKept()
        {
            string path = Path.Combine(m_folder, "storm.stsw.profiles.dwh");
            File.WriteAllText(path, "profiles");
            TempFileMover mover = new TempFileMover { BackupLevels = 1 };

            mover.SaveAs(path, path, path);

            Assert.Equal("profiles", File.ReadAllText(path));
        }

        [Fact]
        public void ASaveWithoutAnActualPathCopiesTheOpenedTemporaryCopy()
        {
            string path = Path.Combine(m_folder, "storm.stsw");
            File.WriteAllText(path, "model");
            TempFileMover mover = new TempFileMover { BackupLevels = 0, GuaranteeUniqueTemporaryPath = true, TemporaryDirectory = m_folder };
            File.WriteAllText(mover.Open(path), "edited");

            mover.Save(path, null);

            Assert.Equal("edited", File.ReadAllText(path));
        }
    }
}
