// The rest of ScopedString: the UTF-16 copy, made on first use and freed
// with the ANSI one.
using System.Runtime.InteropServices;

namespace Bentley.Interop
    {
    internal partial class ScopedString
        {
        public unsafe char* Uni ()
            {
            if (isNull)
                return (char*)0;
            if (null == nativeUCS2String)
                nativeUCS2String = (char*)Marshal.StringToHGlobalUni (managedString).ToPointer ();
            return nativeUCS2String;
            }
        }
    }
