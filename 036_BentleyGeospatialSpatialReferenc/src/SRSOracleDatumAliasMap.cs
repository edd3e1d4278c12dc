using Bentley.Geospatial;
using System;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  /// <summary>
  /// Oracle SRS Datum Alias Map.
  /// </summary>
  public class SRSOracleDatumAliasMap : Bentley.Geospatial.CAliasMap
  {
    /// <summary>
    /// Releases the alias map and suppresses its finalization.
    /// </summary>
    public void ReleaseDatumAliases()
    {
      // Finalization is suppressed first, so the Dispose(false) call below is the only cleanup
      // this object gets.
      GC.SuppressFinalize(this);
      this.Dispose(false);
    }
  }
}
