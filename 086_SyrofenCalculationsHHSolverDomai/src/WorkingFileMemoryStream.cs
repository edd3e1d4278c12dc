/*
 * Working file backed by a memory stream. Every stream starts empty and deleting does nothing.
 * Reopen keeps the current stream and its data and only builds a new reader and writer over it.
 */
using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// A working file which uses memory to store data.
    /// </summary>
    public class WorkingFileMemoryStream : WorkingFileStreamBase
    {
        public WorkingFileMemoryStream()
        {
            //No-op.
        }

        public override void Reopen()
        {
            // When the file is closed this does nothing, unlike the base Reopen, which opens a new
            // stream.
            if (IsOpen)
            {
                // These use the default UTF-8 encoding rather than the ASCII that Open uses.
                Reader = new BinaryReader(Stream);
                Writer = new BinaryWriter(Stream);
            }
        }

        protected override Stream NewStream(WorkingFileMode mode)
        {
            // The mode is ignored.
            return new MemoryStream();
        }

        protected override void DeleteImpl()
        {
            //No-op.
        }
    }
}
