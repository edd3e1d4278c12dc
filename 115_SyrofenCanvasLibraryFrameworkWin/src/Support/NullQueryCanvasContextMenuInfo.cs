namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
{
  /// <summary>
  /// Canvas context menu provider that simply returns null for any context menu
  /// queries.
  /// </summary>
  public class NullQueryCanvasContextMenuInfo : IQueryCanvasContextMenuInfo
  {
    #region Constructors
    public NullQueryCanvasContextMenuInfo()
    { }

    #endregion Constructors

    #region Overrides/Implementations of IQueryCanvasContextMenuInfo

    /// <summary>
    /// Returns null, not an empty array, so callers have to check for null.
    /// </summary>
    public CanvasContextMenuInfo[] QueryCanvasContextMenuInfo( CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
    {
      return null;
    }
    #endregion Overrides/Implementations of IQueryCanvasContextMenuInfo

  }
}
