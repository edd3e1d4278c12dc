namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Marks the options of a project that has a drawing.
    /// </summary>
    public interface IGraphicalProjectOptions : IDomainProjectOptions
    {
    }
}
