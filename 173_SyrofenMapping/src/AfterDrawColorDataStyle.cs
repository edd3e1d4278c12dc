/*
 * Three color styles, numbered 0, 1 and 2 in declared order.
 */
namespace Syrofen.Mapping
{
    public enum AfterDrawColorDataStyle
    {
        ColorPerElement,
        ColorPerVertex,
        BlendedColor = 2,
    };
}
