namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Enumeration of water surface indicator types for pipes.
    /// </summary>
    public enum SubmergenceIndicatorType
    {
        Above,
        On,
        Below
    }
}
