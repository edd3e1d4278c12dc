using System;
using System.Resources;

namespace Syrofen.Support.Support
{
  /// <summary>
  /// A placeholder resource manager that returns no strings and no objects.
  /// </summary>
  internal class NullResourceManager : System.Resources.ResourceManager
  {
    internal NullResourceManager()
    {
    }

    /// <summary>
    /// Every lookup yields null, so callers must cope with a missing string or object themselves.
    /// </summary>
    public override string GetString(string labelkey)
    {
      return null;
    }

    public override Object GetObject(string resourcekey)
    {
      return null;
    }
  }
}
