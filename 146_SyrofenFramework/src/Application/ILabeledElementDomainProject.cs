namespace Syrofen.Framework.Application
{
    using Syrofen.Support.Support;
    using Syrofen.Framework.Adapting;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain;

    /// <summary>
    /// Specifies the contract for a project that contains domain data objects and is labeled.
    /// </summary>
    public interface ILabeledElementDomainProject : IDomainProject, IProject, ILabeled
    {
        /// <summary>
        /// Gets the <see cref="ElementLabelGeneratorManager"/>.
        /// </summary>
        ElementLabelGeneratorManager ElementLabelGeneratorManager { get; }
    }
}
