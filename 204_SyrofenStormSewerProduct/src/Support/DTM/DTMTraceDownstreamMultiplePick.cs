/*
 * Traces how water flows across the active terrain model from a point the user picks, then draws
 * the resulting paths as contour lines and reports whether the pick produced any path.
 * TraceDownstreamFromPoint converts the pick to physical coordinates and reads depth and terrain
 * settings from the project's DTM setting manager. Depending on which marker files exist on disk,
 * it may first add catch basin inlets to the terrain, and it runs an upstream trace, a catchment
 * boundary search or a downstream trace. The catchment branch builds a rectangular inlet footprint
 * and a terrain copy that includes inlets, then hands both to DTMCatchmentFinder. The On* methods
 * raise this class's events for callers of the multiple-pick interface.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Drawing.Domain;
using Syrofen.TerrainExtractor.Support;

using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Support.DTM
{
  public class DTMTraceDownstreamMultiplePick : IDTMTraceMultiplePick
  {
    public event EventHandler SelectionEnded;
    public event EventHandler SelectionCancelled;
    public event DTMPointSelectEventHandler PointSelected;

    private IFeatureManager m_featureManager;
    private IDomainProject m_domainProject;

    /// <summary>
    /// Inlet footprint size used by AddInletSizeToList: the length spans X and the width spans Y,
    /// in physical units.
    /// </summary>
    private double m_inletLength = 3.0;
    private double m_inletWidth = 2.0;

    public DTMTraceDownstreamMultiplePick(IFeatureManager featureManager, IDomainProject adomainproject)
    {
      m_featureManager = featureManager;
      m_domainProject = adomainproject;
    }

    public void TraceDownstreamFromPoint(GeometryPoint startPoint)
    {
      Console.WriteLine("Water Drop Trace in Multiple Pick");
      // The pick arrives in drawing coordinates; the terrain queries below need physical
      // coordinates.
      GeometryPoint startPhysicalPoint = ConvertWorldToPhysicalCoordinate(startPoint);

      // The cast requires the project to be a StormSewerProductProject; any other type throws
      // InvalidCastException.
      DTMSettingElementManager dtmManager = ((StormSewerProductProject)m_domainProject).DTMSettingElementManager;

      double minimumLowPointDepth = dtmManager.MinimumLowPointDepth;

      DTMSettingElement dtmSetting = dtmManager.GetActiveDTM();

      #region   Add inlet step by step for testing

      // When this file exists, inlet corner points for every catch basin element are added to the
      // terrain, and the new setting replaces dtmSetting, so the trace below runs on the modified
      // terrain.
      if (System.IO.File.Exists("c:\\temp\\addInletForDownTrace.txt"))
      {
        DTMCatchmentDelineation selectedCatchmentDelineation =
         new DTMCatchmentDelineation(m_domainProject.DomainDataSet, dtmSetting, null, m_domainProject);

        IDictionary<int, IList<double>> dgElsForInlets;
        IDictionary<int, GeometryPoint> centerPointsIDic = selectedCatchmentDelineation.GetCatchbasinCenterMap(dtmSetting);
        HmIDCollection inleltIDs = m_domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ElementIDs();
        IDictionary<int, IList<GeometryPoint>> inletPointsMap = selectedCatchmentDelineation.GetCatchbasinInletLocationsInTerrainModel(inleltIDs,
            dtmSetting, centerPointsIDic, out dgElsForInlets);

        IList<IList<double>> invertEles;
        IList<IList<GeometryPoint>> inletPoints = selectedCatchmentDelineation.GetInletCornerPointsToAddToTerrainModel(inleltIDs,
          inletPointsMap, dgElsForInlets, out invertEles);

        DTMSettingElement newDTMSetting =  selectedCatchmentDelineation.AddInletsToTerrainModel(inletPoints, invertEles,
         dtmSetting, dtmSetting.SourceUnit, true);

        dtmSetting = newDTMSetting;
      }
      #endregion

      // With no active DTM the method ends without raising PointSelected, so listeners get no
      // valid or invalid signal.
      if (dtmSetting != null)
      {
       // Trace downstream or upstream
        IList<GeometryPoint[]> tracePoints;
        // The presence of marker files picks the mode: upstream trace first, then catchment
        // boundary, and the downstream trace otherwise.
        if (System.IO.File.Exists("c:\\temp\\up.txt"))
        {
          tracePoints = dtmSetting.GetTraceUpstreamPoints(startPhysicalPoint, minimumLowPointDepth);
        }
        else if (System.IO.File.Exists("c:\\temp\\cat.txt"))
        {
          tracePoints = GetCatchmentBoundary(startPhysicalPoint, dtmSetting, minimumLowPointDepth);
        }
        else
        {
          tracePoints = dtmSetting.GetTraceDownstreamPoints(startPhysicalPoint, minimumLowPointDepth);
        }

        if (tracePoints != null && tracePoints.Count > 0)
        {
          ContourDefinitionDrawingData cdd = new ContourDefinitionDrawingData();

          int[] colors;
          DrawingColor[] dColors;
          // Flattens the list of paths into one point array plus the colour arrays that
          // SetLineData needs.
          GeometryPoint[] tps = DTMSettingElement.GetDrawingDisplayGeometryPoints(tracePoints,
              new DrawingColor(255, 0, 0, 255), null, default(DrawingColor), null, null,
              default(DrawingColor), default(DrawingColor), 2, out colors, out dColors);

          cdd.SetLineData(tps, colors, dColors, 1.0);
          // Empty label arrays, so the trace is drawn with no labels.
          cdd.SetLabelData(new GeometryPoint[] { }, new char[] { }, new int[] { }, new DrawingColor[] { }, 2.0);

          // A new path id is recorded on the setting and keys the contour lines, which must be
          // updated before they are shown under the same id.
          int nextDownStreamPathID = DTMSettingElement.NextDownstreamTracePathId();

          dtmSetting.DownstreamTracePathIdList.Add(nextDownStreamPathID);

          m_featureManager.UpdateContourLines(m_domainProject, m_domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID,
           nextDownStreamPathID, cdd);
          m_featureManager.ShowContourLines(m_domainProject, nextDownStreamPathID, true);

          // A point counts as valid only if the trace returned at least one path; a null or empty
          // result reports false.
          OnDTMPointSelected(true);
        }
        else
        {
          OnDTMPointSelected(false);
        }
      }
    }

    public void OnSelectionEnded()
    {
      // The application is told that interactive mode ended before the SelectionEnded subscribers
      // run.
      m_domainProject.ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeEnded);
      if (SelectionEnded != null)
      {
        SelectionEnded(this, EventArgs.Empty);
      }
    }

    public void OnSelectionCancelled()
    {
      if (SelectionCancelled != null)
      {
        SelectionCancelled(this, EventArgs.Empty);
      }
    }

    public void OnDTMPointSelected(bool isValidPoint)
    { 
      if(PointSelected != null)
      {
        // Handlers receive only the event args, with no sender.
        PointSelected(new DTMPointSelectEventArgs(isValidPoint));
      }
    }

    /// <summary>
    /// Returns null when the start point has no valid surface elevation or the upstream trace finds
    /// nothing; otherwise returns the boundary from DTMCatchmentFinder, searched on a terrain that
    /// includes the inlet footprints.
    /// </summary>
    private IList<GeometryPoint[]> GetCatchmentBoundary(GeometryPoint startPhysicalPoint, DTMSettingElement dtmSetting,
     double minimumLowPointDepth)
    {
      DateTime t1 = DateTime.Now;

      object civilDTM = dtmSetting.GetCivilDTMObject();

      bool isValidElevation;

      double elevation = dtmSetting.GetSurfaceElevation(startPhysicalPoint.X, startPhysicalPoint.Y,
       out isValidElevation);
      if (!isValidElevation)
      {
        return null;
      }

      IList<GeometryPoint> inletP = AddInletSizeToList(startPhysicalPoint.X, startPhysicalPoint.Y);
      TRexCoreClient trexClient = new TRexCoreClient();
      trexClient.ApplicationModel = m_domainProject.ProjectManager.ApplicationModel;

      // These lists are static on DTMCatchmentFinder, so the terrain copy receives everything they
      // already hold plus this inlet.
      DTMCatchmentFinder.InletList.Add(inletP);
      // One elevation per footprint corner, all equal to the surface elevation at the pick, so the
      // inlet is set at ground level.
      IList<double> elevs = new List<double>(4);
      for (int i = 0; i < 4; i++)
      {
        elevs.Add(elevation);
      }

      DTMCatchmentFinder.InletElevationList.Add(elevs);

      // The terrain object returned here backs DTMForTrace, the terrain the catchment finder
      // searches.
      Object trexDTM = trexClient.CopyDTMAndSetGroundElevationForInlets(
       DTMCatchmentFinder.InletList, DTMCatchmentFinder.InletElevationList, civilDTM,
        dtmSetting.SourceUnit, true, false);

      DateTime t2 = DateTime.Now;
      TimeSpan ts = t2 - t1;
      System.Console.WriteLine("terrain model time:   " + ts.ToString());

      // The upstream trace runs on the original terrain, not on the copy with inlets, and its
      // first path sets the width direction; a null or empty result returns null.
      IList<GeometryPoint[]>  tracePoints = dtmSetting.GetTraceUpstreamPoints(startPhysicalPoint, minimumLowPointDepth);
      if (tracePoints == null || tracePoints.Count == 0)
      {
        return null;
      }

      // The footprint is rebuilt around the same centre to measure its width against the upstream
      // direction.
      IList<GeometryPoint> points = AddInletSizeToList(startPhysicalPoint.X, startPhysicalPoint.Y);
      // The line from the inlet centre to the last point of the first upstream path defines the
      // flow direction.
      GeometryPoint[] usPoints = tracePoints[0];
      double inletWidth = FindInletWidthPerpendicularToUpstreamLine(startPhysicalPoint,
       usPoints[usPoints.Length - 1], points);

      DTMSettingElement DTMForTrace = new DTMSettingElement(dtmSetting.ApplicationModel,
       trexDTM , dtmSetting.SourceUnit);

      DTMCatchmentFinder catchmentFinder = new DTMCatchmentFinder(DTMForTrace);
      CatchmentDelineationSetting cdSetting = GetCatchmentDelineationSetting();

      return catchmentFinder.GetCatchmentBoundaryForInletLocation(startPhysicalPoint, inletWidth,
       tracePoints, cdSetting);

    }

    /// <summary>
    /// Copies the catchment search parameters from the project's DTM manager into a new setting
    /// object for each call.
    /// </summary>
    private CatchmentDelineationSetting GetCatchmentDelineationSetting()
    {
      DTMSettingElementManager dtmManager =
      ((StormSewerProductProject)m_domainProject).DTMSettingElementManager;

      CatchmentDelineationSetting cdSetting = new CatchmentDelineationSetting();

      cdSetting.SearchStep = dtmManager.SearchStep;
      cdSetting.AngleStep= dtmManager.AngleStep;
      cdSetting.DistanceBetween2PointsToStopSearch = dtmManager.DistanceDifferenceToStopSearch;
      cdSetting.MinimumLowPointDepthForDownstreamTrace = dtmManager.CatchmentDelineationMinimumLowPointDepth;
      cdSetting.GapToleranceBetweenCatchments = dtmManager.GapTolerance;
      cdSetting.MaxPerpendicularDistanceInSimplifyBoundary =
       dtmManager.MaxPerpendicularDistanceInSimplifyBoundary;
      cdSetting.RunSimplifyBoundary = dtmManager.RunBoundarySimplify;

      cdSetting.BendAngleToReduceStep = dtmManager.BendAngleToReduceStep;
     return cdSetting;
    }

    /// <summary>
    /// Static, so it is shared by every instance; it starts at 3000 and only NextDownstreamPathID
    /// changes it.
    /// </summary>
    private static int m_nextDownstreamPathId = 3000;

    /// <summary>
    /// Returns the four corners, in order: lower-left, upper-left, upper-right and lower-right.
    /// Example: centre (10, 20) with length 3 and width 2 gives (8.5, 19), (8.5, 21), (11.5, 21)
    /// and (11.5, 19).
    /// </summary>
    private List<GeometryPoint> AddInletSizeToList(double x, double y)
    {
      List<GeometryPoint> points = new List<GeometryPoint>(4);
      double newX = x - m_inletLength / 2.0;
      double newY = y - m_inletWidth / 2.0;
      GeometryPoint NewPoint = new GeometryPoint(newX, newY);
      points.Add(NewPoint);

      newX = x - m_inletLength / 2.0;
      newY = y + m_inletWidth / 2.0;
      NewPoint = new GeometryPoint(newX, newY);
      points.Add(NewPoint);

      newX = x + m_inletLength / 2.0;
      newY = y + m_inletWidth / 2.0;
      NewPoint = new GeometryPoint(newX, newY);
      points.Add(NewPoint);

      newX = x + m_inletLength / 2.0;
      newY = y - m_inletWidth / 2.0;
      NewPoint = new GeometryPoint(newX, newY);
      points.Add(NewPoint);

      return points;
    }

    /// <summary>
    /// Sums the distances of opposite corners (0 and 2, then 1 and 3) to the line through the
    /// centre and upperP, and returns the larger sum. Example: the 3-by-2 footprint at (0, 0) with
    /// upperP (10, 0) gives 1 + 1 = 2 for both pairs, so 2; with upperP (0, 10), each corner is 1.5
    /// away, so 3.
    /// </summary>
    private double FindInletWidthPerpendicularToUpstreamLine(GeometryPoint inletCenterP,
     GeometryPoint upperP , IList<GeometryPoint> inletPoints)
    {
      LineSimplifier lineSimplifier = new LineSimplifier();

      double d1 = lineSimplifier.GetDistanceToLine(inletCenterP, upperP, inletPoints[0]);
      double d2 = lineSimplifier.GetDistanceToLine(inletCenterP, upperP, inletPoints[1]);
      double d3 = lineSimplifier.GetDistanceToLine(inletCenterP, upperP, inletPoints[2]);
      double d4 = lineSimplifier.GetDistanceToLine(inletCenterP, upperP, inletPoints[3]);

      double inletWidth1 = d1 + d3;
      double inletWidth2 = d2 + d4;

      if(inletWidth1 > inletWidth2)
      {
        return inletWidth1;
      }
      else
      {
        return inletWidth2;
      }
    }

    private int NextDownstreamPathID()
    {
      // Returns the current value and then advances it, so the first call gives 3000 and the next
      // gives 3001.
      int newValue = m_nextDownstreamPathId;
      m_nextDownstreamPathId++;
      return newValue;
    }

    private GeometryPoint ConvertWorldToPhysicalCoordinate(GeometryPoint drawingCoordinate)
    {
      // A project that is not graphical, or that has no drawing, gets the point back unchanged.
      IGraphicalProject gProject = (m_domainProject as IGraphicalProject);
      if (gProject == null || gProject.Drawing == null)
      {
        return drawingCoordinate;
      }

      return gProject.Drawing.ConvertWorldToPhysicalCoordinate(drawingCoordinate);
    }
  }
}
