namespace Syrofen.Drawing
{
    /// <summary>
    /// A link between two nodes.
    /// </summary>
    /// <remarks>
    /// Links can optionally have flow-direction arrows and/or control structure decorations.
    /// </remarks>
    public interface ILinkDrawingObject : IPolylineDrawingObject, IDomainCompositeDrawingObject
    {
        /// <summary>
        /// Reverses the direction of the flow arrow drawn on this link.
        /// </summary>
        void ReverseFlowArrow();

        /// <summary>
        /// These are the nodes at each end of the link. A polygon can also act as a link end.
        /// </summary>
        ILinkEndDrawingObject StartNode { get; set; }
        ILinkEndDrawingObject StopNode { get; set; }

    }
}
