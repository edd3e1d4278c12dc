// The members of Module1 (src/Module1.cs, left out of the build: the native COM plumbing) that the
// managed classes of this part call: the shared component pointer and its application and feature
// managers. Module1.cs reads them from GCHandle slots at fixed native offsets of the component; here
// they are read from the host stand-in's named slots (stubs/AcadInterop).
using AcadInterop;
using ApplicationManager = Syrofen.Melrevik.AutoCAD.ApplicationManager;

internal unsafe partial class Module1
{
    /// <summary>The component the host created; set by SetComComponent when the component starts.</summary>
    internal static CSyrofenComponent* pgComComponent;

    internal static int SetComComponent(CSyrofenComponent* e)
    {
        pgComComponent = e;
        return 0;
    }

    internal static ApplicationManager GetApplicationManager(CSyrofenComponent* e)
    {
        return (ApplicationManager)e->ApplicationManager;
    }

    internal static SyrofenComFeatureManager GetFeatureManager(CSyrofenComponent* e)
    {
        return (SyrofenComFeatureManager)e->FeatureManager;
    }
}
