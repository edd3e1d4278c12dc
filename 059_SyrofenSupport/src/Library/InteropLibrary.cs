using System;
using System.Runtime.InteropServices;


namespace Syrofen.Support.Library
{
    //**************************************************************************
    // Public Class InteropLibrary
    //**************************************************************************
    /// <summary>Provides services for common interoperation activities.</summary>
    /// <remarks>
    ///     <para>
    ///       <b>InteropLibrary</b> contains methods that are specific to managed 
    ///       / COM interolop
    ///     </para>
    ///   </remarks>
    public sealed class InteropLibrary
    {
        /// <summary>
        /// This method should be called when you are finished with a 
        /// COM interop object so that it will be freed as expected.
        /// </summary>
        /// <param name="pComObject">the object being released</param>
        public static void ReleaseComObject(object pComObject)
        {
            if ( pComObject != null )
            {
                if( Marshal.IsComObject( pComObject ) ) 
                {
                    // The loop runs until the wrapper count reaches zero, fully detaching it.
                    // Other managed references to the same object can then no longer use it.
                    while( Marshal.ReleaseComObject( pComObject ) > 0 ) 
                    {      
                    }
                }

                // This clears only the parameter. The caller's variable still refers to the
                // released object.
                pComObject=null;
            }
        }

        public static int RefCount(object pComObject)
        {
            int iCnt = 0;

            if ( Marshal.IsComObject( pComObject ) )
            {
                IntPtr pIUnknown = Marshal.GetIUnknownForObject(pComObject);
                // GetIUnknownForObject adds a reference and Release removes it, so this returns
                // the count as it stood before the call. Non-COM objects give 0.
                iCnt = Marshal.Release(pIUnknown);
            }

            return iCnt;
        }

        private InteropLibrary()
        {
        }
    }
}
