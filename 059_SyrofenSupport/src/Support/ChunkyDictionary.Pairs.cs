using System.Collections.Generic;

namespace Syrofen.Support.Support {
  /// <summary>
  /// The key/value pair members of ICollection that the other half of ChunkyDictionary leaves out.
  /// </summary>
  public partial class ChunkyDictionary<TKey, TValue> {
    public bool Contains(KeyValuePair<TKey, TValue> item) {
      TValue value;
      return this.TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
      foreach (KeyValuePair<TKey, TValue> item in this) {
        array[arrayIndex++] = item;
      }
    }
  }
}
