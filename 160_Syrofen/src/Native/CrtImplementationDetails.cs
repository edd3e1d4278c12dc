// Stand-in for the C++/CLI runtime support records (module start and exit state) that the native
// half of the OpenGL device links in.
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    internal class Progress
    {
        internal enum State
        {
            Uninitialized,
            Started,
            Initialized,
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport
    {
    }

    internal class ThisModule
    {
    }
}
