using System;
using System.Collections;
using System.Diagnostics;

namespace Syrofen.Support.Support
{
   #region GeometryPoint3DCollection

   /// <summary>
   /// A strongly-typed collection of <see cref="GeometryPoint3D" /> objects.
   /// </summary>
   [DebuggerDisplay("Count = {Count}")]
   [DebuggerTypeProxy(typeof(GeometryPoint3DCollectionProxy))]
   [Serializable]
   public class GeometryPoint3DCollection : ICollection, IList, ICloneable
   {
      #region Class Data

      /// <summary>
      /// Capacity used by the parameterless constructor, by Clear, by a Capacity set to zero, and
      /// as the first growth step when the backing array is empty.
      /// </summary>
      private const int DEFAULT_CAPACITY = 16;

      #endregion Class Data

      #region Properties

      /// <summary>
      /// Only live enumerators compare against this counter, so it is left out of serialization and
      /// restarts at zero in a deserialized copy.
      /// </summary>
      [NonSerialized]
      private int m_version;
      /// <summary>
      /// Items occupy indices 0 to m_count - 1; later slots are spare capacity. Wrapper subclasses
      /// leave this null.
      /// </summary>
      private GeometryPoint3D[] m_array;
      private int m_count;

      #endregion Properties

      #region Methods

      #region Wrapper Methods

      /// <summary>
      /// Provides a thread-safe wrapper for this GeometryPoint3DCollection.
      /// 
      /// All operations on the returned object are synchronized (thread-safe).
      /// </summary>
      /// <param name="list">The GeometryPoint3DCollection to be wrapped.</param>
      /// <returns>The synchronized wrapped GeometryPoint3DCollection.</returns>
      public static GeometryPoint3DCollection Synchronized(GeometryPoint3DCollection list)
      {
         if (list == null)
            throw new ArgumentNullException("list");

         // The wrapper locks on list.SyncRoot as read at this moment and forwards each call to
         // list, so changes made through either one are visible through the other.
         return new SyncGeometryPoint3DCollection(list);
      }

      /// <summary>
      /// Provides a read-only wrapper for
      /// this GeometryPoint3DCollection.
      /// 
      /// No modifying operations on the returned object are allowed.
      /// </summary>
      /// <param name="list">The GeometryPoint3DCollection to be wrapped.</param>
      /// <returns>The wrapped read-only GeometryPoint3DCollection.</returns>
      public static GeometryPoint3DCollection ReadOnly(GeometryPoint3DCollection list)
      {
         if (list == null)
            throw new ArgumentNullException("list");

         // The wrapper holds a reference to list rather than a copy, so later changes made
         // directly to list show through it; only its own mutators throw.
         return new ReadOnlyGeometryPoint3DCollection(list);
      }

      #endregion Wrapper Methods

      #region Constructors

      /// <summary>
      /// Creates an empty GeometryPoint3DCollection.
      /// </summary>
      public GeometryPoint3DCollection()
      {
         m_array = new GeometryPoint3D[DEFAULT_CAPACITY];
      }

      /// <summary>
      /// Creates an empty GeometryPoint3DCollection with the
      /// specified initial capacity.
      /// </summary>
      /// <param name="capacity">A value representing the size
      /// this collection is to be sized.</param>
      public GeometryPoint3DCollection(int capacity)
      {
         // A negative capacity makes the array allocation throw OverflowException. Zero is
         // accepted; the first Add then grows to DEFAULT_CAPACITY because EnsureCapacity treats an
         // empty array specially.
         m_array = new GeometryPoint3D[capacity];
      }

      /// <summary>
      /// Creates a GeometryPoint3DCollection with the contents
      /// from the specified collection.
      /// </summary>
      /// <param name="c">A value representing the collection to
      /// be copied into this collection.</param>
      public GeometryPoint3DCollection(GeometryPoint3DCollection c)
      {
         // A null argument fails here with NullReferenceException. AddRange grows whenever the
         // result would fill the array, so a 5-item source ends with capacity 10 and an empty
         // source with DEFAULT_CAPACITY.
         m_array = new GeometryPoint3D[c.Count];

         AddRange(c);
      }

      /// <summary>
      /// Creates a GeometryPoint3DCollection with the contents
      /// from the specified array.
      /// </summary>
      /// <param name="a">An array of GeometryPoint3D's from which
      /// to copy</param>
      public GeometryPoint3DCollection(GeometryPoint3D[] a)
      {
         // Same sizing as the collection copy: an n-item array leads to capacity 2n, or
         // DEFAULT_CAPACITY for n = 0. A null array fails at a.Length.
         m_array = new GeometryPoint3D[a.Length];

         AddRange(a);
      }

      /// <summary>
      /// Creates a GeometryPoint3DCollection without storage, for use
      /// by the derived wrapper classes.
      /// </summary>
      /// <param name="t">A tag value selecting this constructor.</param>
      protected GeometryPoint3DCollection(Tag t)
      {
         // Wrappers keep no storage of their own and override the members they support to forward
         // to the wrapped list; anything reaching m_array on a wrapper meets null.
         m_array = null;
      }

