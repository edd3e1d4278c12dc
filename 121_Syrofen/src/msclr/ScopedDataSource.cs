/*
 * Owns one DgnDbDataSource and disposes it when it is replaced, reset or disposed, with
 * pointer-style member access and an emptiness test.
 */
using Syrofen.DgnPlatform;

namespace msclr
{

    internal class ScopedDataSource : global::System.IDisposable
    {
        private Syrofen.DgnPlatform.DgnDbDataSource m_handle;

        public ScopedDataSource(Syrofen.DgnPlatform.DgnDbDataSource _ptr)
        {
            this.m_handle = _ptr;
        }

        /// <summary>
        /// Returns the held source without giving up ownership.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        public Syrofen.DgnPlatform.DgnDbDataSource op_MemberSelection()
        {
            return this.m_handle;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public bool op_LogicalNot()
        {
            return this.m_handle == null;
        }

        public void reset()
        {
            global::Syrofen.DgnPlatform.DgnDbDataSource handle = this.m_handle;
            if (handle != null)
            {
                ((global::System.IDisposable)handle).Dispose();
                this.m_handle = null;
            }
        }

        public void reset(global::Syrofen.DgnPlatform.DgnDbDataSource _new_ptr)
        {
            global::Syrofen.DgnPlatform.DgnDbDataSource handle = this.m_handle;
            // Passing the held source again changes nothing, so it is not disposed while still
            // held; any other value disposes the old source first, and null simply clears it.
            if (handle != _new_ptr)
            {
                if (handle != null)
                {
                    ((global::System.IDisposable)handle).Dispose();
                }
                this.m_handle = _new_ptr;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path touches the held source.
            if (disposing)
            {
                global::Syrofen.DgnPlatform.DgnDbDataSource handle = this.m_handle;
                if (handle != null)
                {
                    ((global::System.IDisposable)handle).Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
