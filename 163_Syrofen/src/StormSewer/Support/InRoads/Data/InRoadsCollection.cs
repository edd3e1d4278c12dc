using System;
using System.Collections;
using System.Reflection;

namespace Syrofen.StormSewer.Support.InRoads.Data {
    /// <summary>
    /// Extension to the hashtable to allow for a more strongly typed collection without changing syntax.
    /// General reason for doing so is to tie hashtables to indexkeys.
    /// </summary>
    [DefaultMember("Item")]
    public class InRoadsCollection<T1, T2> : Hashtable {
		  /// <summary>
		  /// Keys compare case-insensitively by ordinal, so "Channels" and "channels" are the same
		  /// key and adding both throws.
		  /// </summary>
		  public InRoadsCollection() : base(StringComparer.OrdinalIgnoreCase) {}

		  /// <summary>
		  /// Typed overload only; the inherited untyped Add and indexer stay reachable and do not
		  /// check T1 or T2.
		  /// </summary>
		  public void Add(T1 key, T2 val) {
			    base.Add(key, val);
		  }
    }
}
