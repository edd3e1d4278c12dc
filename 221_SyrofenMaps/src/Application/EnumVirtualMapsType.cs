namespace Syrofen.Maps.Application
{
    public enum EnumVirtualMapsType
    {
        /// <summary>
        /// The only map source defined.
        /// </summary>
        BingMaps
    }
}
