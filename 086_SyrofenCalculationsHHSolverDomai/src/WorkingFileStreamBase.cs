/*
 * Base for working files: subclasses supply the stream through NewStream and the removal through
 * DeleteImpl. This class wraps the stream in a binary reader and writer using ASCII, and it counts
 * the file as open whenever the stream is not null. Close flushes the stream, closes it and nulls
 * the stream, reader and writer. Delete and Dispose both close first.
 */
using System;
using System.IO;
using System.Text;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public abstract class WorkingFileStreamBase : IWorkingFileStream
    {
        #region Construction

        public WorkingFileStreamBase() { Filename = null; }

        #endregion

        #region IWorkingFileStream implementation

        #region IWorkingFile Members

        public void Open(WorkingFileMode mode)
        {
            if (!IsOpen)
            {
                Stream = NewStream(mode);
                // Reader and writer share one stream and one position, so reading back what was
                // written needs a Seek first.
                Reader = new BinaryReader(Stream, Encoding.ASCII);
                Writer = new BinaryWriter(Stream, Encoding.ASCII);
            }
        }

        public virtual void Reopen()
        {
            if (IsOpen)
            {
                Close();
            }
            // Reopening always uses Create mode, whatever mode the file was first opened with.
            Open(WorkingFileMode.Create);
        }

        public void Seek(long offset, SeekOrigin origin)
        {
            // Seeking a closed file is silently ignored.
            if (IsOpen) { Stream.Seek(offset, origin); }
        }

        public string Filename { get; protected set; }
        public bool IsOpen { get { return Stream != null; } }
        public BinaryReader Reader { get; protected set; }
        public BinaryWriter Writer { get; protected set; }

        #endregion

        #region IReadableWorkingFile Members

        public double ReadDouble()
        {
            // While the file is closed Reader is null, so this throws NullReferenceException.
            return Reader.ReadDouble();
        }

        public double ReadDouble(long offset, SeekOrigin origin)
        {
            Seek(offset, origin);
            return ReadDouble();
        }

        #endregion

        public void Close()
        {
            // Flushing and closing are skipped when the file is not open, so closing twice has no
            // further effect.
            Flush();

            if (IsOpen) { Stream.Close(); }
            Stream = null;
            Reader = null;
            Writer = null;
        }

        public void Flush()
        {
            if (IsOpen) { Stream.Flush(); }
        }

        public void Delete()
        {
            Close();
            // Closing first releases the stream before the subclass removes the file.
            DeleteImpl();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Close();
        }

        #endregion
        #endregion

        #region Implementation

        protected abstract Stream NewStream(WorkingFileMode mode);

        protected Stream Stream { get; private set; }

        protected abstract void DeleteImpl();

        #endregion
    }
}
