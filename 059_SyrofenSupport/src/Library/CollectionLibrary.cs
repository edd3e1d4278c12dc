using System.Collections;

namespace Syrofen.Support.Library
{
  /// <summary>
  /// Copies of collections as arrays.
  /// </summary>
  public sealed class CollectionLibrary
  {
    private CollectionLibrary()
    {
    }

    public static object[] ToObjectArray(ICollection acollection)
    {
      object[] rgobject = new object[acollection.Count];
      acollection.CopyTo(rgobject, 0);
      return rgobject;
    }

    /// <summary>
    /// The items must be strings.
    /// </summary>
    public static string[] ToStringArray(ICollection acollection)
    {
      string[] rgstring = new string[acollection.Count];
      acollection.CopyTo(rgstring, 0);
      return rgstring;
    }
  }
}
