namespace Syrofen.DesignSynchronizer.Support
{
  /// <summary>
  /// Builds the final temporary file name from an intermediate one.
  /// </summary>
  internal delegate string GetTempFileNameDelegate(string fileName);
}
