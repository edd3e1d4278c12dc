using System.Runtime.InteropServices;

namespace Syrofen.Arx.Managed.Loader.Support
{
    /// <summary>
    /// The coclass interface of the product's CONNECT client manager: new creates
    /// SyrofenCONNECTClientManagerClass (the COM object) and hands out its default interface.
    /// </summary>
    [ComImport]
    [Guid("4B88A0D7-E296-4D69-8DC7-ADEA8FD96CC0")]
    [CoClass(typeof(SyrofenCONNECTClientManagerClass))]
    public interface SyrofenCONNECTClientManager : ISyrofenCONNECTClientManager
    {
    }

    /// <summary>
    /// The coclass interface of the product's domain project options manager.
    /// </summary>
    [ComImport]
    [Guid("B3ED80F0-CA6F-42CF-9E10-4882F12A97CB")]
    [CoClass(typeof(SyrofenDomainProjectOptionsManagerClass))]
    public interface SyrofenDomainProjectOptionsManager : ISyrofenDomainProjectOptionsManager
    {
    }
}
