/*
 * Specializes the link-move undoable action for the storm sewer product without adding behavior:
 * each constructor forwards its arguments unchanged to the matching base overload.
 */
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class StormSewerUndoableDomainElementMoveLinkAction : UndoableDomainElementMoveLinkAction
    {
        #region Constructors
        /// <summary>
        /// Overload that takes only the element ids and the offset.
        /// </summary>
        public StormSewerUndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : base(elementTypeID, elementIds, manager, channel, project, offset) { }

        /// <summary>
        /// Overload that also passes parallel arrays of starting indices and lengths to the base.
        /// </summary>
        public StormSewerUndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] startingIndices, int[] lengths)
            : base(elementTypeID, elementIds, manager, channel, project, offset, startingIndices, lengths) { }

        /// <summary>
        /// Overload that passes a single array of action indices to the base.
        /// </summary>
        public StormSewerUndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] actionIndices)
            : base(elementTypeID, elementIds, manager, channel, project, offset, actionIndices) { }
        #endregion // Constructors
    }
}
