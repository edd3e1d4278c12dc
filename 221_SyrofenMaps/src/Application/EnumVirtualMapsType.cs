namespace Syrofen.Maps.Application
{
    public enum EnumVirtualMapsType
    {
        /// <summary>
        /// The only map source defined.
        /// </summary>
        eBingMaps,

        /// <summary>
        /// The map type that 142 gives the online-map layers it reads back from a stored drawing.
        /// </summary>
        aerialMaps
    }
}
