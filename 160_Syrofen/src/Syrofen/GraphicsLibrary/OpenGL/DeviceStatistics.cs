/*
 * Reports the OpenGL and GLU version strings and extension lists by reading null-terminated byte
 * strings from native getters on m_deviceStatistics and turning them into managed strings.
 * Extension lists are split on single spaces. DumpToTraceOutput builds its own instance and
 * writes, at Debug1, the GL version, the sorted GL extensions, the GLU version and the sorted GLU
 * extensions, in that order.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CDeviceStatistics.
    /// </summary>
    internal partial class DeviceStatistics : IDeviceStatistics, IGLDeviceStatistics
    {
        private unsafe CDeviceStatistics* m_deviceStatistics;

        public static void DumpToTraceOutput()
        {
            string[] sortedStrArray;
            DeviceStatistics devStatistics = null;

            sortedStrArray = null;

            // Uses a fresh instance, so the dump reflects whatever native state that construction
            // binds to.
            devStatistics = new DeviceStatistics();
            TraceLibrary.WriteLine(HmTraceLevel.Debug1, "GLVersion    = " + devStatistics.GLVersion);

            sortedStrArray = devStatistics.GLExtensions;
            // Sorting in place is harmless, because each read of the property builds a new array.
            System.Array.Sort(sortedStrArray);
            for (int i = 0; i < sortedStrArray.Length; i++)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, "GLExtension  = " + sortedStrArray[i]);
            }

            TraceLibrary.WriteLine(HmTraceLevel.Debug1, "GLUVersion   = " + devStatistics.GLUVersion);

            sortedStrArray = devStatistics.GLUExtensions;
            System.Array.Sort(sortedStrArray);
            for (int i = 0; i < sortedStrArray.Length; i++)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, "GLUExtension  = " + sortedStrArray[i]);
            }
        }


        #region IGLDeviceStatistics Members
        /// <summary>
        /// new string(sbyte*) reads bytes up to the first zero byte and decodes them with the
        /// system's default ANSI code page.
        /// </summary>
        public virtual unsafe string Vendor { get { return new string((sbyte*)Module1.GetVendorString(m_deviceStatistics)); } }
        public virtual unsafe string Renderer { get { return new string((sbyte*)Module1.GetRendererString(m_deviceStatistics)); } }
        public virtual unsafe string GLVersion { get { return new string((sbyte*)Module1.GetVersionString(m_deviceStatistics)); } }
        public virtual unsafe string[] GLExtensions
        {
            get
            {
                string[] result;
                string extList = null;

                result = null;
                extList = new string((sbyte*)Module1.GetExtensionsString(m_deviceStatistics));
                // Splitting on a single space keeps empty entries: "A  B " gives {"A", "", "B",
                // ""}, and each of those is traced, empty entries included.
                result = extList.Split(" ".ToCharArray());
                return result;
            }
        }
        public virtual unsafe string GLUVersion { get { return new string((sbyte*)Module1.GetGluVersionString(m_deviceStatistics)); } }
        public virtual unsafe string[] GLUExtensions
        {
            get
            {
                string[] result;
                string extList = null;

                result = null;
                extList = new string((sbyte*)Module1.GetGluExtensionsString(m_deviceStatistics));
                // Follows the same split rule as GLExtensions, so doubled or trailing spaces also
                // yield empty names here.
                result = extList.Split(" ".ToCharArray());
                return result;
            }
        }
        #endregion

        /// <summary>
        /// Only suppresses finalization; the native statistics pointer is not released.
        /// </summary>
        public void DestroyDeviceStatistics()
        {
            GC.SuppressFinalize(this);
        }
    }
}
