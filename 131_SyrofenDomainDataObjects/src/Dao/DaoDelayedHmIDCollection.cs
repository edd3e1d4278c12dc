/*
 * An int list whose items are read on demand from one field of a DAO recordset. The constructor
 * fills count zero placeholders. The indexer, CopyTo and InternalArray read forward through the
 * recordset up to the needed row before handing off to the base list, and rowToLoadPointer records
 * how far reading has gone. The recordset is released once it reaches EOF, on Dispose, or from the
 * finalizer, which also traces the stack where the undisposed instance was created.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoDelayedHmIDCollection : HmIDCollection, IHmIDDelayedCollection, IDisposable
	{
		#region Fields
		private DaoRecordset recordset;
        /// <summary>
        /// Index of the first row not yet read; slots below it hold recordset values, and slots at
        /// or above it still hold zeros.
        /// </summary>
        private int rowToLoadPointer;
        private short fieldIndex;
		#endregion

        #region Indexer
        /// <summary>
        /// Reading or writing past the loaded rows first pulls every row up to the index, because
        /// the recordset only moves forward. With the pointer at 0, reading [2] reads rows 0, 1 and
        /// 2 and sets the pointer to 3. A value written to such a slot is not overwritten later by
        /// loading.
        /// </summary>
        public override int this[int index]
        {
            get
            {
                if (index >= rowToLoadPointer)
                {
                    LoadRow(index);
                }
                return base[index];
            }
            set
            {
                if (index >= rowToLoadPointer)
                {
                    LoadRow(index);
                }
                base[index] = value;
            }
        }
        #endregion

        /// <summary>
        /// Copying needs every slot, so all remaining rows are read first.
        /// </summary>
        public override void CopyTo(int[] array, int start)
        {
            if (Count - 1 >= rowToLoadPointer)
            {
                LoadRow(Count - 1);
            }
            base.CopyTo(array, start);
        }

        #region Public Destructor-Equivalent
        /// <summary>
        /// A substitute for destructors, but calling it guarantees the collection is disposed.
        /// </summary>
        public void Dispose()
        {
            // Clearing the creation trace and suppressing finalization keep the finalizer's
            // warning from appearing for a disposed collection.
            m_stringSource = string.Empty;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Constructors (2)
        public DaoDelayedHmIDCollection(DaoRecordset recordset, int count)
			: this(recordset, count, 0)
		{
		}
        #endregion

        /// <summary>
        /// Shared counter that numbers instances, used only in the trace message.
        /// </summary>
        private static int s_objectID = 0;
        private int m_objectID;
        private string m_stringSource = string.Empty;

        #region Public Constructor
		public DaoDelayedHmIDCollection(DaoRecordset recordset, int count, short fieldIndex) 
			: base(count)
		{
            m_objectID = s_objectID++;
            // The stack trace with file information is kept so the finalizer can report where an
            // undisposed collection was made.
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true);
            m_stringSource = "DelayedCollection " + m_objectID + " created at: \n" + trace.ToString();
			this.recordset = recordset;
            this.fieldIndex = fieldIndex;
			// Zero placeholders make Count equal count before any row is read.
			AddRange(new int[count]);
            // With nothing to load, the recordset is released at once.
            if (count == 0)
            {
                Dispose();
            }
		}
        #endregion

        #region Finalizer
        /// <summary>
        /// Reaching the finalizer means Dispose was never called; Dispose suppresses finalization,
        /// so this error is reported only for collections that were not disposed.
        /// </summary>
        ~DaoDelayedHmIDCollection()
        {
            string msg = "This instance of a delayed collection must be explicitly disposed. Please call 'Dispose' on it right after you're done with it.";
            if (!string.IsNullOrEmpty(m_stringSource))
            {
                msg += "\n" + m_stringSource;
            }
            System.Diagnostics.Trace.WriteLine(msg);
            Dispose(false);
        }
        #endregion

        #region Protected Override Methods (4)
		/// <summary>
		/// Allow an object to free resources before the object is reclaimed by garbage collection.
		/// </summary>
		/// <param name="disposing">Indicates whether to free managed resources as well as unmanaged resources.</param>
        protected void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; both paths release the recordset the same way.
            DisposeRecordset();
        }

        #region InternalArray Getter
        /// <summary>
        /// Access to the backing array also forces all rows to load, so base members see real
        /// values.
        /// </summary>
        protected override int[] InternalArray
        {
            get
            {
                if (Count - 1 >= rowToLoadPointer)
                {
                    LoadRow(Count - 1);
                }
                return base.InternalArray;
            }
        }
        #endregion
        #endregion

        #region Private Functions For Filling Collection As It's Enumerated (2)

        private void LoadRow(int index)
        {
            if (recordset != null)
            {
                // Reads from the current recordset position, which stays in step with
                // rowToLoadPointer because each read is followed by MoveNext.
                for (int rowIndex = rowToLoadPointer; rowIndex < index + 1; rowIndex++)
                {
                    base[rowIndex] = recordset.GetInt32FieldValue(fieldIndex);
                    recordset.MoveNext();
                }
                // Reaching EOF after the last needed row releases the recordset. Later loads then
                // skip reading, but the pointer still advances and those slots keep their zeros.
                if (recordset.EOF)
                {
                    Dispose();
                }
            }
            this.rowToLoadPointer = index + 1;
        }

        private void DisposeRecordset()
        {
            // Setting the field to null makes repeated calls do nothing.
            if (recordset != null)
            {
                recordset.Dispose();
                recordset = null;
            }
        }
		#endregion
	}
}
