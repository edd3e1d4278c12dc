/*
 * Opens a modal editor for the roughness sub-areas of the current project's mesh generation
 * options, after recording a licensed-feature tracking mark. ExecuteImpl reads the application
 * model, the project and its MeshGenerationOptions from the graphical application state. It then
 * builds MeshSubareasManningsEditorFormModel from the application model and those options and
 * shows the form over the owner window.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Forms.Components.Mesh;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Support;

#pragma warning disable 1591

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
  public class RunMesh2DRoughnessZonesAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
  {
    public RunMesh2DRoughnessZonesAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
      : base("RunMesh2DRoughnessZonesAction", queryGraphicalApplicationState)
    { }

    /// <summary>
    /// GUID passed to LicensedFeatureSet.FeatureTrackingMark on every run of this action.
    /// </summary>
    protected override Guid FeatureTrackingMark
    {
      get { return FeatureTrackingGUIDs.ToolsMesh2DRoughnessZones; }
    }

    /// <summary>
    /// Execute the business process.
    /// </summary>
    /// <param name="queryGraphicalApplicationState"></param>
    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
    {
      IDomainApplicationModel applicationModel = queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();
      applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      // The current project must be a StormSewerProductProject: the as-cast gives null for any
      // other type, and reading MeshGenerationOptions on it then throws.
      StormSewerProductProject project = queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>() as StormSewerProductProject;
      LayoutControllerBase layoutController = queryGraphicalApplicationState.QueryLayoutController<LayoutControllerBase>();
      MeshGenerationOptions options = project.MeshGenerationOptions;

      MeshSubareasManningsEditorFormModel formModel = new MeshSubareasManningsEditorFormModel(applicationModel, options);
      MeshSubareasManningsEditorForm form = new MeshSubareasManningsEditorForm(formModel);

      // The dialog result is not inspected, so the action returns true whether the user accepts or
      // cancels.
      FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

      return true;
    }
  }
}

#pragma warning restore 1591
