using Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
    // The reading of the scheme's libraries, which the library processor and the project's
    // reading of libraries call.
    public partial class MXLibrary
    {
        /// <summary>
        /// Starts the pipe library maps afresh for the scheme; false without a scheme.
        /// </summary>
        public bool Initialize(SchemeItem MXSchemeData)
        {
            PipeLibMap.Clear();
            PipeLibDiaMap.Clear();
            m_initialized = MXSchemeData != null;
            return m_initialized;
        }
    }
}
