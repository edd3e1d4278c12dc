using System;
using System.Runtime.InteropServices;

namespace Syrofen.TerrainExtractor.Support.Microstation
{
    /// <summary>
    /// This class provides version lookup functionality for a MicroStation V8 Runtime environment..
    /// </summary>
    public static class MicroStationRuntime
    {
        [DllImport("ustation.dll")]
        static extern int mdlVersion_getVersionNumbers(out VersionNumber versionNumber, IntPtr passIntPtrZero);

        /// <summary>
        /// Returns the version number of the MicroStation runtime environment.
        /// </summary>
        /// <returns>A Version object representing the version number of the MicroStation Runtime being used.</returns>
        /// <remarks>
        /// This method will always return a non-null value.
        /// </remarks>
        public static Version GetVersion()
        {
            // Default version in the case we are not in MicroStation V8
            VersionNumber v = new VersionNumber(0, 0, 0xFFFF, 0xFFFF);
            // The return code is ignored; if the call leaves the fields untouched, the 0xFFFF
            // markers remain and the packed decoding below is used.
            mdlVersion_getVersionNumbers(out v, IntPtr.Zero);
            // Both Minor and SubMinor must hold real values to use the four fields directly.
            if ((v.SubMinor != 0xFFFF) && (v.Minor != 0xFFFF))
            {
                Version m = new Version(v.Release, v.Major, v.Minor, v.SubMinor);
                return m;
            }
            // Otherwise the numbers are packed in bytes: Release 0x0B08 gives 8 and 11, and Major
            // supplies build and revision the same way.
            ushort svcpackmaj = (ushort)(v.Release & 0xFF);
            ushort svcpackmin = (ushort)(v.Release >> 8);
            ushort build = (ushort)(v.Major & 0xFF);
            ushort revision = (ushort)(v.Major >> 8);
            Version m1 = new Version(svcpackmaj, svcpackmin, build, revision);
            return m1;
        }

        /// <summary>
        /// This internal structure represents the unsigned 16-bit version numbering scheme used within
        /// the MicroStation runtime.
        /// </summary>
        private struct VersionNumber
        {
            /// <summary>
            /// Field order and ushort types must match the native structure filled by the call.
            /// </summary>
            private ushort m_release;
            private ushort m_major;
            private ushort m_minor;
            private ushort m_subMinor;

            public VersionNumber(ushort release, ushort major, ushort minor, ushort subMinor)
            {
                m_release = release;
                m_major = major;
                m_minor = minor;
                m_subMinor = subMinor;
            }

            /// <summary>
            /// Returns the release / servicepack identifier.
            /// </summary>
            public ushort Release
            {
                get { return m_release; }
            }

            /// <summary>
            /// Returns the major version (number before the decimal place). For example for MicroStation V8, this value
            /// is always 8. 
            /// </summary>
            public ushort Major
            {
                get { return m_major; }
            }

            /// <summary>
            /// Returns the minor version number (the number after the decimal). For example for MicroStation V8.1, this value
            /// is always 1. 
            /// </summary>
            public ushort Minor
            {
                get { return m_minor; }
            }

            /// <summary>
            /// Returns a subminor version (which may not be available).
            /// </summary>
            public ushort SubMinor
            {
                get { return m_subMinor; }
            }
        }
    }
}
