using Bentley.Geospatial;
using System;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  /// <summary>
  /// Oracle SRS Ellipsoid Alias Map.
  /// </summary>
  public class SRSOracleEllipsoidAliasMap : Bentley.Geospatial.CAliasMap
  {
    /// <summary>
    /// Releases the alias map and suppresses its finalization.
    /// </summary>
    public void ReleaseEllipsoidAliases()
    {
      // Finalization is suppressed first, so the Dispose(false) call below is the only cleanup
      // this object gets.
      GC.SuppressFinalize(this);
      this.Dispose(false);
    }
  }
}
