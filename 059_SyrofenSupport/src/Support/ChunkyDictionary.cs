/*
 * A dictionary that spreads its entries over many small inner Dictionary instances, so that no
 * single one grows past LargeObjectHeapItemsThreshold entries. A key's hash picks a slot in an
 * array whose size is fixed at construction. Each slot holds a list of inner dictionaries, and a
 * new inner dictionary is appended when every existing one in that slot is full. Lookups, removal
 * and the indexer search only the key's slot, while Count, the enumerators and the Keys/Values
 * views walk every slot in array order. While an enumerator is positioned on an item, the whole
 * dictionary reports read-only, so Add, Remove and the indexer setter throw
 * InvalidOperationException inside a foreach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syrofen.Support.Support {
  ///<summary>
  /// Wrapper class for various .NET Dictionary collections that circumvents 
  /// problems that arise from making very large collections.  
  /// 
  /// A dictionary with 500,000 entries and a 1000 item Large Object Heap 
  /// limit will allocate 500 wrappers, and each of those will have a 
  /// Dictionary that itself will allocate 1000 items.
  /// for enumeration across large data sets (old dictionary wasn't a problem 
  /// for adding and accessing)
  ///</summary>
  [DebuggerTypeProxy(typeof(ChunkyDictionaryProxy<,>))]
  [DebuggerDisplay("Count = {Count}")]
  public partial class ChunkyDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable, IDictionary, ICollection {
    public static readonly int LargeDefaultCapacity = 500000;
    /// <summary>
    /// Caps the entries per inner dictionary and divides the expected size to give the slot count.
    /// Every inner dictionary is created with this capacity, so it does not need to grow until it
    /// is full.
    /// </summary>
    public static readonly int LargeObjectHeapItemsThreshold = 1000;

    /// <summary>
    /// Slot array indexed by GetDictionaryIndex. Its length is set by PreSize and does not change,
    /// even in Clear. A slot stays null until a key lands in it and goes back to null once Remove
    /// empties it, so a non-null slot holds at least one inner dictionary, which the enumerators'
    /// list[0] relies on.
    /// </summary>
    private List<IDictionary<TKey, TValue>>[] dictionaries = null;
    private int capacity;
    /// <summary>
    /// Shared by every enumerator and Keys/Values view of this instance. It is set true while one
    /// of them is positioned on an item, and set false at the start of MoveNext, on Reset and on
    /// Dispose.
    /// </summary>
    private bool readOnly = false;

    /// <summary>
    /// expectedSize only sets the slot count and is not a limit. For 500000 it gives 500 slots; if
    /// 600000 keys spread evenly over them, each slot holds 1200 entries in two inner dictionaries
    /// of 1000 and 200.
    /// </summary>
    public ChunkyDictionary(int expectedSize) {
      capacity = expectedSize;
      this.PreSize();
    }

    /// <summary>
    /// Reports how entries are chunked: totalDics counts inner dictionaries across all slots,
    /// listCountWithMoreThanOneDic counts slots that overflowed into a second dictionary, and
    /// largestListCount is the longest list. Empty slots are skipped, so a new instance reports 0,
    /// 0, 0.
    /// </summary>
    public void GetStatistics(out int totalDics, out int listCountWithMoreThanOneDic, out int largestListCount) {
      totalDics = 0;
      listCountWithMoreThanOneDic = 0;
      largestListCount = 0;
      for (int i = 0; i < this.dictionaries.Length; i++) {
        List<IDictionary<TKey, TValue>> list = this.dictionaries[i];
        if (list != null) {
          totalDics += list.Count;          
          if (list.Count > 1) { 
            listCountWithMoreThanOneDic++;
          }
          largestListCount = Math.Max(largestListCount, list.Count);
        }
      }
    }

    /// <summary>
    /// Puts the entry into the last inner dictionary of its slot that still has room, scanning from
    /// the end. When all are full, it appends a new one.
    /// </summary>
    public void Add(TKey key, TValue value) {
      if (this.IsReadOnly) {
        throw new InvalidOperationException();
      }
      int index = this.GetDictionaryIndex(key);
      if (this.dictionaries[index] == null) {
        InitializeBucket(index);
      }
      var mainDictionaryList = this.dictionaries[index];
      // The explicit search is needed only when the key could sit in a different inner dictionary
      // than the one receiving it. With a single non-full dictionary, that dictionary's own Add
      // throws ArgumentException on a duplicate.
      if ((mainDictionaryList.Count > 1 || mainDictionaryList[0].Count >= LargeObjectHeapItemsThreshold) && this.ContainsKey(key)) {  //Dictionary.Add requires unique key per item, mimic that requirement
        throw new ArgumentException();
      }
      IDictionary<TKey, TValue> secondaryDictionary = null;
      for (int i = mainDictionaryList.Count - 1 ; i >= 0; i--) {
        if (mainDictionaryList[i].Count < LargeObjectHeapItemsThreshold) {
          secondaryDictionary = mainDictionaryList[i];
          break;
        }
      }
      // Example: a slot holding one full dictionary of 1000 entries finds no room above, so a
      // second dictionary is created and the key becomes its first entry.
      if(secondaryDictionary == null) {
        secondaryDictionary = new Dictionary<TKey, TValue>(LargeObjectHeapItemsThreshold);
        mainDictionaryList.Add(secondaryDictionary);
      }
      secondaryDictionary.Add(key, value);
    }

    /// <summary>
    /// Only the key's slot is searched, one inner dictionary at a time, so the cost grows with the
    /// number of inner dictionaries in that slot, not with the total entry count.
    /// </summary>
    public bool ContainsKey(TKey key) {
      int index = this.GetDictionaryIndex(key);
      var list = this.dictionaries[index];
      if (list == null) {
        return false;
      }
      for (int i = 0; i < list.Count; i++) {
        if (list[i].ContainsKey(key)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns a live view over the dictionary rather than a copy; each access builds a new view
    /// whose selector takes the key from each entry.
    /// </summary>
    public ICollection<TKey> Keys {
      get { 
        ChunkyDictionaryCollection<TKey>.GetCollectionItemDelegate keyDelegate = (val) => val.Key;
        return new ChunkyDictionaryCollection<TKey>(this, keyDelegate);
      }
    }

    /// <summary>
    /// Removes the key from the first inner dictionary holding it. An inner dictionary left empty
    /// is dropped from the list, and a list left empty sets the slot back to null.
    /// </summary>
    public bool Remove(TKey key) {
      if (this.IsReadOnly) {
        throw new InvalidOperationException();
      }
      int index = this.GetDictionaryIndex(key);
      var list = this.dictionaries[index];
      if (list == null) {
        return false;
      }
      for (int i = 0; i < list.Count; i++) {
        if (list[i].Remove(key)) {
          if (list[i].Count == 0) {
            list.RemoveAt(i);
            if (list.Count == 0) {
              this.dictionaries[index] = null;
            }
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns on the first inner dictionary in the slot that has the key; value is default(TValue)
    /// whenever false is returned.
    /// </summary>
    public bool TryGetValue(TKey key, out TValue value) {
      int index = this.GetDictionaryIndex(key);
      var list = this.dictionaries[index];
      if (list == null) {
        value = default(TValue);
        return false;
      }
      for (int i = 0; i < list.Count; i++) {
        if (list[i].TryGetValue(key, out value)) {
          return true;
        }
      }
      value = default(TValue);
      return false;
    }

    /// <summary>
    /// Same live view as Keys, with a selector that yields each entry's value.
    /// </summary>
    public ICollection<TValue> Values {
      get {
        ChunkyDictionaryCollection<TValue>.GetCollectionItemDelegate valueDelegate = (val) => val.Value;
        return new ChunkyDictionaryCollection<TValue>(this, valueDelegate);
      }
    }

    public TValue this[TKey key] {
      // With exactly one inner dictionary in the slot, its indexer is used directly and throws
      // KeyNotFoundException itself on a miss. An empty slot or a slot with several dictionaries
      // goes through TryGetValue.
      get {
        int index = this.GetDictionaryIndex(key);
        var list = this.dictionaries[index];
        if (list != null && list.Count == 1) {
          return list[0][key];
        }
        TValue value;
        if (!this.TryGetValue(key, out value)) {
          throw new KeyNotFoundException();
        }
        return value;
      }
      // Replaces the value in whichever inner dictionary already holds the key; otherwise it
      // stores the entry in the last one with room.
      set {
        if (this.IsReadOnly) {
          throw new InvalidOperationException();
        }
        int index = this.GetDictionaryIndex(key);
        if (this.dictionaries[index] == null) {
          this.InitializeBucket(index);
        }
        var mainDictList = this.dictionaries[index];
        // A single inner dictionary is the home for the key when it holds the key or still has
        // room.
        if (mainDictList.Count == 1 && (mainDictList[0].Count < LargeObjectHeapItemsThreshold || mainDictList[0].ContainsKey(key))) { //no existing key, no prexsiting collisions
          mainDictList[0][key] = value;
          return;
        }
        // With several inner dictionaries, the key may live in any of them, so all are checked
        // before a new entry is made; this keeps one key from being stored twice.
        for (int i = 0; i < mainDictList.Count; i++) {
          if (mainDictList[i].ContainsKey(key)) {
            mainDictList[i][key] = value;
            return;
          }
        }
        for (int i = mainDictList.Count - 1; i >= 0; i--) {          
          if (mainDictList[i].Count < LargeObjectHeapItemsThreshold) {
            mainDictList[i][key] = value;
            return;
          }
        }
        // Reached only when every inner dictionary in the slot is full and none has the key; Add
        // repeats the search and then appends a new inner dictionary.
        this.Add(key, value);
      }
    }

    public void Add(KeyValuePair<TKey, TValue> item) {
      this.Add(item.Key, item.Value);
    }

    /// <summary>
    /// Drops every slot but keeps the array, so the slot count and the mapping from key to slot
    /// stay the same for later inserts.
    /// </summary>
    public void Clear() {
      for (int i = 0; i < this.dictionaries.Length; i++) {
        if (this.dictionaries[i] != null) {
          this.dictionaries[i] = null;
        }
      }
    }

    /// <summary>
    /// Recomputed on each call by summing the inner dictionaries' counts, at one step per slot plus
    /// one per inner dictionary; CopyTo and the debugger proxy call it before enumerating.
    /// </summary>
    public int Count {
      get {
        int count = 0;
        for (int i = 0; i < this.dictionaries.Length; i++) {
          if (this.dictionaries[i] != null) {
            var list = this.dictionaries[i];
            for (int j = 0; j < list.Count; j++) {
              count += list[j].Count; 
            }            
          }
        }
        return count;
      }
    }

    public bool IsReadOnly { get { return this.readOnly; } }

    public bool Remove(KeyValuePair<TKey, TValue> item) {
      return this.Remove(item.Key);
    }

    /// <summary>
    /// Each call returns a new enumerator that walks the slots in array order and each slot's
    /// dictionaries in list order, so the order follows the hash slots, not the insertion order.
    /// </summary>
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
      return new ChunkyDictionaryEnumerator(this);
    }

    /// <summary>
    /// Non-generic enumeration uses the same enumerator, whose non-generic Current yields a
    /// DictionaryEntry instead of a KeyValuePair.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      IEnumerator<KeyValuePair<TKey, TValue>> retVal = this.GetEnumerator();
      return retVal;
    }

    /// <summary>
    /// The slot count is capacity divided by the threshold, rounded down, with a floor of one:
    /// 500000 gives 500 slots, while 999, zero or a negative size gives a single slot.
    /// </summary>
    private void PreSize() {
      int bucketCount = this.capacity / LargeObjectHeapItemsThreshold;
      this.dictionaries = new List<IDictionary<TKey, TValue>>[Math.Max(bucketCount, 1)];
    }

    /// <summary>
    /// Taking the remainder first keeps the value inside (-Length, Length), so Math.Abs cannot
    /// overflow. Example: hash -2501 with 500 slots gives -1, then slot 1. A null reference key
    /// throws NullReferenceException at GetHashCode.
    /// </summary>
    private int GetDictionaryIndex(TKey key) {
      int hash = key.GetHashCode();
      return Math.Abs(hash % this.dictionaries.Length);
    }

    /// <summary>
    /// The list starts with capacity one because a slot normally needs a single inner dictionary.
    /// </summary>
    private void InitializeBucket(int index) {
      this.dictionaries[index] = new List<IDictionary<TKey,TValue>>(1);
      this.dictionaries[index].Add(new Dictionary<TKey, TValue>(LargeObjectHeapItemsThreshold));
    }

    /// <summary>
    /// Reads the dictionary's private slot array on every step and raises its readOnly flag while
    /// positioned on an item, so the structure cannot change under it.
    /// </summary>
    private class ChunkyDictionaryEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>, IDictionaryEnumerator {
      private int currentIndexInBucket;
      private int currentDictionaryIndex = 0;
      private IEnumerator<KeyValuePair<TKey, TValue>> currentEnumerator = null;
      private ChunkyDictionary<TKey, TValue> dictionary;

      internal ChunkyDictionaryEnumerator(ChunkyDictionary<TKey, TValue> dictionary) {
        this.dictionary = dictionary;
      }

      public KeyValuePair<TKey, TValue> Current { get { return this.currentEnumerator.Current; } }

      public void Dispose() { this.dictionary.readOnly = false; }

      object System.Collections.IEnumerator.Current { get { return this.Entry; } }

      /// <summary>
      /// The first call, or any call after currentEnumerator was cleared, starts on the first inner
      /// dictionary of the first non-null slot. When an inner enumerator runs out, the next
      /// dictionary in the same slot is tried, then the following slots. Example: slots [null,
      /// {a,b}, null, {c}+{d}] yield a, b, c, d, then false.
      /// </summary>
      public bool MoveNext() {
        // Cleared first so that a call which ends the enumeration leaves the dictionary writable.
        this.dictionary.readOnly = false;
        if (this.currentEnumerator == null) {
          this.currentDictionaryIndex = 0;
          this.currentIndexInBucket = 0;
          while (this.currentDictionaryIndex < this.dictionary.dictionaries.Length) {
            var list = this.dictionary.dictionaries[this.currentDictionaryIndex];
            if (list != null) {
              this.currentEnumerator = list[0].GetEnumerator();
              break;
            }
            this.currentDictionaryIndex++;
          }
          if (this.currentEnumerator == null) {
            return false;
          }
        }
        bool retVal = this.currentEnumerator.MoveNext();
        if (!retVal) {
          do {
            var list = this.dictionary.dictionaries[this.currentDictionaryIndex];
            if (list != null) {
              if (++this.currentIndexInBucket < list.Count) {
                this.currentEnumerator = list[this.currentIndexInBucket].GetEnumerator();
                if (this.currentEnumerator.MoveNext()) {
                  this.dictionary.readOnly = true;
                  return true;
                }
              }
            }
            this.currentDictionaryIndex++;
            // -1 makes the pre-increment above land on the first inner dictionary of the next
            // non-null slot.
            this.currentIndexInBucket = -1;
            this.currentEnumerator = null;
          } while (this.currentDictionaryIndex < this.dictionary.dictionaries.Length);
          return false;
        }
        this.dictionary.readOnly = true;
        return true;
      }

      /// <summary>
      /// The null enumerator makes the next MoveNext search again for the first non-null slot.
      /// </summary>
      public void Reset() {
        this.currentIndexInBucket = -1;
        this.currentDictionaryIndex = 0;
        this.currentEnumerator = null;
        this.dictionary.readOnly = false;
      }

      /// <summary>
      /// This is also what the non-generic Current returns.
      /// </summary>
      public DictionaryEntry Entry {
        get { return new DictionaryEntry(this.currentEnumerator.Current.Key, this.currentEnumerator.Current.Value); }
      }

      public object Key {
        get { return this.currentEnumerator.Current.Key; }
      }

      public object Value {
        get { return this.currentEnumerator.Current.Value; }
      }
    }

    /// <summary>
    /// One class is both the collection and its enumerator, with the same slot walk as
    /// ChunkyDictionaryEnumerator; entries are read from the live dictionary on demand and nothing
    /// is copied.
    /// </summary>
    private class ChunkyDictionaryCollection<T> : ICollection<T>, IEnumerator<T>, ICollection {
      private int currentIndexInBucket;
      private int currentDictionaryIndex = 0;
      private IEnumerator<KeyValuePair<TKey, TValue>> currentEnumerator = null;
      private ChunkyDictionaryCollection<T>.GetCollectionItemDelegate valueDelegate;
      private ChunkyDictionary<TKey, TValue> dictionary;

      internal delegate T GetCollectionItemDelegate(KeyValuePair<TKey, TValue> val);

      internal ChunkyDictionaryCollection(ChunkyDictionary<TKey, TValue> dictionary, ChunkyDictionaryCollection<T>.GetCollectionItemDelegate valueDelegate) {
        this.dictionary = dictionary;
        this.valueDelegate = valueDelegate;
      }

      /// <summary>
      /// Delegates to the dictionary, so each call recounts all slots.
      /// </summary>
      public int Count { get { return this.dictionary.Count; } }

      public System.Collections.IEnumerator GetEnumerator() {
        // Each call returns a fresh instance with its own position, so loops do not share one.
        // Keys and Values build a new instance on every access.
        return new ChunkyDictionaryCollection<T>(this.dictionary, this.valueDelegate);
      }

      public bool IsSynchronized {
        get { return true; }
      }

      /// <summary>
      /// SyncRoot is this view instance, and Keys and Values build a new view on every access.
      /// </summary>
      public object SyncRoot {
        get { return this; }
      }

      public void CopyTo(Array array, int index) {
        //this is a trivial implementation, should check for compatible element types and such but it prevents a full copy of the array in memory
        if (array == null) {
          throw new ArgumentNullException();
        }
        if (index < 0) {
          throw new ArgumentOutOfRangeException();
        }
        if (array.Rank > 1) {
          throw new ArgumentException();
        }
        if(index >= array.Length) {
          return;  //just do nothing instead of throwing ArgumentException
        }
        // Copying stops at whichever comes first, the end of the array or the last entry. Example:
        // array length 10, index 8 and 5 entries give length 10, so items go to positions 8 and 9
        // only.
        int length = Math.Min(array.Length, index + this.Count);
        int current = index;
        // foreach binds to the public non-generic GetEnumerator here, so each item arrives as
        // object and SetValue checks it against the array's element type.
        foreach(var item in this) {
          if (current == length) {
            break;
          }
          array.SetValue(item, current++);
        }
      }

      public bool IsReadOnly { get { return this.dictionary.IsReadOnly; } }

      /// <summary>
      /// The view cannot change the dictionary; Add, Remove and Clear all throw
      /// NotSupportedException.
      /// </summary>
      public void Add(T item) {
        throw new NotSupportedException();
      }

      public bool Remove(T item) {
        throw new NotSupportedException();
      }

      public void Clear() {
        throw new NotSupportedException();
      }

      IEnumerator<T> IEnumerable<T>.GetEnumerator() {
        return new ChunkyDictionaryCollection<T>(this.dictionary, this.valueDelegate);
      }

      /// <summary>
      /// Same bounds rules as the Array overload; items come from the non-generic enumerator and
      /// the foreach casts each to T.
      /// </summary>
      public void CopyTo(T[] array, int index) {
        if (array == null) {
          throw new ArgumentNullException();
        }
        if (index < 0) {
          throw new ArgumentOutOfRangeException();
        }
        if (index >= array.Length) {
          return;  //do nothing instead of throwing exception
        }
        int length = Math.Min(array.Length, index + this.Count);
        int current = index;
        foreach (T item in this) {
          if (current == length) {
            break;
          }
          array[current++] = item;
        }
      }

      /// <summary>
      /// Linear scan of every entry using object.Equals, so a value-type item is boxed for each
      /// comparison, and two nulls count as equal.
      /// </summary>
      public bool Contains(T item) {
        foreach (var val in this) {
          if ((val == null && item == null) || (val != null && val.Equals(item))) {
            return true;
          }
        }
        return false;
      }

      /// <summary>
      /// foreach calls this when a loop ends or breaks early, which makes the dictionary writable
      /// again.
      /// </summary>
      public void Dispose() { this.dictionary.readOnly = false; }

      object System.Collections.IEnumerator.Current { get { return this.valueDelegate(this.currentEnumerator.Current); } }

      /// <summary>
      /// Same slot walk as ChunkyDictionaryEnumerator.MoveNext; the selector runs only when Current
      /// is read.
      /// </summary>
      public bool MoveNext() {
        this.dictionary.readOnly = false;
        if (this.currentEnumerator == null) {
          this.currentDictionaryIndex = 0;
          this.currentIndexInBucket = 0;
          while (this.currentDictionaryIndex < this.dictionary.dictionaries.Length) {
            var list = this.dictionary.dictionaries[this.currentDictionaryIndex];
            if (list != null) {
              this.currentEnumerator = list[0].GetEnumerator();
              break;
            }
            this.currentDictionaryIndex++;
          }
          if (this.currentEnumerator == null) {
            return false;
          }
        }
        bool retVal = this.currentEnumerator.MoveNext();
        if (!retVal) {
          do {
            var list = this.dictionary.dictionaries[this.currentDictionaryIndex];
            if (list != null) {
              if (++this.currentIndexInBucket < list.Count) {
                this.currentEnumerator = list[this.currentIndexInBucket].GetEnumerator();
                if (this.currentEnumerator.MoveNext()) {
                  this.dictionary.readOnly = true;
                  return true;
                }
              }
            }
            this.currentDictionaryIndex++;
            this.currentIndexInBucket = -1;
            this.currentEnumerator = null;
          } while (this.currentDictionaryIndex < this.dictionary.dictionaries.Length);
          return false;
        }
        this.dictionary.readOnly = true;
        return true;
      }

      public void Reset() {
        this.currentIndexInBucket = -1;
        this.currentDictionaryIndex = 0;
        this.currentEnumerator = null;
        this.dictionary.readOnly = false;
      }

      /// <summary>
      /// Applies the selector to the current entry, giving its key for Keys and its value for
      /// Values.
      /// </summary>
      public T Current {
        get {
          return this.valueDelegate(this.currentEnumerator.Current);
        }
      }
    }

    #region IDictionary
    /// <summary>
    /// The IDictionary members cast object arguments to TKey and TValue, so arguments of another
    /// type throw InvalidCastException before any lookup.
    /// </summary>
    public bool Contains(object key) {
      return this.ContainsKey((TKey)key);
    }

    public void Add(object key, object value) {
      this.Add((TKey)key, (TValue)value);
    }

    System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
      // The cast succeeds because ChunkyDictionaryEnumerator also implements
      // IDictionaryEnumerator.
      return (System.Collections.IDictionaryEnumerator) this.GetEnumerator();
    }

    /// <summary>
    /// Mirrors IsReadOnly, so it is true only while an enumeration is positioned on an item.
    /// </summary>
    public bool IsFixedSize { get { return this.IsReadOnly; } }

    System.Collections.ICollection System.Collections.IDictionary.Keys {
      // The cast works because the view class implements the non-generic ICollection.
      get { return (System.Collections.ICollection)((IDictionary<TKey, TValue>)this).Keys; }
    }

    public object this[object key] {
      get { return this[(TKey)key]; }
      set { this[(TKey)key] = (TValue)value; }
    }

    public void Remove(object key) {
      // The bool result of the generic Remove is discarded to fit the void IDictionary signature.
      this.Remove((TKey)key);
    }

    System.Collections.ICollection System.Collections.IDictionary.Values {
      get { return (System.Collections.ICollection) ((IDictionary<TKey, TValue>)this).Values; }
    }

    /// <summary>
    /// foreach uses the generic enumerator here, so each element written is a boxed
    /// KeyValuePair&lt;TKey, TValue&gt;, not a DictionaryEntry. An index at or past the end copies
    /// nothing.
    /// </summary>
    public void CopyTo(Array array, int index) {
      if (array == null) {
        throw new ArgumentNullException();
      }
      if (index < 0) {
        throw new ArgumentOutOfRangeException();
      }
      if (array.Rank > 1) {
        throw new ArgumentException();
      }
      if (index >= array.Length) {
        return;
      }
      int length = Math.Min(array.Length, index + this.Count);
      int current = index;
      foreach (var item in this) {
        if (current == length) {
          break;
        }
        array.SetValue(item, current++);
      }
    }

    public bool IsSynchronized {
      get { return true; }
    }

    public object SyncRoot {
      get { return this; }
    }

    #endregion IDictionary
  }

  /// <summary>
  /// Debugger view named by the DebuggerTypeProxy attribute; the debugger constructs it with the
  /// dictionary and shows Data in place of the raw slot array.
  /// </summary>
  internal class ChunkyDictionaryProxy<TKey, TValue> {
    private readonly ChunkyDictionary<TKey, TValue> m_source;

    public ChunkyDictionaryProxy(ChunkyDictionary<TKey, TValue> source) {
      m_source = source;
    }

    /// <summary>
    /// RootHidden makes the debugger list the array elements directly under the dictionary. The
    /// array is sized from Count and filled by enumerating, which raises and then clears the
    /// dictionary's read-only flag.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
    public GenericPair<TKey, TValue>[] Data {
      get {
        GenericPair<TKey, TValue>[] arr = new GenericPair<TKey, TValue>[m_source.Count];
        int i = 0;
        foreach (KeyValuePair<TKey, TValue> kvp in m_source) {
          arr[i] = new GenericPair<TKey, TValue>(kvp.Key, kvp.Value);
          i++;
        }
        return arr;
      }
    }
  }


}