      #endregion Constructors

      #region Count

      /// <summary>
      /// Returns the number of items in the collection.
      /// </summary>
      public virtual int Count
      {
         get
         {
            return m_count;
         }
      }

      #endregion Count

      #region CopyTo

      /// <summary>
      /// Copies the entire GeometryPoint3DCollection into an existing array.
      /// </summary>
      /// <param name="array">The array into which the GeometryPoint3DCollection will
      /// be copied.</param>
      public virtual void CopyTo(GeometryPoint3D[] array)
      {
         this.CopyTo(array, 0);
      }

      /// <summary>
      /// Copies the GeometryPoint3DCollection into an existing array, starting at
      /// the given index.
      /// </summary>
      /// <param name="array">The array into which the contents of this GeometryPoint3DCollection
      /// will be copied.</param>
      /// <param name="start">This is the index to start at in the array when copying.</param>
      public virtual void CopyTo(GeometryPoint3D[] array, int start)
      {
         // For a zero-based array GetUpperBound(0) + 1 is its Length, so this checks the room from
         // start to the end. Example: length 10, start 4 leaves 6 slots, so 7 items throw. A
         // negative start passes this test and is rejected by Array.Copy.
         if (m_count > array.GetUpperBound(0) + 1 - start)
            throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

         Array.Copy(m_array, 0, array, start, m_count);
      }

      #endregion CopyTo

      #region IsSynchronized

      /// <summary>
      /// Returns false indicating this collection is NOT thread-safe.
      /// Use static Synchronized method to obtain a thread safe wrapper.
      /// </summary>
      public virtual bool IsSynchronized
      {
         get
         {
            // Array.IsSynchronized is false for arrays, so the unwrapped collection reports false.
            return m_array.IsSynchronized;
         }
      }

      #endregion IsSynchronized

      #region SyncRoot

      /// <summary>
      /// Returns the root object of this collection.
      /// </summary>
      public virtual object SyncRoot
      {
         get
         {
            // The collection itself, so this object stays the same when the backing array is
            // replaced by growth, Capacity, TrimToSize or Clear.
            return this;
         }
      }

      #endregion SyncRoot

      #region GeometryPoint3D this[...]

      /// <summary>
      /// Sets or Gets the item at the given index.
      /// </summary>
      public virtual GeometryPoint3D this[int index]
      {
         get
         {
            // Checked against m_count, not the array length, so spare capacity slots are never
            // readable.
            ValidateIndex(index);

            return m_array[index];
         }
         set
         {
            ValidateIndex(index);
            // Replacing an item invalidates open enumerators just as structural changes do.
            ++m_version;

            m_array[index] = value;
         }
      }

      #endregion GeometryPoint3D this[...]

      #region Insertion

      /// <summary>
      /// Adds an item to the end of this collection.
      /// </summary>
      /// <param name="item">The item to be added to this collection.</param>
      /// <returns>Returns the index at which the new item was inserted.</returns>
      public virtual int Add(GeometryPoint3D item)
      {
         // Growth only happens when every slot is full; EnsureCapacity then at least doubles the
         // array.
         if (m_count == m_array.Length)
            EnsureCapacity(m_count + 1);

         m_array[m_count] = item;
         m_version++;

         // Post-increment returns the index the item was stored at, which is the old count.
         return m_count++;
      }

      #endregion Insertion

      #region Clear

      /// <summary>
      /// Clears the contents of this collection.
      /// </summary>
      public virtual void Clear()
      {
         // A fresh DEFAULT_CAPACITY array replaces the old one, so any larger capacity is dropped
         // and the old items are no longer referenced from here.
         ++m_version;
         m_array = new GeometryPoint3D[DEFAULT_CAPACITY];
         m_count = 0;
      }

      #endregion Clear

      #region Clone

      /// <summary>
      /// Creates a shallow copy of this collection.
      /// </summary>
      public virtual object Clone()
      {
         // Sized to the item count, so the clone has no spare slots; a clone of an empty
         // collection has a zero-length array and its first Add grows to DEFAULT_CAPACITY.
         // Elements are copied as they are, not cloned, making this a shallow copy.
         GeometryPoint3DCollection newColl = new GeometryPoint3DCollection(m_count);
         Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
         newColl.m_count = m_count;
         newColl.m_version = m_version;

         return newColl;
      }

      #endregion Clone

      #region Contains

      /// <summary>
      /// Determines whether a given item is in this collection.
      /// </summary>
      /// <param name="item">The item to check for containment.</param>
      /// <returns>True if the item is in this collection, false otheriwse.</returns>
      public virtual bool Contains(GeometryPoint3D item)
      {
         // Equality uses the stored element's Equals, and scanning stops at m_count so spare slots
         // are never compared. An empty collection returns false.
         for (int i = 0; i != m_count; ++i)
            if (m_array[i].Equals(item))
               return true;
         return false;
      }

      #endregion Contains

      #region IndexOf

