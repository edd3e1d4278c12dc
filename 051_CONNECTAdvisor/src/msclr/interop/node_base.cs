using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Automatically clean up objects allocated within this context.
    /// </summary>
    /// <remarks>
    /// This element is not thread-safe and it is the user's responsibility to ensure calls happen on
    /// the correct thread-context.
    /// </remarks>
    internal partial class marshal_context : IDisposable
    {
        /// <summary>
        /// Holds every helper allocated by this context; each one that is IDisposable is disposed
        /// together in CleanUp.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        /// <summary>
        /// Marshal a CLR string to an unmanaged wide character string.
        /// </summary>
        /// <param name="_from">The CLR string to be marshalled.</param>
        /// <returns>An unmanaged wide character string.</returns>
        /// <remarks>
        /// The returned value will be automatically freed once the marshal_context is disposed.
        /// </remarks>
        public unsafe char* MarshalString(string _from)
        {
            char* result = StringMarshaler.marshal_as(_from, _clean_up_list);
            return result;
        }

        public marshal_context()
        {
        }

        /// <summary>
        /// Entries are disposed in insertion order, and the list is not emptied afterwards, so
        /// calling Dispose twice disposes each entry again.
        /// </summary>
        private void CleanUp()
        {
            foreach (object o in _clean_up_list)
            {
                IDisposable disp = o as IDisposable;
                if (disp != null)
                    disp.Dispose();
            }
        }

        /// <summary>
        /// Cleanup runs only on an explicit Dispose; there is no finalizer, so a context that is
        /// never disposed never frees its strings.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public partial class StringMarshaler
        {
            public StringMarshaler()
            {
            }
        }
    }

    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private void DisposeManaged()
        {
            FreeNative();
        }

        private unsafe void FreeNative()
        {
            // Null check means a buffer that was never allocated is skipped.
            if (_ptr != null)
                Module1.bmr((void*)_ptr);
        }

        /// <summary>
        /// Both paths free the native buffer, since unmanaged memory has to be released whether or
        /// not managed objects can still be touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeManaged();
            else
                FreeNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class StringHandle : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// Copies the string into unmanaged memory as UTF-16 and writes its address through
        /// _to_object. The caller gets a raw pointer whose lifetime is tied to this handle.
        /// </summary>
        public unsafe StringHandle(char** _to_object, string _from_object)
        {
            // StringToHGlobalUni returns IntPtr.Zero for a null string, and FreeNative then skips
            // the free.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void DisposeManaged()
        {
            FreeNative();
        }

        private void FreeNative()
        {
            // The pointer is reset after FreeHGlobal, so running this again on the same handle
            // frees nothing.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DisposeManaged();
            else
                FreeNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
