/*
 * Describes a virtual-map layer definition: read-only map type, maps provider, control point
 * manager and logo, with ApplyChanges and UpdateProvider as its two operations.
 */
using Syrofen.Maps.Application;
using Syrofen.Maps.Domain;

namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerVirtualMapsDefinitionData: IBackgroundLayerDefinitionData
    {
        EnumVirtualMapsType VirtualMapsType { get;}

        IVirtualMaps VirtualMaps { get;}

        VirtualMapControlPointManager ControlPointManager { get;}

        IBackgroundLayerVirtualMapsLogo VirtualMapLogo { get;}

        void ApplyChanges();

        void UpdateProvider();
    }
}