      /// <summary>
      /// Determines the index of a specific item in this collection.
      /// </summary>
      /// <param name="item">The item whose index is to be determined.</param>
      /// <returns>The index of the specified item, or -1 if the item isn't in the collection.</returns>
      public virtual int IndexOf(GeometryPoint3D item)
      {
         // Returns the first match in index order, so with duplicates the lowest index wins.
         for (int i = 0; i != m_count; ++i)
            if (m_array[i].Equals(item))
               return i;
         return -1;
      }

      #endregion IndexOf

      #region Insert

      /// <summary>
      /// Inserts an item into this collection at a particular index.
      /// </summary>
      /// <param name="index">The zero-based index at which <i>value</i> should be inserted.</param>
      /// <param name="item">The item to insert into the collection.</param>
      public virtual void Insert(int index, GeometryPoint3D item)
      {
         // allowEqualEnd permits index == m_count, which appends. Example: a count of 3 accepts 0
         // to 3.
         ValidateIndex(index, true);

         // Growth comes before the shift because the shift writes into slot m_count.
         if (m_count == m_array.Length)
            EnsureCapacity(m_count + 1);

         // Moves items index to m_count - 1 up one slot; Array.Copy handles the overlapping source
         // and destination. Example: count 4, index 1 copies three items to slots 2 to 4.
         if (index < m_count)
            Array.Copy(m_array, index, m_array, index + 1, m_count - index);

         m_array[index] = item;
         m_count++;
         m_version++;
      }

      #endregion Insert

      #region Remove

      /// <summary>
      /// Removes a specific item from the collection.
      /// </summary>
      /// <param name="item">The item to remove.</param>
      /// <remarks>If the specified item isn't in the collection,
      /// an ArgumentException is thrown.</remarks>
      public virtual void Remove(GeometryPoint3D item)
      {
         // Only the first matching item is removed; the version is bumped here and again by
         // RemoveAt.
         int index = IndexOf(item);
         if (index < 0)
            throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);

         m_version++;
         RemoveAt(index);
      }

      #endregion Remove

      #region RemoveAt

      /// <summary>
      /// Removes a specific item from the collection based on its index in the list.
      /// </summary>
      /// <param name="index">The index of the item to be removed.</param>
      public virtual void RemoveAt(int index)
      {
         ValidateIndex(index);

         // The count drops first so m_count now names the last occupied slot, which both the shift
         // and the reset below use. Example: count 5, removing index 1 moves three items from
         // slots 2 to 4 into 1 to 3, then resets slot 4.
         m_count--;
         if (index < m_count)
            Array.Copy(m_array, index + 1, m_array, index, m_count - index);

         // Clear the vacated last slot by copying in a default element.
         GeometryPoint3D[] temp = new GeometryPoint3D[1];
         Array.Copy(temp, 0, m_array, m_count, 1);

         m_version++;
      }

      #endregion RemoveAt

      #region IsFixedSize

      /// <summary>
      /// Returns false indicating this collection does not have a fixed size.
      /// </summary>
      public virtual bool IsFixedSize
      {
         get
         {
            return false;
         }
      }

      #endregion IsFixedSize

      #region IsReadOnly

      /// <summary>
      /// Returns false indicating this collection is read-write.
      /// </summary>
      public virtual bool IsReadOnly
      {
         get
         {
            return false;
         }
      }

      #endregion IsReadOnly

      #region Enumerator

      /// <summary>
      /// This value is used to implement the C# foreach iteration pattern and doesn't really
      /// need to be called explicitly.
      /// </summary>
      /// <returns>A value to iterate through the collection.</returns>
      public virtual IGeometryPoint3DCollectionEnumerator GetEnumerator()
      {
         return new Enumerator(this);
      }

      #endregion Enumerator

      #region Capacity

      /// <summary>
      /// Gets or sets the allocated size of this collection.  This property should
      /// be set when about to perform large operations with this collection for
      /// performance reasons.  The current size of the collection is always less
      /// than or equal to the capacity.
      /// </summary>
      public virtual int Capacity
      {
         get
         {
            // The allocated length, which can exceed Count but is kept no smaller than it.
            return m_array.Length;
         }
         set
         {
            // Clamping to m_count keeps every item when the requested size is too small.
            if (value < m_count)
               value = m_count;

            if (value != m_array.Length)
            {
               // Because of the clamp, value can only be zero here when the collection is empty;
               // that case gets DEFAULT_CAPACITY rather than a zero-length array.
               if (value > 0)
               {
                  GeometryPoint3D[] temp = new GeometryPoint3D[value];
                  // Only the first m_count items are copied; spare slots start out as default
                  // elements.
                  Array.Copy(m_array, temp, m_count);
                  m_array = temp;
               }
               else
               {
                  m_array = new GeometryPoint3D[DEFAULT_CAPACITY];
               }
            }
         }
      }

      #endregion Capacity

      #region AddRange

