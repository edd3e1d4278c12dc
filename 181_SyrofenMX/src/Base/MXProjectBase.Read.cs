/*
 * Replaces the project's library with a new MXLibrary and returns its Initialize result, which is
 * false for a null scheme.
 */
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.MX.Data;

namespace Syrofen.MX.Base
{
    // The reading of the scheme's libraries (MXImporter.ReadLibraries).
    public partial class MXProjectBase
    {
        public bool ReadLibraries(SchemeItem MXSchemeData)
        {
            m_library = new MXLibrary();
            return m_library.Initialize(MXSchemeData);
        }
    }
}
