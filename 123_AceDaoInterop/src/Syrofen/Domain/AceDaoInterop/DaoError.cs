/*
 * Wraps a native CDaoError pointer, reading its number, description and source through Module1
 * helpers, and passes the pointer to Module1.DeleteDaoError once, from whichever of Dispose,
 * Finalizer or the finalizer runs first.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
    public class DaoError : IDisposable
    {
        private unsafe CDaoError* pError;

        public unsafe DaoError(CDaoError* error)
        {
            this.pError = error;
        }

        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.pError != null)
            {
                Module1.DeleteDaoError(this.pError, 1U);
                // Nulling the pointer makes later Dispose calls skip the delete.
                this.pError = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe int Number
        {
            get { return Module1.GetDaoErrorNumber(pError); }
        }

        public unsafe string Description
        {
            // After Dispose, pError is null and is passed to Module1.Error as is.
            get { return Module1.Error(pError)->Description; }
        }

        public unsafe string Source
        {
            get { return Module1.Error(pError)->Source; }
        }

        ~DaoError()
        {
            Dispose(false);
        }

        public void Finalizer()
        {
            // Suppressing first keeps the runtime finalizer from calling Dispose again.
            GC.SuppressFinalize(this);
            Dispose(false);
        }
    }
}