      /// <summary>
      /// Copies the elements of the specified <see cref="GeometryPoint3DCollection">collection</see> to the end of this collection.
      /// </summary>
      /// <param name="x">The collection whose elements should be added to the end of this collection.</param>
      /// <returns>The new <see cref="Count"/> of this collection</returns>
      /// <remarks>This collection's <see cref="Capacity"/> will be increased as
      /// needed to accommodate the new items.</remarks>
      public virtual int AddRange(GeometryPoint3DCollection x)
      {
         if (x.m_array == null)
            return AddRange(x.ToArray());

         // Growth is triggered when the combined count would reach or pass the current length.
         // Items are read from x.m_array after any growth, so AddRange(this) doubles the contents:
         // x.m_array is then the new array and x.Count is still the old count.
         if (m_count + x.Count >= m_array.Length)
            EnsureCapacity(m_count + x.Count);

         Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
         m_count += x.Count;
         m_version++;

         return m_count;
      }

      /// <summary>
      /// Copies the elements of the specified <see cref="T:GeometryPoint3D[]"/> array to the end of this collection.
      /// </summary>
      /// <param name="x">The collection whose elements should be added to the end of this collection.</param>
      /// <returns>The new <see cref="Count"/> of this collection</returns>
      /// <remarks>This collection's <see cref="Capacity"/> will be increased as
      /// needed to accommodate the new items.</remarks>
      public virtual int AddRange(GeometryPoint3D[] x)
      {
         // Same growth rule as the collection overload; an empty array still bumps the version. A
         // null x fails at x.Length.
         if (m_count + x.Length >= m_array.Length)
            EnsureCapacity(m_count + x.Length);

         Array.Copy(x, 0, m_array, m_count, x.Length);
         m_count += x.Length;
         m_version++;

         return m_count;
      }

      /// <summary>
      /// Copies the <paramref name="count"/> number of of <paramref name="item"/> to the end of this collection.
      /// </summary>
      /// <param name="item">The value to add to the collection.</param>
      /// <param name="count">The number of times the item is added to the end of this collection.</param>
      /// <returns>The new <see cref="Count"/> of this collection</returns>
      /// <remarks>This collection's <see cref="Capacity"/> will be increased as
      /// needed to accommodate the new items.</remarks>
      public virtual int AddRange(GeometryPoint3D item, int count)
      {
         // count copies of the same item go into consecutive slots. Example: 10 items in 16 slots
         // plus a count of 6 reaches 16, so the array doubles to 32 before the loop.
         if (m_count + count >= m_array.Length)
            EnsureCapacity(m_count + count);

         for (int i = 0; i < count; i++)
            m_array[m_count + i] = item;

         m_count += count;
         m_version++;

         return m_count;
      }

      #endregion AddRange

      #region TrimToSize

      /// <summary>
      /// Reduces the size of this collection to the actual number of elements it contains.
      /// </summary>
      public virtual void TrimToSize()
      {
         // Goes through the Capacity setter, so an empty collection ends with DEFAULT_CAPACITY
         // slots rather than none.
         Capacity = m_count;
      }

      #endregion TrimToSize

      #region ToArray

      /// <summary>
      /// Creates a new array from the current collection.
      /// </summary>
      public virtual GeometryPoint3D[] ToArray()
      {
         // The result has exactly Count elements and does not share storage with the collection;
         // an empty collection gives a zero-length array.
         GeometryPoint3D[] array = new GeometryPoint3D[m_count];
         Array.Copy(m_array, 0, array, 0, m_count);

         return array;
      }

      #endregion ToArray

      #region Helper Methods

      /// <summary>
      /// Validates that a given index exists in this collection.
      /// </summary>
      /// <param name="i">The index to validate.</param>
      private void ValidateIndex(int i)
      {
         this.ValidateIndex(i, false);
      }

