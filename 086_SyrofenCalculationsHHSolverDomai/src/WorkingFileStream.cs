/*
 * Working file stored on disk at the given path. It is opened for read-write with shared
 * read-write access and deleted on a best-effort basis.
 */
using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// A working file which uses the filesystem to store the data.
    /// </summary>
    public class WorkingFileStream : WorkingFileStreamBase
    {
        #region Construction

        public WorkingFileStream(string filename)
        {
            Filename = filename;
        }

        #endregion

        #region WorkingFileStreamBase implementation

        protected override Stream NewStream(WorkingFileMode mode)
        {
            // WorkingFileMode is cast straight to FileMode, so its values must line up with
            // FileMode's.
            return new FileStream(Filename, (FileMode)mode, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        protected override void DeleteImpl()
        {
            // Any failure to delete, such as a locked file or a bad path, is swallowed.
            try { File.Delete(Filename); }
            catch { }
        }

        #endregion
    }
}
