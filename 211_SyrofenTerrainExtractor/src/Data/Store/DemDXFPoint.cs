/*
 * Loads the point entities of a CAD drawing as terrain spot points. LoadPointElevationData walks
 * every point entity and takes X and Y from its location. Z comes either from the drawing or from
 * the chosen elevation field. The valid points are collected and added to DTMInput in one call.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Bentley.Geometry;
using System.Globalization;

namespace Syrofen.TerrainExtractor.Data.Store
{
  class DemDXFPoint : DemDXFFile
  {
    public DemDXFPoint(Syrofen.Framework.Application.IApplicationDescription appDescription)
      : base(appDescription)
    {
    }

    public DemDXFPoint() { }

    public override DemTypes Type
    {
      get { return DemTypes.DXFPoint; }
    }

    protected override void LoadElevationDTM(IProgressIndicator progress)
    {
        LoadPointElevationData(progress);
    }

    protected void LoadPointElevationData(IProgressIndicator progress)
    {
      int validPointCount = 0;
      progress.AddTask(TextManager.Current["ht.LoadPointData"]);
      progress.IncrementTask();
      progress.BeginTask(this.ACADFile.PointCount);
      this.ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Point);
      // The array is sized for every point, and valid points are packed at the front by
      // validPointCount, so it is trimmed afterwards. For example, 10 points with 2 unparsable
      // field values leave 8 points in a new 8-element array.
      DPoint3d[] points = new DPoint3d[this.ACADFile.PointCount];

      ACADFile.MoveFirst();
      while(!this.ACADFile.IsEOF())
      {
        progress.IncrementStep();
        if (progress.IsAborted)
        {
          break;
        }
        GeometryPoint pointLoc = this.ACADFile.GetPointLocation();

        bool validPoint = false;
        double elevation = 0.0;

        // A null name means the field list's Z entry was chosen, so the drawing's own Z is used
        // and the point is always kept.
        if (ElevationFieldName == null)
        {
          elevation = this.ACADFile.GetPointZ();
          validPoint = true;
        }
        else
        {
          object elevationValue = this.ACADFile.GetFieldValue(ElevationFieldName);
          // A null field value leaves validPoint false, so that point is dropped.
          if (elevationValue != null)
          {
            validPoint = Double.TryParse(elevationValue.ToString(), NumberStyles.Any,
                                          CultureInfo.InvariantCulture as IFormatProvider,
                                          out elevation);
          }
          
        }
        if (validPoint)
        {
          points[validPointCount] = new DPoint3d(pointLoc.X, pointLoc.Y, elevation);
          validPointCount++;
        }
        this.ACADFile.MoveNext();
      }

      // On abort nothing is added to the model, but the count check below still runs.
      if (!progress.IsAborted)
      {
        // resize points array if a node has an invalid elevation
        if (points.Length != validPointCount)
        {
          DPoint3d[] tempPoint = new DPoint3d[validPointCount];
          System.Array.Copy(points, 0, tempPoint, 0, validPointCount);
          points = tempPoint;
        }
        if (points.Length != 0)
        {
          this.DTMInput.AddPoints(points);
        }
      }
      progress.EndTask();

      if (validPointCount <= 2) // 3 or more points are needed to produce a surface
      {
        // The message chosen depends on whether a data source clipper is set.
        string message = HasDataSourceClipper() ? "ht.TooFewNodes" : "ht.TooFewNodesNoDataSourceClipper";
        throw (new System.ApplicationException(TextManager.Current[message]));
      }
    }
  }

}