      /// <summary>
      /// Validates that a given index exists in this collection, allowing an ability
      /// to specify whether or not this index is one past the end of this collection.
      /// </summary>
      /// <param name="i">The index to validate against this collection.</param>
      /// <param name="allowEqualEnd">True of the specified index may be one-past the end of the collection,
      /// false other wise.</param>
      private void ValidateIndex(int i, bool allowEqualEnd)
      {
         // Upper bound is Count - 1 for existing items, or Count when one past the end is allowed
         // for Insert. An empty collection rejects every index unless allowEqualEnd, which then
         // accepts only 0.
         int maxIndex = allowEqualEnd ? m_count : (m_count - 1);
         if (i < 0 || i > maxIndex)
            throw new ArgumentOutOfRangeException(
               TextManager.Current["supportExceptionIndexOutOfRange"],
               i,
               TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
      }

      /// <summary>
      /// Ensures that this collection has a given capacity available.
      /// </summary>
      /// <param name="min">The minimum capacity required.</param>
      private void EnsureCapacity(int min)
      {
         // Doubling keeps repeated Add calls amortized constant time; an empty array starts at
         // DEFAULT_CAPACITY since doubling zero stays zero. Example: 16 slots with min 17 gives
         // 32; 16 slots with min 50 gives 50.
         int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
         if (newCapacity < min)
            newCapacity = min;

         Capacity = newCapacity;
      }

      #endregion

      #region Explicit Interface Implementation

      void ICollection.CopyTo(Array array, int start)
      {
         // The cast throws InvalidCastException unless array is a GeometryPoint3D[].
         this.CopyTo((GeometryPoint3D[])array, start);
      }

      object IList.this[int i]
      {
         get
         {
            return this[i];
         }
         set
         {
            // The non-generic members cast their object arguments, so a value of another type
            // throws InvalidCastException.
            this[i] = (GeometryPoint3D)value;
         }
      }

      int IList.Add(object x)
      {
         return this.Add((GeometryPoint3D)x);
      }

      bool IList.Contains(object x)
      {
         return this.Contains((GeometryPoint3D)x);
      }

      int IList.IndexOf(object x)
      {
         return this.IndexOf((GeometryPoint3D)x);
      }

      void IList.Insert(int pos, object x)
      {
         this.Insert(pos, (GeometryPoint3D)x);
      }

      void IList.Remove(object x)
      {
         this.Remove((GeometryPoint3D)x);
      }

      void IList.RemoveAt(int pos)
      {
         this.RemoveAt(pos);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         // The nested Enumerator implements IEnumerator, so this cast succeeds for enumerators
         // created by this class.
         return (IEnumerator)GetEnumerator();
      }

      #endregion

      #endregion Methods

      #region Nested Classes

      #region Enumerator

      /// <summary>
      /// Provides a foreach iterator for this collection.
      /// </summary>
      private class Enumerator : IEnumerator, IGeometryPoint3DCollectionEnumerator
      {
         private GeometryPoint3DCollection m_collection;
         private int m_index;
         private int m_version;

         /// <summary>
         /// Constructs an Enumerator using the specified collection.
         /// </summary>
         /// <param name="tc">The collection that is to be enumerated over.</param>
         internal Enumerator(GeometryPoint3DCollection tc)
         {
            m_collection = tc;
            m_index = -1;
            // Snapshot of the collection version; any later change to the collection makes
            // MoveNext throw.
            m_version = tc.m_version;
         }

         /// <summary>
         /// Gets the current item in the Enumeration.
         /// </summary>
         public GeometryPoint3D Current
         {
            get
            {
               // Reads through the indexer, so Current before the first MoveNext or after the last
               // one throws ArgumentOutOfRangeException. The version is not checked here.
               return m_collection[m_index];
            }
         }

         /// <summary>
         /// Increments this enumerator to the next value in the collection.
         /// </summary>
         /// <returns>True if there is a next value, false otherwise.</returns>
         public bool MoveNext()
         {
            // Checked before advancing, so a modification is reported on the next MoveNext even
            // when the enumerator has reached the end.
            if (m_version != m_collection.m_version)
               throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);

            ++m_index;

            return (m_index < m_collection.Count) ? true : false;
         }

         /// <summary>
         /// Resets this enumerator to the _beginning_ of the collection.
         /// </summary>
         public void Reset()
         {
            // Only the position is reset; the version snapshot is kept, so after a modification
            // MoveNext still throws.
            m_index = -1;
         }

         object IEnumerator.Current
         {
            get
            {
               return Current;
            }
         }
      }

      #endregion Enumerator

      #region SyncGeometryPoint3DCollection

      /// <summary>
      /// Provides synchronzied access to this collection for multithreaded applications.
      /// </summary>
      private class SyncGeometryPoint3DCollection : GeometryPoint3DCollection
      {
         private GeometryPoint3DCollection m_collection;
         private object m_root;

         /// <summary>
         /// Constructs a synchronized GeometryPoint3DCollection from a given GeometryPoint3DCollection.
         /// </summary>
         /// <param name="list">The list that is to be wrapped in a synchronzied GeometryPoint3DCollection.</param>
         internal SyncGeometryPoint3DCollection(GeometryPoint3DCollection list)
            : base(Tag.Default)
         {
            // The lock object is read once here; code that must hold the same lock across several
            // calls should lock this wrapper's SyncRoot.
            m_root = list.SyncRoot;
            m_collection = list;
         }


         /// <summary>
         /// Copies the entire GeometryPoint3DCollection into an existing array.
         /// </summary>
         /// <param name="array">The array into which the GeometryPoint3DCollection will
         /// be copied.</param>
         public override void CopyTo(GeometryPoint3D[] array)
         {
            lock (m_root)
               m_collection.CopyTo(array);
         }

         /// <summary>
         /// Copies the GeometryPoint3DCollection into an existing array, starting at a given
         /// index within the array.
         /// </summary>
         /// <param name="array">The array into which the GeometryPoint3DCollection will
         /// be copied.</param>
         /// <param name="start">The index at which copying will begin.</param>
         public override void CopyTo(GeometryPoint3D[] array, int start)
         {
            lock (m_root)
               m_collection.CopyTo(array, start);
         }

         /// <summary>
         /// Gets the count of elements actually contained in the GeometryPoint3DCollection.
         /// </summary>
         public override int Count
         {
            get
            {
               lock (m_root)
                  return m_collection.Count;
            }
         }

