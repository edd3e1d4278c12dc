using Bentley.Geospatial;
using System;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  /// <summary>
  /// Oracle SRS CRS Alias Map.
  /// </summary>
  public class SRSOracleCoordinateReferenceSystemAliasMap : CAliasMap
  {
    /// <summary>
    /// Releases the alias map and suppresses its finalization.
    /// </summary>
    public void ReleaseCrsAliases()
    {
      // Finalization is suppressed first, so the Dispose(false) call below is the only cleanup
      // this object gets.
      GC.SuppressFinalize(this);
      this.Dispose(false);
    }
  }
}
