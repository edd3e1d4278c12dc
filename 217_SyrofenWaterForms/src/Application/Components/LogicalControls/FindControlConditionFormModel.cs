/*
 * Backs a dialog for picking a control condition from a list, optionally while editing a composite
 * condition. The constructor records the parent id, project and composite flag, then moves the
 * list's editor model to the row of the starting element. SetSelectedItem turns a list position
 * into the selected condition id. IsValidSelection then checks that id before the dialog is
 * accepted. The list-view model is built lazily and released in Dispose.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class FindControlConditionFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Null until first access through ControlConditionListViewControlModel, and cleared again
        /// by Dispose.
        /// </summary>
        ControlConditionListViewControlModel m_controlModelControlConditions = null;
        public FindControlConditionFormModel(IApplicationModel applicationModel, IProject assignedProject, int elementId, int parentElementId, bool editingFromComposite)
            : base("FindControlConditionFormModel", applicationModel)
        {
            EditingFromComposite   = editingFromComposite;
            AssignedProject        = assignedProject;
            ParentElementId        = parentElementId;
            SelectedConditionID    = elementId;
            // This must come after the assignments above. Reading the property here creates the
            // list-view model, which is built from AssignedProject, ParentElementId and
            // EditingFromComposite.
            ControlConditionListViewControlModel.ControlConditionEditorModel.Position = 
                ControlConditionListViewControlModel.ControlConditionEditorModel.GetPositionFromId(elementId);
        }

        /// <summary>
        /// Disposes the list-view model only if it was created, so disposing never builds one.
        /// </summary>
        public override void Dispose()
        {
            if (m_controlModelControlConditions != null)
                m_controlModelControlConditions.Dispose();
            m_controlModelControlConditions = null;

            base.Dispose();
        }

        /// <summary>
        /// Maps a row position to the condition id at that row through the editor model.
        /// </summary>
        public void SetSelectedItem(int position)
        {
            SelectedConditionID = ControlConditionListViewControlModel.ControlConditionEditorModel.ElementIdAt(position);
        }

        /// <summary>
        /// Cancelling always passes. Otherwise the checks run in order. A parent id of -1 or less
        /// skips the self-reference check. For example, with parent 5, selecting 5 warns
        /// InvalidConditionSelection and returns false. A selected id of 0 warns
        /// NoConditionSelected.
        /// </summary>
        public bool IsValidSelection(bool isCancel)
        {
            if (!isCancel)
            {
                // Cannot select itself as a control condition
                if ((ParentElementId >  -1) && (ParentElementId == SelectedConditionID))
                {
                    MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                        TextManager.Current["InvalidConditionSelection"], ApplicationDescription.Label);
                    return false;
                }

                if (SelectedConditionID < 1)
                {
                    MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                        TextManager.Current["NoConditionSelected"], ApplicationDescription.Label);
                    return false;
                }
            }

            return true;
        }

        public int SelectedConditionID { get; private set;}

        public ControlConditionListViewControlModel ControlConditionListViewControlModel
        {
            get
            {
                if (m_controlModelControlConditions == null)
                    m_controlModelControlConditions = NewControlConditionListViewControlModel();

                return m_controlModelControlConditions;
            }
        }
        public bool EditingFromComposite { get; private set; }


        /// <summary>
        /// Creates the find-specific list-view model, passing on the parent id and the composite
        /// flag.
        /// </summary>
        ControlConditionListViewControlModel NewControlConditionListViewControlModel()
        {
            return new FindControlConditionListViewControlModel(DomainApplicationModel, AssignedProject, ParentElementId, EditingFromComposite);
        }

        IProject AssignedProject { get; set; }
        int ParentElementId { get; set; }
    }
}
