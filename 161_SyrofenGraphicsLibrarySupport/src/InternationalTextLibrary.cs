namespace Syrofen.GraphicsLibrary.Support
{
    using System;

    /// <summary>
    /// Only static members; the private constructor prevents instances.
    /// </summary>
    public class InternationalTextLibrary
    {
        private InternationalTextLibrary()
        {
        }

        /// <summary>
        /// A zero pointer is skipped, so callers may pass an empty result unchecked.
        /// </summary>
        public static unsafe void FreeReorderedCharacters(IntPtr ptr)
        {   
            if (ptr != IntPtr.Zero) 
            {
                NativeMethods.free(ptr.ToPointer());
            }
        }
    }
}
