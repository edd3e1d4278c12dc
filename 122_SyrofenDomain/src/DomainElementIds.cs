namespace Syrofen.Domain
{
    /// <summary>
    /// Element types by the names feature tracking counts them under. A name that no element type
    /// of these data sets stands for is 0, which counts as no elements.
    /// </summary>
    public enum DomainElementIds
    {
        None = 0,
        Manhole = DomainElementType.ManholeElementManager,
        Pipe = DomainElementType.IdahoPipeElementManager,
    }
}
