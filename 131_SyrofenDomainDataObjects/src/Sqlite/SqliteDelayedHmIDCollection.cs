/*
 * Wraps a data reader as an integer ID collection that reads lazily: the constructor reads only
 * the first row, and every overridden query or mutation first drains the remaining rows through
 * LoadAllRows. Once the reader is exhausted, the count is fixed and the reader is disposed, so
 * later calls work on the fully loaded base list. The shared state is the reader, the number of
 * rows read and the nullable count that marks completion. Callers are expected to call Dispose
 * when finished, and the finalizer writes a trace message as a reminder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
namespace Syrofen.Domain.DataObjects.Sqlite
{
    using Support = Syrofen.Support.Support;
    using Library = Syrofen.Support.Library;

    public class SqliteDelayedHmIDCollection : Support.HmIDCollection,
        IHmIDDelayedCollection, IDisposable
    {
        DbDataReader reader;
        int rowsLoaded;
        short fieldIndex;

        /// <summary>
        /// Stays null while unread rows may remain; it is set to 0 for an empty reader, or to
        /// rowsLoaded after a full drain.
        /// </summary>
        int? count = null;

        #region overridden methods

        /// <summary>
        /// Each override loads the whole result set first, so the base list sees every row before
        /// it adds, searches, sorts or copies.
        /// </summary>
        public override int Add(int item)
        {
            LoadAllRows();
            return base.Add(item);
        }

        public override int AddRange(Support.HmIDCollection x)
        {
            LoadAllRows();
            return base.AddRange(x);
        }

        public override object Clone()
        {
            LoadAllRows();
            return base.Clone();
        }

        public override bool Contains(int item)
        {
            LoadAllRows();
            return base.Contains(item);
        }

        public override int IndexOf(int item)
        {
            LoadAllRows();
            return base.IndexOf(item);
        }

        public override void Sort()
        {
            LoadAllRows();
            base.Sort();
        }

        public override void ReverseInPlace()
        {
            LoadAllRows();
            base.ReverseInPlace();
        }

        public override int[] ToArray()
        {
            LoadAllRows();
            return base.ToArray();
        }

        public override int Count
        {
            get
            {
                LoadAllRows();
                return base.Count;
            }
        }

        public override void CopyTo(int[] array, int start)
        {
            LoadAllRows();
            base.CopyTo(array, start);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public SqliteDelayedHmIDCollection(DbDataReader reader)
            : this(reader, 0)
        {
        }

        int isConstructed = 1;
        //call this instead of the base constructor
        //to verify some usage problems.
        public SqliteDelayedHmIDCollection(DbDataReader reader, short fieldIndex)
        {
            isConstructed = 2;

            this.reader = reader;
            this.fieldIndex = fieldIndex;

            // An empty reader is settled at once: count becomes 0 and the reader is released.
            if (!reader.Read())
            {
                count = 0;
                Dispose();
                return;
            }

            rowsLoaded = 1;
            // Calls base.Add directly, because this.Add would trigger LoadAllRows before the first
            // row is stored.
            base.Add(reader.GetInt32(fieldIndex));
        }

        ~SqliteDelayedHmIDCollection()
        {
            // Tracing is skipped when the lowercased machine name matches either literal.
            if (!(System.Environment.MachineName.ToLower().Contains("ccnet") || System.Environment.MachineName.ToLower().StartsWith("wt-build")))
            {
                if (isConstructed != 0)
                {
                    Library.TraceLibrary.WriteLine(Library.HmTraceLevel.Debug1,
                        "This instance of a delayed collection must be explicitly disposed. Please call 'Dispose' on it right after you're done with it.");
                }
                else
                {
                    Library.TraceLibrary.WriteLine(Library.HmTraceLevel.Debug1,
                        "SqliteDelayedHmIDCollection instance finalized without having been constructed first!");
                }
            }
        }

        protected void Dispose(bool disposing)
        {
            DisposeReader();
        }

        bool m_loading;
        /// <summary>
        /// For example, with three rows the constructor loads one and this loop adds two more, so
        /// rowsLoaded and count both become 3 and the reader is then disposed.
        /// </summary>
        void LoadAllRows()
        {
            if (reader == null || count.HasValue)
                return;

            // Calls that re-enter while the loop is running return at once instead of reading from
            // the same reader again.
            if (m_loading)
                return;

            m_loading = true;
            try
            {
                while (reader.Read())
                {
                    base.Add(reader.GetInt32(fieldIndex));
                    ++rowsLoaded;
                }
            }
            finally
            {
                m_loading = false;
            }

            count = rowsLoaded;

            Dispose();
        }

        void DisposeReader()
        {
            if (reader != null)
            {
                reader.Dispose();
                // Clearing the field makes repeated Dispose calls harmless and makes LoadAllRows
                // return early afterwards.
                reader = null;
            }
        }
    }
}
