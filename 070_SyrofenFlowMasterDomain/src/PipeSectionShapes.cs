namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Specifies a pipe shape.
    /// </summary>
    public enum PipeSectionShapes
    {
        /// <summary>
        /// Specifies a circular pipe shape.
        /// </summary>
        Circular,
        /// <summary>
        /// Specifies a box (square) pipe shape.
        /// </summary>
        Box
    }
}
