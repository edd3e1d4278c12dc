// Stand-in for the CAD host's (AutoCAD's) HostApplicationServices and RuntimeSystem (acdbmgd.dll):
// the host application's services, which the host (or a host example) hands in when it starts. The
// product root keys name where the host keeps its settings in the registry: its installation under
// HKEY_LOCAL_MACHINE and its user profiles under HKEY_CURRENT_USER.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class HostApplicationServices
    {
        /// <summary>The services the running host handed in; null before the host starts.</summary>
        public static HostApplicationServices Current { get; private set; }

        /// <summary>The host's key under HKEY_LOCAL_MACHINE, e.g. Software\Autodesk\AutoCAD\R20.1\ACAD-F000:409.</summary>
        public virtual string MachineRegistryProductRootKey
        {
            get { return null; }
        }

        /// <summary>The host's key under HKEY_CURRENT_USER (its profiles are under it).</summary>
        public virtual string UserRegistryProductRootKey
        {
            get { return null; }
        }

        internal static void SetCurrent(HostApplicationServices services)
        {
            Current = services;
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    using Autodesk.AutoCAD.DatabaseServices;

    public static class RuntimeSystem
    {
        /// <summary>Starts the host's runtime with the host's services and language id.</summary>
        public static void Initialize(HostApplicationServices hostServices, int lcid)
        {
            HostApplicationServices.SetCurrent(hostServices);
        }
    }
}
