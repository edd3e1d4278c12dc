using Bentley.Civil.DTM;
using Bentley.Civil.MX.ModelFile;

internal partial class TriangulationConverters
{
  /// <summary>
  /// A terrain model of the triangulation string's points, triangulated.
  /// </summary>
  public static DTM DTMImport (TriangulationString triString)
  {
    DTM dtm = new DTM ();
    dtm.AddPoints (triString.ToDPoint3dArray ());
    dtm.Triangulate ();
    return dtm;
  }

  /// <summary>
  /// Saves the terrain model's triangulation into the triangulation string.
  /// </summary>
  public static void DTMExport (TriangulationString triString, DTM dtm)
  {
    triString.SaveTriangulation (dtm.ExternalHandle);
  }
}
