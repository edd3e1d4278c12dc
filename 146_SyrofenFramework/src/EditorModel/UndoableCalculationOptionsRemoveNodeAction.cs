/*
 * Undoable removal of the calculation options elements with the given ids. The generic domain
 * element remove action does all the work, and unlike the add and copy actions, no scenario
 * notification is added.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class UndoableCalculationOptionsRemoveNodeAction : UndoableDomainElementRemoveAction
    {
        #region Construction

        public UndoableCalculationOptionsRemoveNodeAction(int elementTypeID, Syrofen.Domain.IModelingElementManager amanager,
            DomainElementEventChannel channel, IDomainProject project,
            HmIDCollection aelementids) :
                base(elementTypeID, amanager, channel, project, aelementids)
        {
        }

        #endregion
    }
}
