/*
 * Keeps the redo ribbon element's tooltip in step with the open project's undo history. The
 * constructor stores the parent UI model and subscribes to the project manager's opened and
 * closing events. When a project opens, its undo manager's UndoChanged is hooked; when it is
 * closing, the handler is removed, so only open projects drive the tooltip. Each UndoChanged sets
 * the title to a redo label naming the next step, or to the plain "EditRedo" text, and copies the
 * cleaned title to every linked element. It then clears the description and raises
 * CanExecuteChanged so the ribbon re-queries the command's enabled state.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using System;
using System.Windows;
using System.Windows.Input;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Edit
{
  public class EditRedoUICommand : RibbonUICommand
  {
    #region Constructor

    public EditRedoUICommand(SyrofenParentFormUIModelBase parentFormUIModel, System.Windows.Input.ICommand command, string name, string labelKey, string toolTipTitleKey,
                         string toolTipDescriptionKey, string graphicResourceKey,
                         string largeGraphicResourceKey, RibbonHotKey hotKey)
      : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
    {
      ParentFormUIModel =  parentFormUIModel;
      // The model must be stored first, because InitializeEvents reaches the project manager
      // through DomainApplicationModel, which reads ParentFormUIModel.
      InitializeEvents();
    }

    #endregion

    #region Methods

    private void InitializeEvents()
    {
      DomainApplicationModel.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
      DomainApplicationModel.ProjectManager.ProjectClosing += ProjectManager_ProjectClosing;
    }


    #endregion

    #region Properties

    private SyrofenParentFormUIModelBase ParentFormUIModel { get; set; }
    private IDomainApplicationModel DomainApplicationModel
    {
        // The "as" cast yields null when the application model is not an IDomainApplicationModel,
        // and InitializeEvents would then throw a NullReferenceException.
        get { return ParentFormUIModel.ApplicationModel as IDomainApplicationModel; }
    }

    #endregion

    #region Events
    void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
    {
      // Projects without an undo manager are skipped, so their tooltips never change.
      if (apea.Project != null && apea.Project.UndoManager != null)
      {
        apea.Project.UndoManager.UndoChanged += UndoManager_UndoChanged;
      }
    }

    void ProjectManager_ProjectClosing(object aobject, ProjectEventArgs apea)
    {
      if (apea.Project != null && apea.Project.UndoManager != null)
      {
        // Removing the same handler that was added on open stops a closed project's undo manager
        // from still updating this element.
        apea.Project.UndoManager.UndoChanged -= UndoManager_UndoChanged;
      }
    }

    void UndoManager_UndoChanged(object aobject, UndoChangedEventArgs e)
    {
      if (e.CanRedo)
      {
        // The redo label text is formatted with e.LabelForRedo, the name of the step that would be
        // redone.
        ToolTipTitle = TextManager.Current["hdcf.GraphicalParentFormEditRedoWithUndoChangeEventArgsLabel", e.LabelForRedo];
      }
      else
      {
        ToolTipTitle = TextManager.Current["EditRedo"];
      }

      // Linked elements of every type get the same cleaned title, so all places the command
      // appears show one tooltip.
      var menuItems = GetLinkedElements(RibbonUICommandLinkedElementTypes.All);
      for (int i = 0; i < menuItems.Count; i++)
      {
        menuItems[i].ToolTip = GetCleanToolTipTitle();
      }

      ToolTipDescription = string.Empty;
      // Raising CanExecuteChanged makes the ribbon call CanExecute again, which rechecks CanRedo.
      OnCanExecuteChanged(this, EventArgs.Empty);
    }

    #endregion
  }
}
