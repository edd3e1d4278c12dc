namespace Syrofen.Drawing
{
    /// <summary>
    /// An end point of a <see cref="ILinkDrawingObject"/>.
    /// </summary>
    /// <remarks>
    /// Users of this interface should read remarks of the implementer.
    /// </remarks>
    public interface ILinkEndDrawingObject : IDrawingObject
    {
        /// <summary>
        /// Keeps track of the links that end at this object, so that moving it can update them.
        /// </summary>
        void AddAttachedLink(ILinkDrawingObject linkDrawingObject);
        void RemoveAttachedLink(ILinkDrawingObject linkDrawingObject);
        ILinkDrawingObject[] GetAttachedLinks();
        /// <summary>
        /// Splits the attached links by direction: those that end here are incoming and those that
        /// start here are outgoing.
        /// </summary>
        void GetAttachedLinks(out ILinkDrawingObject[] incomingLinks,
                out ILinkDrawingObject[] outgoingLinks);
        int AttachedLinkCount { get; }
    }
}
