using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
  /// <summary>
  /// A ribbon command that runs a command type of the parent form's UI model (ExecuteCommand), the
  /// way the window's menus do, with a wait cursor when asked; the arguments given at
  /// construction are the command's data (one argument as itself).
  /// </summary>
  public class RibbonCommand : RibbonCommandBase
  {
    public RibbonCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType)
      : this(name, parentFormUIModel, commandType, false)
    {
    }

    public RibbonCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType, bool useWaitCursor, params object[] args)
      : base(name, parentFormUIModel)
    {
      CommandType = commandType;
      UseWaitCursor = useWaitCursor;
      Args = args ?? new object[0];
    }

    public override void Execute(object parameter)
    {
      object data = Args.Length == 0 ? null : (Args.Length == 1 ? Args[0] : Args);
      if (UseWaitCursor)
      {
        Cursor.Current = Cursors.WaitCursor;
      }
      try
      {
        ParentFormUIModel.ExecuteCommand(CommandType, data);
      }
      finally
      {
        if (UseWaitCursor)
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
    }

    protected CommandType CommandType { get; private set; }

    protected bool UseWaitCursor { get; private set; }

    protected object[] Args { get; private set; }
  }

  /// <summary>
  /// A ribbon command run from the backstage: the backstage closes first when asked, then the
  /// command type runs.
  /// </summary>
  public class RibbonBackstageCommand : RibbonCommand
  {
    public RibbonBackstageCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType, bool useWaitCursor, bool closeOnExecute, Syrofen.Framework.UI.Integration.IRibbonServices ribbonServices, params object[] args)
      : base(name, parentFormUIModel, commandType, useWaitCursor, args)
    {
      CloseOnExecute = closeOnExecute;
      RibbonServices = ribbonServices;
    }

    public override void Execute(object parameter)
    {
      if (CloseOnExecute && RibbonServices != null)
      {
        RibbonServices.IsBackstageOpen = false;
      }
      base.Execute(parameter);
    }

    protected bool CloseOnExecute { get; private set; }

    protected Syrofen.Framework.UI.Integration.IRibbonServices RibbonServices { get; private set; }
  }

  /// <summary>
  /// A command that does nothing itself (a drop-down or a backstage page that holds other
  /// commands); it is enabled as the lock state allows.
  /// </summary>
  public class NullCommand : RibbonCommandBase
  {
    public NullCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name)
      : base(name, parentFormUIModel)
    {
    }

    public override void Execute(object parameter)
    {
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName);
    }
  }

  /// <summary>
  /// A ribbon command that runs an action of the action factory, given when the button is made.
  /// </summary>
  public class RibbonActionCommand<TExecuteReturnType> : RibbonCommandBase
  {
    public RibbonActionCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name, Syrofen.Framework.Support.Actions.IAction<TExecuteReturnType> action)
      : base(name, parentFormUIModel)
    {
      Action = action;
    }

    public override void Execute(object parameter)
    {
      Action.Execute();
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
    }

    protected Syrofen.Framework.Support.Actions.IAction<TExecuteReturnType> Action { get; private set; }
  }
}
