using System;
using System.Windows.Input;
using Syrofen.Drawing.UI.Integration.Support.Commands.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
  /// <summary>
  /// Base of the ribbon's commands (the ICommand that a RibbonUICommand wraps): a named command of
  /// the parent form's UI model. It follows the application lock of the parent form's model, so
  /// that CanExecuteForLockState asks the command library whether the name may run under it, and
  /// raises CanExecuteChanged when the lock or the project changes.
  /// </summary>
  public abstract class RibbonCommandBase : ICommand
  {
    protected RibbonCommandBase(string commandName, SyrofenParentFormUIModelBase parentFormUIModel)
    {
      CommandName = commandName;
      ParentFormUIModel = parentFormUIModel;
      ApplicationLockType = ApplicationLockType.None;
      InitializeEvents();
    }

    #region ICommand

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Does nothing by default: a command whose button toggles (a checked menu item) leaves the
    /// toggling to its RibbonUICommand.
    /// </summary>
    public virtual void Execute(object parameter)
    {
    }

    public abstract bool CanExecute(object parameter);

    #endregion

    #region Properties

    public string CommandName { get; private set; }

    protected SyrofenParentFormUIModelBase ParentFormUIModel { get; private set; }

    protected IDomainApplicationModel DomainApplicationModel
    {
      get { return (IDomainApplicationModel)ParentFormUIModel.ApplicationModel; }
    }

    protected bool IsCurrentProjectOpen
    {
      get
      {
        IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
        return project != null && project.IsOpen;
      }
    }

    /// <summary>
    /// True for a command whose state follows the project: InitializeEvents then hooks the
    /// project manager's opened and closing events to ProjectManager_ProjectOpened/Closing.
    /// </summary>
    protected virtual bool ShouldInitializeProjectEvents
    {
      get { return false; }
    }

    /// <summary>The lock the parent form's model holds; None when there is none.</summary>
    protected ApplicationLockType ApplicationLockType { get; private set; }

    #endregion

    #region Methods

    protected bool CanExecuteForLockState(string name)
    {
      return CommandLibrary.Current == null || CommandLibrary.Current.CanExecuteForLockState(name, ApplicationLockType);
    }

    protected void OnCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, EventArgs.Empty);
      }
    }

    protected virtual void InitializeEvents()
    {
      SyrofenFormModel formModel = ParentFormUIModel == null ? null : ParentFormUIModel.FormModel;
      if (formModel != null)
      {
        formModel.ApplicationLock += FormModel_ApplicationLock;
        formModel.ApplicationUnlock += FormModel_ApplicationUnlock;
      }
      if (ShouldInitializeProjectEvents)
      {
        DomainApplicationModel.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
        DomainApplicationModel.ProjectManager.ProjectClosing += ProjectManager_ProjectClosing;
      }
    }

    private void FormModel_ApplicationLock(object sender, ApplicationLockEventArgs e)
    {
      ApplicationLockType = e.ApplicationLockType;
      OnCanExecuteChanged();
    }

    private void FormModel_ApplicationUnlock(object sender, ApplicationLockEventArgs e)
    {
      ApplicationLockType = ApplicationLockType.None;
      OnCanExecuteChanged();
    }

    protected virtual void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
    {
      OnCanExecuteChanged();
    }

    protected virtual void ProjectManager_ProjectClosing(object aobject, ProjectEventArgs apea)
    {
      OnCanExecuteChanged();
    }

    protected virtual void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
    {
      OnCanExecuteChanged();
    }

    #endregion
  }
}
