using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;


namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents an arrow which may be placed at the middle of all elements of a
    /// <see cref="ILinkDrawingObject"/>.
    /// </summary>
    /// <remarks>
    /// This arrow and its children are stored completely as relative coordinates.  This
    /// enables the parent link to move these objects very quickly, which is very important
    /// when many thousands of link drawing objects may be moved.  If all geometry
    /// was absolute, it would require recalculation of the location of the arrow each
    /// time the link's geometry changed.
    /// </remarks>
    public interface IFlowArrowDrawingObject : IPointDecorationDrawingObject
    {
        /// <summary>
        /// The direction is held as an integer. Flow arrows are kept in relative coordinates so the
        /// parent link can move them cheaply.
        /// </summary>
        int LandaVioion { get; set; }
    }
}