         /// <summary>
         /// Gets a value indicating whether access to the GeometryPoint3DCollection is synchonized
         /// (thread-safe).
         /// </summary>
         public override bool IsSynchronized
         {
            get
            {
               // Always true; each overridden member here takes the lock itself.
               return true;
            }
         }

         /// <summary>
         /// Gets an object that can be used to synchronize access to the GeometryPoint3DCollection.
         /// </summary>
         public override object SyncRoot
         {
            get
            {
               return m_root;
            }
         }

         /// <summary>
         /// Provides a synchronized indexer into the collection.
         /// </summary>
         public override GeometryPoint3D this[int i]
         {
            get
            {
               lock (m_root)
                  return m_collection[i];
            }
            set
            {
               lock (m_root)
                  m_collection[i] = value;
            }
         }

         /// <summary>
         /// Adds an item to the end of this collection.
         /// </summary>
         /// <param name="x">The item to be added to this collection.</param>
         /// <returns>Returns the index at which the new item was inserted.</returns>
         public override int Add(GeometryPoint3D x)
         {
            lock (m_root)
               return m_collection.Add(x);
         }

         /// <summary>
         /// Clears the contents of this collection.
         /// </summary>
         public override void Clear()
         {
            lock (m_root)
               m_collection.Clear();
         }

         /// <summary>
         /// Determines whether a given item is in this collection.
         /// </summary>
         /// <param name="x">The item to check for containment.</param>
         /// <returns>True if the item is in this collection, false otheriwse.</returns>
         public override bool Contains(GeometryPoint3D x)
         {
            lock (m_root)
               return m_collection.Contains(x);
         }

         /// <summary>
         /// Determines the index of a specific item in this collection.
         /// </summary>
         /// <param name="x">The item whose index is to be determined.</param>
         /// <returns>The index of the specified item or -1 if the item isn't in the collection.</returns>
         public override int IndexOf(GeometryPoint3D x)
         {
            lock (m_root)
               return m_collection.IndexOf(x);
         }

         /// <summary>
         /// Inserts an item into this collection at a particular index.
         /// </summary>
         /// <param name="pos">The zero-based index at which <i>value</i> should be inserted.</param>
         /// <param name="x">The item to insert into the collection.</param>
         public override void Insert(int pos, GeometryPoint3D x)
         {
            lock (m_root)
               m_collection.Insert(pos, x);
         }

         /// <summary>
         /// Removes a specific item from the collection.
         /// </summary>
         /// <param name="x">The item to remove.</param>
         public override void Remove(GeometryPoint3D x)
         {
            lock (m_root)
               m_collection.Remove(x);
         }

         /// <summary>
         /// Removes a specific item from the collection based on its index in the list.
         /// </summary>
         /// <param name="pos">The zero-based index of the item to remove.</param>
         public override void RemoveAt(int pos)
         {
            lock (m_root)
               m_collection.RemoveAt(pos);
         }

         /// <summary>
         /// Returns true if the wrapped collection has a fixed size.
         /// </summary>
         public override bool IsFixedSize
         {
            get
            {
               return m_collection.IsFixedSize;
            }
         }

         /// <summary>
         /// Gets a value indicating whether this collection is read-only.
         /// </summary>
         public override bool IsReadOnly
         {
            get
            {
               return m_collection.IsReadOnly;
            }
         }

         /// <summary>
         /// Returns an iterator that allows a foreach loop to be used to iterate
         /// over the contents of this collection.
         /// </summary>
         /// <returns>An enumerator over the wrapped collection.</returns>
         public override IGeometryPoint3DCollectionEnumerator GetEnumerator()
         {
            // Only the creation of the enumerator is under the lock; MoveNext and Current later
            // run unlocked against the wrapped list, so a caller iterating while other threads
            // write must hold SyncRoot for the whole loop.
            lock (m_root)
               return m_collection.GetEnumerator();
         }

         /// <summary>
         /// Gets or sets the allocated size of this collection.  This property should
         /// be set when about to perform large operations with this collection for
         /// performance reasons.  The current size of the collection is always less
         /// than or equal to the capacity.
         /// </summary>
         public override int Capacity
         {
            get
            {
               lock (m_root)
                  return m_collection.Capacity;
            }
            set
            {
               lock (m_root)
                  m_collection.Capacity = value;
            }
         }

         /// <summary>
         /// Copies the elements of the specified <see cref="GeometryPoint3DCollection">collection</see> to the end of this collection.
         /// </summary>
         /// <param name="x">The collection whose elements should be added to the end of this collection.</param>
         /// <returns>The new <see cref="Count"/> of this collection</returns>
         /// <remarks>This collection's <see cref="Capacity"/> will be increased as
         /// needed to accommodate the new items.</remarks>
         public override int AddRange(GeometryPoint3DCollection x)
         {
            lock (m_root)
               return m_collection.AddRange(x);
         }

