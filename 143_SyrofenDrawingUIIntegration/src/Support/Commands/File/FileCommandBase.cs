/*
 * Shared base for File commands that act on the parent form. It passes the command name and UI
 * model to the ribbon base and keeps the form for subclasses.
 */
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public abstract class FileCommandBase: RibbonCommandBase
  {
    public FileCommandBase(string commandName, SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) 
      : base(commandName, parentFormUIModel)
    {
      ParentForm = parentForm;
    }

    #region Properties
    /// <summary>
    /// The private setter means the form is fixed at construction.
    /// </summary>
    protected IParentFormEx ParentForm { get; private set; }

    #endregion
  }
}
