namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    /// <summary>
    /// The direction types (IAxisOptions.DirectionType) that new axis options start with: each axis
    /// runs in its usual direction, the horizontal one left to right and the vertical one bottom to
    /// top.
    /// </summary>
    public static class AxisDirectionType
    {
        public const int Horizontal = (int)HorizontalAxisDirectionType.LeftRight;
        public const int Vertical = 0;
    }
}
