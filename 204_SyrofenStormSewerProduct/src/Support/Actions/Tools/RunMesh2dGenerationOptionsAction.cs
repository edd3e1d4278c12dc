/*
 * Shows the mesh generation options dialog and, when the user confirms, builds a 2D mesh network
 * with TwoDMeshNetworkGenerator. On OK it reads shapefile geometry into the options and gathers
 * the mesh area, inactive areas and breaklines. It then checks the terrain source, which is either
 * the project's active DTM or the scalable mesh file named in the options. Only when that check
 * passes is the mesh generated. Afterwards the scalable mesh boundary is drawn as contour lines if
 * requested and a mesh was built; otherwise the boundary lines are removed. While a test unit is
 * running, the dialog, generation and boundary update are all skipped and true is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Forms.Components.Mesh;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Mapping.Support;

#pragma warning disable 1591

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
  public class RunMesh2DGenerationOptionsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
  {
    public RunMesh2DGenerationOptionsAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
      : base("MeshGenerationOptions", queryGraphicalApplicationState)
    { }

    /// <summary>
    /// GUID passed to LicensedFeatureSet.FeatureTrackingMark on every run of this action.
    /// </summary>
    protected override Guid FeatureTrackingMark
    {
      get { return FeatureTrackingGUIDs.ToolsMeshGenerationOptions; }
    }

    /// <summary>
    /// Execute the business process.
    /// </summary>
    /// <param name="queryGraphicalApplicationState"></param>
    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
    {
      IDomainApplicationModel applicationModel = queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();
      applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      // Direct cast: a current project of any other type throws InvalidCastException here.
      StormSewerProductProject project = (StormSewerProductProject)queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();
      DTMSettingElementManager dtmSettingElementManager = project.DTMSettingElementManager;
      // Read before the dialog and may be null; it is only checked when the options do not select
      // a scalable mesh terrain.
      DTMSettingElement activeDTM = dtmSettingElementManager.GetActiveDTM();

      MeshGenerationOptions options = project.MeshGenerationOptions;


      MeshGenerationOptionsFormModel formModel = new MeshGenerationOptionsFormModel(applicationModel, options);
      GenerateMeshOptionsForm form = new GenerateMeshOptionsForm(formModel);

      if (TestUnitPermission.IsTestUnitRunning() == false)
      {
        // Stays null when the dialog is not confirmed or a sanity check fails. Because a
        // generation exception returns false early, a non-null value past the OK block means
        // Generate2DMeshNetwork completed. Its nullness decides below whether the boundary is
        // drawn or removed.
        var mesh = (TwoDMeshNetworkGenerator)null;

        DialogResult diagResult = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
        if (diagResult == DialogResult.OK)
        {
          var errorMsg = string.Empty;
          // ReadShpGeometry reports problems through errorMsg by ref. A non-empty message is
          // shown, but the run still continues with whatever geometry the options now hold.
          formModel.ReadShpGeometry(ref errorMsg);
          if (string.IsNullOrEmpty(errorMsg) == false)
          {
            MessageBox.Show(errorMsg);
          }

          GeometryPoint[] polyPoints = null;
          if (options.GeometryPoints_MeshArea != null)
          {
            polyPoints = options.GeometryPoints_MeshArea;
          }

          IList<GeometryPoint[]> inactiveAreas = null;
          if (options.GeometryPoints_InactiveAreas != null)
          {
            // The new list holds the same array references as the options; the point arrays
            // themselves are not duplicated. inactiveAreas stays null when the options have none.
            inactiveAreas = new List<GeometryPoint[]>(options.GeometryPoints_InactiveAreas.Count);
            for (int i = 0; i < options.GeometryPoints_InactiveAreas.Count; i++)
            {
              GeometryPoint[] inactiveArea = options.GeometryPoints_InactiveAreas[i];
              inactiveAreas.Add(inactiveArea);
            }
          }

          IList<GeometryPoint3D[]> breakLineGeometries3D = null;
          BreaklinesManager breaklinesManager = project.BreaklinesManager;
          // Breaklines are passed only when the manager holds at least one; otherwise the
          // generator receives null.
          if (breaklinesManager.Count > 0)
          {
            breakLineGeometries3D = breaklinesManager.GetAllGeometry3DPoints(false);
          }

          bool useScalableMesh = options.UseScalableMeshTerrain;
          string scalableMeshFilePath = options.ScalableMeshFilePath;

          bool isSanityCheckValid = true;

          // Without a scalable mesh, a missing or invalid active DTM fails the check with a
          // warning. With a scalable mesh, a missing file fails it with no message, and the action
          // simply returns true.
          if (useScalableMesh == false)
          {
            if (activeDTM == null)
            {
              MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, TextManager.Current["NoActiveTerrainModelSelected"], project.ProjectManager.ApplicationModel.Description.Label);
              isSanityCheckValid = false;
            }
            else if (activeDTM.IsDTMDataValid == false)
            {
              MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, TextManager.Current["SelectedTerrainModelNotValid"], project.ProjectManager.ApplicationModel.Description.Label);
              isSanityCheckValid = false;
            }
          }
          else
          {
            string terrainPath = options.ScalableMeshFilePath;
            if (System.IO.File.Exists(terrainPath) == false)
            {
              isSanityCheckValid = false;
            }
          }

          if (isSanityCheckValid)
          {
            try
            {
              mesh = new TwoDMeshNetworkGenerator(queryGraphicalApplicationState, options.MeshResolutionFt, options.ScaleFactor, polyPoints, inactiveAreas, options.GlobalManningsN, project.MeshRoughnessSubAreaManager, breakLineGeometries3D, useScalableMesh,
                                                  scalableMeshFilePath);
              // Every collected input is handed over as is, so polyPoints, inactiveAreas and
              // breakLineGeometries3D may be null here.
              mesh.Generate2DMeshNetwork();
            }
            catch (Exception ex)
            {
              // Any exception is reported with a fixed localized message for scalable-mesh runs,
              // or with the exception text otherwise. The action then returns false, which skips
              // the boundary update below.
              if (useScalableMesh)
                MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, TextManager.Current["CannotUseScalableMesh"], project.ProjectManager.ApplicationModel.Description.Label);
              else
              MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, ex.Message, project.ProjectManager.ApplicationModel.Description.Label);
              return false;
            }
          }
        }

        var featureManager = queryGraphicalApplicationState.QueryFeatureManager<IFeatureManager>();
        // Drawing needs three things: the option set, a mesh built in this run, and the file still
        // present. If the option and mesh are present but the file is gone, nothing is drawn or
        // removed. A cancelled dialog leaves mesh null, so existing boundary lines are removed.
        if (options.ShowScalableMeshBoundary && mesh != null)
        {
          string filePath = options.ScalableMeshFilePath;
          if (System.IO.File.Exists(filePath) == true)
          {
            var points = mesh.GetTerrainBoundaryPoints();
            var drawingData = new ContourDefinitionDrawingData();
            // One polyline holds every boundary point, since the segment-length array has a single
            // entry equal to points.Length, and it is drawn in a single color.
            drawingData.SetLineData(points, new int[] { points.Length }, new[]{new DrawingColor(200, 0,0,200)}, 1);
            // Empty label arrays, so the boundary is drawn without labels.
            drawingData.SetLabelData(new GeometryPoint[0], new char[0], new int[0], new DrawingColor[0], 2);

            // Lines are updated for the active scenario under the boundary line id, then made
            // visible under the same id.
            featureManager.UpdateContourLines(project, project.DomainDataSet.ScenarioManager.ActiveScenarioID, dtmSettingElementManager.ScalableMeshBoundaryLineId, drawingData);
            featureManager.ShowContourLines(project, dtmSettingElementManager.ScalableMeshBoundaryLineId, true);

          }
        }
        else
        {
          featureManager.RemoveContourLines(project, dtmSettingElementManager.ScalableMeshBoundaryLineId);
        }

      }

      return true;
    }

    /// <summary>
    /// Returns a new array of the same length with each X and Y converted from meters to feet, e.g.
    /// X = 1 m becomes about 3.2808 ft; the input array is left unchanged.
    /// </summary>
    private GeometryPoint[] ConvertFromMeterToFeet(GeometryPoint[] line)
    {
      GeometryPoint[] points = new GeometryPoint[line.Length];

      for (int i = 0; i < line.Length; i++)
      {
        GeometryPoint gPoint = line[i];

        GeometryPoint p = new GeometryPoint(Unit.Feet.ConvertFrom(gPoint.X, Unit.Meters),
                                            Unit.Feet.ConvertFrom(gPoint.Y, Unit.Meters));

        points[i] = p;
      }

      return points;
    }

    /// <summary>
    /// Run this after ExecuteImpl.
    /// </summary>
    /// <param name="queryApplicationState"></param>
    protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
    {
      base.OnAfterExecute(queryApplicationState);
    }
  }
}

#pragma warning restore 1591