         /// <summary>
         /// Copies the elements of the specified <see cref="T:GeometryPoint3D[]"/> array to the end of this collection.
         /// </summary>
         /// <param name="x">The collection whose elements should be added to the end of this collection.</param>
         /// <returns>The new <see cref="Count"/> of this collection</returns>
         /// <remarks>This collection's <see cref="Capacity"/> will be increased as
         /// needed to accommodate the new items.</remarks>
         public override int AddRange(GeometryPoint3D[] x)
         {
            lock (m_root)
               return m_collection.AddRange(x);
         }

         /// <summary>
         /// Copies the <paramref name="count"/> number of of <paramref name="item"/> to the end of this collection.
         /// </summary>
         /// <param name="item">The value to add to the collection.</param>
         /// <param name="count">The number of times the item is added to the end of this collection.</param>
         /// <returns>The new <see cref="Count"/> of this collection</returns>
         /// <remarks>This collection's <see cref="Capacity"/> will be increased as
         /// needed to accommodate the new items.</remarks>
         public override int AddRange(GeometryPoint3D item, int count)
         {
            lock (m_root)
               return m_collection.AddRange(item, count);
         }

         /// <summary>
         /// Creates a shallow copy of the wrapped collection.
         /// </summary>
         public override object Clone()
         {
            lock (m_root)
               return m_collection.Clone();
         }

         /// <summary>
         /// Creates a new array from the wrapped collection.
         /// </summary>
         public override GeometryPoint3D[] ToArray()
         {
            lock (m_root)
               return m_collection.ToArray();
         }
      }

      #endregion SyncGeometryPoint3DCollection

      #region ReadOnlyGeometryPoint3DCollection

      /// <summary>
      /// Provides read-only access to a GeometryPoint3DCollection.  Since this collection
      /// is read-only, no mutator methods are implemented and calling them will
      /// result in a NotSupportedException.
      /// </summary>
      private class ReadOnlyGeometryPoint3DCollection : GeometryPoint3DCollection
      {
         private GeometryPoint3DCollection m_collection;

         /// <summary>
         /// Constructs a read-only GeometryPoint3DCollection from a given GeometryPoint3DCollection.
         /// </summary>
         /// <param name="list">The list that is to be wrapped in a read-only GeometryPoint3DCollection.</param>
         internal ReadOnlyGeometryPoint3DCollection(GeometryPoint3DCollection list)
            : base(Tag.Default)
         {
            // Holds the list itself, not a copy, so reads always see its current contents.
            m_collection = list;
         }

         /// <summary>
         /// Copies the entire GeometryPoint3DCollection into an existing array.
         /// </summary>
         /// <param name="array">The array into which the GeometryPoint3DCollection will
         /// be copied.</param>
         public override void CopyTo(GeometryPoint3D[] array)
         {
            m_collection.CopyTo(array);
         }

         /// <summary>
         /// Copies the GeometryPoint3DCollection into an existing array, starting at a given
         /// index within the array.
         /// </summary>
         /// <param name="array">The array into which the GeometryPoint3DCollection will
         /// be copied.</param>
         /// <param name="start">The index at which copying will begin.</param>
         public override void CopyTo(GeometryPoint3D[] array, int start)
         {
            m_collection.CopyTo(array, start);
         }

         /// <summary>
         /// Gets the count of elements actually contained in the GeometryPoint3DCollection.
         /// </summary>
         public override int Count
         {
            get
            {
               return m_collection.Count;
            }
         }

         /// <summary>
         /// Gets a value indicating whether access to the GeometryPoint3DCollection is synchonized
         /// (thread-safe).
         /// </summary>
         public override bool IsSynchronized
         {
            get
            {
               // Reports the wrapped list's setting, though calls here are forwarded without any
               // locking of their own.
               return m_collection.IsSynchronized;
            }
         }

         /// <summary>
         /// Gets an object that can be used to synchronize access to the GeometryPoint3DCollection.
         /// </summary>
         public override object SyncRoot
         {
            get
            {
               return m_collection.SyncRoot;
            }
         }

         /// <summary>
         /// Provides a read-only indexer into the collection.
         /// </summary>
         public override GeometryPoint3D this[int i]
         {
            get
            {
               return m_collection[i];
            }
            set
            {
               // Every mutator on this wrapper throws NotSupportedException before looking at its
               // arguments, so a bad index is never reported as out of range here.
               throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }
         }

         /// <summary>
         /// Not supported; this collection is read-only.
         /// </summary>
         /// <param name="x">The item to be added to this collection.</param>
         /// <returns>Never returns.</returns>
         public override int Add(GeometryPoint3D x)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Clears the contents of this collection.
         /// </summary>
         public override void Clear()
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Determines whether a given item is in this collection.
         /// </summary>
         /// <param name="x">The item to check for containment.</param>
         /// <returns>True if the item is in this collection, false otheriwse.</returns>
         public override bool Contains(GeometryPoint3D x)
         {
            return m_collection.Contains(x);
         }

