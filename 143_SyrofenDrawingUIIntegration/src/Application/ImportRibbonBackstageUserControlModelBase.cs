/*
 * Backs a ribbon backstage Import page that offers a single command for importing submodels. The
 * command is fetched from the ribbon command factory by key on each read, and its label is the
 * command's cleaned label. AssociatedCommands reports just that command to the base class.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.UI;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Syrofen.Drawing.UI.Integration.Application
{
  public abstract class ImportRibbonBackstageUserControlModelBase : RibbonBackstageUserControlModelBase
  {
    /// <summary>
    /// Unlike the Help page, this page takes its name from the subclass and passes it straight to
    /// the base.
    /// </summary>
    public ImportRibbonBackstageUserControlModelBase(string name, IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base(name, applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    public ICommand ImportSubmodelsCommand { get { return RibbonUICommandFactory.GetUICommand("FileImportSubmodels"); } }

    public string ImportSubmodelsCommandLabel { get { return ((IRibbonUICommand)ImportSubmodelsCommand).GetCleanLabel(); } }

    #region RibbonBackstageUserControlModelBase Overrides

    /// <summary>
    /// Returns a new one-element list on each read; the as-cast would leave a null entry if the
    /// command did not implement IRibbonUICommand.
    /// </summary>
    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        var associatedCommands = new List<IRibbonUICommand>();
        associatedCommands.Add(this.ImportSubmodelsCommand as IRibbonUICommand);
        return associatedCommands;
      }
    }

    #endregion
  }
}
