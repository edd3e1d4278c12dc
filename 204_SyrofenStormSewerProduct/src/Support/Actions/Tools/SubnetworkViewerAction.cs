/*
 * Opens the subnetworks viewer as a modeless form for the current project, after recording a
 * licensed-feature tracking mark. ModelessFormRegistry is queried by project and form type, so
 * each project gets at most one viewer through this action. The form model is built from the
 * application model and the feature manager.
 */
using System;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application.Components.Network;
using Syrofen.StormSewerProduct.Forms.Components.Network;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

#pragma warning disable 1591

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
  public class SubnetworkViewerAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
  {
    public SubnetworkViewerAction(IQueryGraphicalApplicationState queryApplicationState)
      : base("SubnetworkViwerAction", queryApplicationState)
    { }

    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
      IApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
      domainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      IProject project = queryApplicationState.QueryCurrentProject<IProject>();
      IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
      var formModel = new SubnetworksViewerFormModel(domainApplicationModel, featureManager);

      // If a viewer is already open for this project, this code does nothing else and still
      // returns true.
      if (!ModelessFormRegistry.Current.IsFormOpen(project, typeof (SubnetworksViewerForm)))
      {
        // ShowForm is given a factory lambda instead of a form, and that lambda builds the form
        // from the formModel captured above.
        ModelessFormRegistry.Current.ShowForm(project, typeof (SubnetworksViewerForm), () => new SubnetworksViewerForm(formModel),
                                              domainApplicationModel.UserInterface.OwnerWindow);
      }
      
      return true;
    }

    /// <summary>
    /// GUID passed to LicensedFeatureSet.FeatureTrackingMark on every run.
    /// </summary>
    protected override Guid FeatureTrackingMark
    {
      get { return FeatureTrackingGUIDs.ToolsSubnetworkViewer; }
    }
  }
}

#pragma warning restore 1591
