/*
 * Undoable relabel of a calculation options element. All of the work, including undo and redo, is
 * done by the generic domain element label action, which receives every argument unchanged.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    public class UndoableCalculationOptionsModifyLabelAction : UndoableDomainElementModifyLabelAction
    {
        #region Construction

        public UndoableCalculationOptionsModifyLabelAction(int elementTypeID, Syrofen.Domain.IModelingElementManager manager,
            int elementid, string newlabel, DomainElementEventChannel eventchannel, IDomainProject project) :
            base(elementTypeID, manager, elementid, newlabel, eventchannel, project)
        {
        }

        #endregion
    }
}
