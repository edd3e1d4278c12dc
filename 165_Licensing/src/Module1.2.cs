using System;
using System.Runtime.CompilerServices;
using Syrofen.Licensing;

/// <summary>
/// The rest of the native-facing module: the licensing model that LoadCLR creates and the state of
/// the license service.
/// </summary>
internal partial class Module1
{
    // Set once a start of the service has failed or the service has stopped; LoadCLR then refuses.
    internal static bool cr;
    // Whether the license service has been started.
    internal static bool cs;
    // The message of the last failed start or stop, or null.
    internal static unsafe char* cu;

    // The handle of the licensing model that LoadCLR created.
    [FixedAddressValueType]
    internal static x ct;

    internal unsafe static void CreateLicensingModel(char* appName)
    {
        fixed (x* pModelHandle = &Module1.ct)
        {
            Module1.InitModelHandle(pModelHandle);
            Module1.SetModelHandle(pModelHandle, new SyrofenLicensingModel());
        }
    }
}
