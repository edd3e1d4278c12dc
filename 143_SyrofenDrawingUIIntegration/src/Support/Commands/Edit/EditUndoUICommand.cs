/*
 * Undo ribbon element whose tooltip follows the open project's undo state. It subscribes to
 * project open and closing through the domain application model. On open it attaches to the
 * project's UndoManager.UndoChanged event, and on closing it detaches. Each undo change rebuilds
 * the tooltip title, copies GetCleanToolTipTitle to every linked element, clears the description
 * and raises CanExecuteChanged.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Edit
{
    public class EditUndoUICommand : RibbonUICommand
    {
        #region Constructors

        public EditUndoUICommand(SyrofenParentFormUIModelBase parentFormUIModel, System.Windows.Input.ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, RibbonHotKey hotKey)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
        {
            // Must be assigned before InitializeEvents, because DomainApplicationModel reads it.
            ParentFormUIModel = parentFormUIModel;

            InitializeEvents();
        }

        #endregion

        #region Methods

        private void InitializeEvents()
        {
            // DomainApplicationModel uses 'as', so a non-domain application model yields null and
            // this line throws NullReferenceException.
            DomainApplicationModel.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
            DomainApplicationModel.ProjectManager.ProjectClosing += ProjectManager_ProjectClosing;
        }


        #endregion

        #region Properties

        private SyrofenParentFormUIModelBase ParentFormUIModel { get; set; }

        private IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                // Returns null rather than throwing when the application model does not implement
                // IDomainApplicationModel.
                return ParentFormUIModel.ApplicationModel as IDomainApplicationModel;
            }
        }

        #endregion

        #region Inherited event handling and methods

        private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // Projects without an undo manager are skipped, so the tooltip keeps its last text for
            // them.
            if (apea.Project != null && apea.Project.UndoManager != null)
            {
                apea.Project.UndoManager.UndoChanged += UndoManager_UndoChanged;
            }
        }

        private void ProjectManager_ProjectClosing(object aobject, ProjectEventArgs apea)
        {
            // Mirrors the open handler, so only a subscription that could have been made is
            // removed.
            if (apea.Project != null && apea.Project.UndoManager != null)
            {
                apea.Project.UndoManager.UndoChanged -= UndoManager_UndoChanged;
            }
        }

        private void UndoManager_UndoChanged(object aobject, UndoChangedEventArgs e)
        {
            if (e.CanUndo)
            {
                // With CanUndo true, the title is the formatted resource text filled with
                // e.LabelForUndo. Otherwise it falls back to the plain EditUndo text.
                this.ToolTipTitle = TextManager.Current["hdcf.GraphicalParentFormEditUndoWithUndoChangeEventArgsLabel", e.LabelForUndo];
            }
            else
            {
                this.ToolTipTitle = TextManager.Current["EditUndo"];
            }

            // GetLinkedElements is called again for the count and the item on every pass. Every
            // linked element gets the same GetCleanToolTipTitle value.
            for (int linkedElementIndex = 0; linkedElementIndex < GetLinkedElements(RibbonUICommandLinkedElementTypes.All).Count; linkedElementIndex++)
            {
                GetLinkedElements(RibbonUICommandLinkedElementTypes.All)[linkedElementIndex].ToolTip = GetCleanToolTipTitle();
            }

            // The description is emptied on every change, so only the title carries undo details.
            this.ToolTipDescription = string.Empty;

            // Raised on every change, so bound controls re-query enablement when the undo state
            // flips.
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
