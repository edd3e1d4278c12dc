/*
 * Opens the RSS feeds docking view. Before the base command opens the view, Execute closes the
 * ribbon backstage.
 */
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework.Support.Actions;
using System;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Help
{
  public class RssFeedsCommand : OpenDockingViewCommand
  {
    public RssFeedsCommand(SyrofenParentFormUIModelBase parentFormUIModel, DockingManagerType dockingManager, Guid featureTrackingGuid, IRibbonServices ribbonServices)
     : base(parentFormUIModel, dockingManager, featureTrackingGuid)
    {
      RibbonServices = ribbonServices;
    }

    #region Overridden Methods

    public override void Execute(object parameter)
    {
      // Closing the backstage first lets the docking view show over the main window instead of
      // behind the backstage.
      RibbonServices.IsBackstageOpen = false;
      // The base command opens the view for the docking manager and feature-tracking id given to
      // the constructor.
      base.Execute(parameter);
    }

    #endregion

    #region Properties

    private IRibbonServices RibbonServices { get; set; }

    #endregion
  }
}
