/*
 * Loads contour lines from a CAD drawing into the terrain model as breaklines. LoadElevationDTM
 * runs LoadContourElevationData once for polylines and once for areas, and each pass switches the
 * file's entity type and walks its entities from first to end. For each entity the elevation comes
 * from the chosen field, or from the drawing's Z when no field is set. LoadContour and
 * LoadPointString turn the entity's first part into a 3D point string, and every nonempty string
 * that passes IsLineValid is added to DTMInput.
 */
using System;
using Syrofen.RealDWG;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Bentley.Geometry;
using System.Collections;
using System.Globalization;

namespace Syrofen.TerrainExtractor.Data.Store
{
  class DemDXFContour : DemDXFFile
  {
    public DemDXFContour(Syrofen.Framework.Application.IApplicationDescription appDescription)
      : base(appDescription)
    {
    }

    public DemDXFContour() { }

    public override DemTypes Type { get { return DemTypes.DXFContour; } }

    /// <summary>
    /// Each pass runs only when the file counts at least one entity of that kind. With both kinds
    /// present, polylines are loaded first, and each pass throws on its own if it yields no valid
    /// line.
    /// </summary>
    protected override void LoadElevationDTM(IProgressIndicator progress)
    {
      if (ACADFile.LineCount > 0)
      {
        LoadContourElevationData(true, progress);
      }

      if (ACADFile.PolygonCount > 0)
      {
        LoadContourElevationData(false, progress);
      }
    }

    protected void LoadContourElevationData(bool loadPolylines, IProgressIndicator progress)
    {
      int validLineCount = 0;
      progress.AddTask(TextManager.Current["ht.LoadContourData"]);
      progress.IncrementTask();
      progress.BeginTask(this.ACADFile.LineCount);
      ACADFile.SetEntityType(loadPolylines ? ACADEntityType.Polyline : ACADEntityType.Area);
      this.ACADFile.MoveFirst();
      while (!this.ACADFile.IsEOF())
      {
        progress.IncrementStep();
        if (progress.IsAborted)
        {
          break;
        }

        double elevation = 0.0;
        if (ElevationFieldName != null)
        {
          object elevationValue = ACADFile.GetFieldValue(ElevationFieldName);

          if (elevationValue != null &&
            !Double.TryParse(elevationValue.ToString(), NumberStyles.Any,
                            CultureInfo.InvariantCulture as IFormatProvider,
                            out elevation))
          {
            // The reader must be advanced before continue, or the loop would read the same entity
            // again. An unparsable field value skips the whole entity, while a null value keeps it
            // at elevation 0.0.
            this.ACADFile.MoveNext();
            continue;
          }
        }

        DPoint3d[][] pointStrings = LoadContour(ElevationFieldName != null, elevation);

        for (int i = 0; i < pointStrings.Length; ++i)
        {
          if (pointStrings[i].Length != 0 && IsLineValid(pointStrings[i]))
          {
            DPoint3d[] pt3d = pointStrings[i];
            DTMInput.AddLinearFeature(pt3d, Bentley.Civil.DTM.DTMFeatureType.BreakLine);
            validLineCount++;
          }
        }
        this.ACADFile.MoveNext();
      }
      progress.EndTask();

      // The count covers this pass only, so a drawing whose polylines all fail throws here before
      // its areas are read.
      if (validLineCount <= 0)
      {
        throw(new System.ApplicationException(TextManager.Current["ht.TooFewContours"]));
      }
    }

    /// <summary>
    /// Returns a one-element array holding the point string of part 0 only.
    /// </summary>
    private DPoint3d[][] LoadContour(bool useElevationValue, double elevation)
    {
      Syrofen.Support.Units.Unit contourXYUnit = Syrofen.Support.Units.Unit.Feet;
      ArrayList pointStringList = ACADFile.GetPartData(0);
      DPoint3d[][] pointArray = new DPoint3d[1][];
      pointArray[0] = LoadPointString(pointStringList, useElevationValue, elevation);

      return pointArray;
    }

    private DPoint3d[] LoadPointString(ArrayList points, bool useElevationValue, double elevation)
    {
      DPoint3d[] pointString;

      if (points != null)
      {
        int pointCount = points.Count;
        pointString = new DPoint3d[pointCount];

        for (int i = 0; i < pointCount; ++i)
        {
          GeometryPoint newPoint = (GeometryPoint)points[i];
          // With a field elevation every vertex gets the same height; otherwise each vertex takes
          // ACADFile.GetPointZ().
          if (!useElevationValue)
          {
            elevation = ACADFile.GetPointZ();
          }
          pointString[i] = new DPoint3d(newPoint.X, newPoint.Y, elevation);
        }
      }
      else
      {
        // A null part yields an empty string, which the caller skips with its length check.
        pointString = new DPoint3d[0];
      }
      return pointString;
    }
  }

}
