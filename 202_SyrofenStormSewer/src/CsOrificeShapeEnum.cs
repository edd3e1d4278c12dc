/*
 * Orifice shapes: circular or rectangular.
 */
namespace Syrofen.StormSewer
{
    public enum CsOrificeShapeEnum
    {
        CsCircleOrificeType = 0,
        CsRectangleOrificeType = 1,
    }
}
