/*
 * Adds a numeric imagery set to virtual-map definition data, which also takes part in storage as
 * element and atom.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerBingMapsDefinitionData : IBackgroundLayerVirtualMapsDefinitionData, IStorageElement, IStorageAtom
    {
      int BingMapsImagerySet { get;set;}

    }
}
