namespace Syrofen.Mapping
{
    /// <summary>
    /// Whether after-draw colors are given per element or per vertex.
    /// </summary>
    public enum AfterDrawColorDataStyle
    {
        ColorPerElement,
        ColorPerVertex,
        // Other names the mapping part (173) uses.
        Gradient = ColorPerVertex, Uniform = ColorPerElement,
        // Other names the drawing part (140) uses.
        SingleColor = ColorPerElement, ColorEachSegmentUsingSameColorOrder = ColorPerVertex,
        // Other names the drawing domain (142) uses.
        SingleColorChange = ColorPerElement, PointUseAllPointsForColorData = ColorPerVertex,
        BlendedColor = 2,
    };
}
