/*
 * Menu action that starts the FenleLix export and, once the export completes, loads its
 * notifications into the project. ExecuteImpl builds a FenleLixExport with WrapUpExport as its
 * callback and returns at once, because the export goes on through dialogs. The application model
 * and project are kept in properties so the callback can still use them later.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Linq;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
  public class FenleLixExportAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
  {
    #region Creator

    public FenleLixExportAction(IQueryGraphicalApplicationState queryApplicationState)
      : base("FenleLixExportAction", queryApplicationState)
    {
    }

    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
      SyrofenParentFormModel syrofenParentFormModel = queryApplicationState.QueryUIAdapter<SyrofenParentFormUIModelBase>().SyrofenParentFormModel;
      ApplicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

      // Records feature use before the export starts, whatever its outcome.
      ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      Project = queryApplicationState.QueryCurrentProject<IDomainProject>();
      IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
      FenleLixExport fenleLixExport = null;
      fenleLixExport = new FenleLixExport(syrofenParentFormModel, ApplicationModel, featureManager, WrapUpExport);
      // The boolean result is ignored; the action reports success even when no outfall is
      // available or the form fails to open.
      fenleLixExport.Export();

      return true;
    }

    private void WrapUpExport(FenleLixExport exporter, bool succeeded)
    {
      // Clears the project's existing notifications before anything is added, and does so even
      // when the export reports no success.
      Project.UserNotificationManager.Clear();
      if (exporter != null && succeeded)
      {
        if (exporter.NotificationsGenerated.Count > 0)
        {
          // Warns only when warnings exist, so a clean export shows no message.
          DisplayMessage(true);
        }
        // Copies the exporter's list into the manager, then turns on IgnoreDuplicates and
        // refreshes the manager so the new entries are shown.
        Project.UserNotificationManager.AddRange(new ArrayList(exporter.NotificationsGenerated.ToArray()));
        ((UserNotificationManager)Project.UserNotificationManager).IgnoreDuplicates = true;
        ((UserNotificationManager)Project.UserNotificationManager).Refresh();
      }
    }

    private void DisplayMessage(bool aboolDisplayMessage)
    {
      // Suppressed during unit test runs so no modal box blocks them.
      if (aboolDisplayMessage && (TestUnitPermission.IsTestUnitRunning() == false))
      {
        MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["validationcomplete_witherrors"], ApplicationModel.Description.Label);
      }
    }

    private IApplicationModel ApplicationModel { get; set; }

    private IDomainProject Project { get; set; }

    protected override Guid FeatureTrackingMark
    {
      get { return FeatureTrackingGUIDs.FileExportFenlelix; }
    }
    #endregion
  }
}
