/*
 * Implements the INamable and IStorageElement properties explicitly, each forwarding to a get_
 * method of this class, so they are reachable only through those interfaces.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    public partial class CriticalityReaderWriter
    {
        string INamable.Name { get { return get_Name(); } }
        int IStorageElement.Id { get { return get_Id(); } }
        bool IStorageElement.LazyRead { get { return get_LazyRead(); } }
        int IStorageElement.Version { get { return get_Version(); } }
    }
}
