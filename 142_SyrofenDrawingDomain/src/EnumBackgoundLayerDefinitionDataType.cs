/*
 * Tells the two kinds of layer definition data apart: File (0) and VirtualMaps (1).
 */
namespace Syrofen.Drawing.Domain
{
    public enum EnumBackgoundLayerDefinitionDataType
    {
        File,
        VirtualMaps,
    }
}