         /// <summary>
         /// Determines the index of a specific item in this collection.
         /// </summary>
         /// <param name="x">The item whose index is to be determined.</param>
         /// <returns>The index of the specified item or -1 if the item isn't in the collection.</returns>
         public override int IndexOf(GeometryPoint3D x)
         {
            return m_collection.IndexOf(x);
         }

         /// <summary>
         /// Inserts an item into this collection at a particular index.
         /// </summary>
         /// <param name="pos">The zero-based index at which <i>value</i> should be inserted.</param>
         /// <param name="x">The item to insert into the collection.</param>
         public override void Insert(int pos, GeometryPoint3D x)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Removes a specific item from the collection.
         /// </summary>
         /// <param name="x">The item to remove.</param>
         public override void Remove(GeometryPoint3D x)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Removes a specific item from the collection based on its index in the list.
         /// </summary>
         /// <param name="pos">The zero-based index of the item to remove.</param>
         public override void RemoveAt(int pos)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Returns true, as a read-only collection has a fixed size.
         /// </summary>
         public override bool IsFixedSize
         {
            get
            {
               return true;
            }
         }

         /// <summary>
         /// Gets a value indicating whether this collection is read-only.
         /// </summary>
         public override bool IsReadOnly
         {
            get
            {
               return true;
            }
         }

         /// <summary>
         /// Returns an iterator that allows a foreach loop to be used to iterate
         /// over the contents of this collection.
         /// </summary>
         /// <returns>An enumerator over the wrapped collection.</returns>
         public override IGeometryPoint3DCollectionEnumerator GetEnumerator()
         {
            // The returned enumerator belongs to the wrapped list, so modifying that list directly
            // still makes it throw on the next MoveNext.
            return m_collection.GetEnumerator();
         }

         /// <summary>
         /// Gets the allocated size of the wrapped collection.  Setting it is
         /// not supported.
         /// </summary>
         public override int Capacity
         {
            get
            {
               return m_collection.Capacity;
            }
            set
            {
               throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }
         }

         /// <summary>
         /// Not supported; this collection is read-only.
         /// </summary>
         /// <param name="x">The collection whose elements should be added to the end of this collection.</param>
         /// <returns>Never returns.</returns>
         public override int AddRange(GeometryPoint3DCollection x)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Not supported; this collection is read-only.
         /// </summary>
         /// <param name="x">The array whose elements should be added to the end of this collection.</param>
         /// <returns>Never returns.</returns>
         public override int AddRange(GeometryPoint3D[] x)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Not supported; this collection is read-only.
         /// </summary>
         /// <param name="item">The value to add to the collection.</param>
         /// <param name="count">The number of times the item would be added.</param>
         /// <returns>Never returns.</returns>
         public override int AddRange(GeometryPoint3D item, int count)
         {
            throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
         }

         /// <summary>
         /// Creates a shallow copy of the wrapped collection.
         /// </summary>
         public override object Clone()
         {
            return m_collection.Clone();
         }

         /// <summary>
         /// Creates a new array from the wrapped collection.
         /// </summary>
         public override GeometryPoint3D[] ToArray()
         {
            return m_collection.ToArray();
         }
      }

      #endregion ReadOnlyGeometryPoint3DCollection

      #region GeometryPoint3DCollectionProxy

      /// <summary>
      /// Debugger view that shows the items as a flat array instead of the private fields.
      /// </summary>
      internal class GeometryPoint3DCollectionProxy
      {
         readonly GeometryPoint3DCollection m_source;

         public GeometryPoint3DCollectionProxy(GeometryPoint3DCollection source)
         {
            m_source = source;
         }

         /// <summary>
         /// RootHidden places the array elements directly under the collection node in the
         /// debugger.
         /// </summary>
         [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
         public GeometryPoint3D[] Data
         {
            get
            {
               // Copies through the public Count and indexer, so the view also works for the
               // wrapper classes whose own storage is null.
               GeometryPoint3D[] target = new GeometryPoint3D[m_source.Count];

               for (int i = 0; i < m_source.Count; i++)
                  target[i] = m_source[i];

               return target;
            }
         }

      }

      #endregion GeometryPoint3DCollectionProxy

      #endregion Nested Classes

      #region Nested Classes

      /// <summary>
      /// Provides a mechanism for iterating over the contents of this collection
      /// in a C# foreach loop.
      /// </summary>
      public interface IGeometryPoint3DCollectionEnumerator
      {
         /// <summary>
         /// Gets the current item in the iteration.
         /// </summary>
         GeometryPoint3D Current { get; }

         /// <summary>
         /// Advances the enumerator to the next item in the collection.
         /// </summary>
         /// <returns>True if the move was successful, false otheriwse.</returns>
         bool MoveNext();

         /// <summary>
         /// Resets this iterator to the beginning of the collection.
         /// </summary>
         void Reset();
      }

      /// <summary>
      /// Gives the storage-less wrapper constructor a distinct signature; its value is never read.
      /// </summary>
      protected enum Tag : int
      {
         Default
      }

      #endregion Nested Classes
   }

   #endregion GeometryPoint3DCollection
}
