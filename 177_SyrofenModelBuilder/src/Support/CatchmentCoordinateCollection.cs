/*
 * Records a catchment's central point and exposes the collected catchment points as a jagged array
 * that holds a single set of 2D points.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class CatchmentCoordinateCollection
  {
    #region Private Fields
    private ModelBuilderCoordinatesList _CatchmentPoints = new ModelBuilderCoordinatesList();
    private IModelBuilderCoordinates _CentralPoint;
    #endregion

    #region Public Methods
    public void BuildCatchmentFromCentralPoint(IModelBuilderCoordinates centralPoint)
    {
      _CentralPoint = centralPoint;
      BuildPoints();
    }

    private void BuildPoints()
    { 
    }

    public GeometryPoint[][] ToChunkyPointArray()
    {
      // The outer array has exactly one element, which is whatever ToGeometryPoint2DArray returns
      // for the collected points.
      return new GeometryPoint[][] { _CatchmentPoints.ToGeometryPoint2DArray() };
    }
    #endregion
  }
}
