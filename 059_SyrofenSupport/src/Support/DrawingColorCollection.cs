using System;
using System.Diagnostics;

using Syrofen.Support.Support;

namespace Syrofen.Support.Support {

	#region DrawingColorCollection class

	/// The base collection for DrawingColors.
	/// </summary>  
	[Serializable()]
	[DebuggerDisplay("Count = {Count}")]
	[DebuggerTypeProxy(typeof(DrawingColorCollection.DrawingColorCollectionProxy))] 
	[DebuggerStepThrough()]
	public class DrawingColorCollection : System.Collections.ICollection, System.Collections.IList, ICloneable {

			#region DrawingColorCollection Internal variables

		   /// Default capacity
		   /// </summary>
		   private const int DEFAULT_CAPACITY = 16;

		   /// Where we keep values
		   /// </summary>  
		   private DrawingColor[] m_array;

		   /// Size of list
		   /// </summary>
		   private int m_count;

		   /// The version is incremented whenever the array changes.
		   /// <summary>
		   /// <remarks>
		   /// For enumerators, version checking provides detection of changes made during enumeration.  
		   /// </remarks>
		   [NonSerialized()]
		   private int m_version;

			#endregion
			
			#region Constructors

		   /// Returns a IDrawingCollection that wraps the given list.
		   /// </summary>  
		   public static DrawingColorCollection Synchronized( DrawingColorCollection list) {
			   
			   // A null list is rejected here so the wrapper never holds a null collection to
			   // delegate to.
			   if (list == null) {
				   throw (new ArgumentNullException("list"));
			   }

			   // The wrapper locks on the wrapped list's SyncRoot, so code that locks that root
			   // directly is serialized with calls made through this wrapper.
			   return (new SyncDrawingColorCollection(list));
		   }

		   /// Returns a IDrawingColorCollection that serves as a read-only wrapper around the given IDrawingColorCollection. 
		   /// </summary>
		   public static DrawingColorCollection ReadOnly( DrawingColorCollection list) {

			   if (list == null) {
				   throw (new ArgumentNullException("list"));
			   }

			   // The wrapper shares the list rather than copying it, so later changes made through
			   // the original list are visible through the read-only view.
			   return (new ReadOnlyDrawingColorCollection(list));
		   }

		   /// Default Constructor
		   /// </summary>
		   public DrawingColorCollection() {
			   m_array = new DrawingColor[DEFAULT_CAPACITY];
		   } 
		   
		   /// Constructor for capacity
		   /// </summary>
		   public DrawingColorCollection(int capacity)  {
			   // A capacity of zero is allowed; the first Add then grows the array to
			   // DEFAULT_CAPACITY through EnsureCapacity.
			   m_array = new DrawingColor[capacity];
		   }


		   /// Copy constructor #1
		   /// <summary>
		   /// <param name="c">DrawingColorCollection to copy</param>
		   public DrawingColorCollection(DrawingColorCollection c) {
			   // The array is sized to the source count exactly, so a copied empty collection
			   // starts at capacity zero and grows on its first Add.
			   m_array = new DrawingColor[c.Count];
			   AddRange(c);
		   }

		   /// Copy constructor #2
		   /// </summary>
		   /// <param name="a">DrawingColor to copy</param>    
		   public DrawingColorCollection(DrawingColor[] a)  {
			   m_array = new DrawingColor[a.Length];
			   AddRange(a);
		   }

			#endregion

		   #region Tag
		   protected enum Tag {Default}
		   #endregion

		   #region Tag Constructor

		   /// Allow subclasses to avoid our default constructors
		   /// </summary>
		   /// <param name="tag"></param>
		   protected DrawingColorCollection(Tag tag) {
			   // Wrappers pass through here and keep no array of their own, so any member they do
			   // not override would fail on the null m_array.
			   m_array = null;
		   }

		   #endregion

			#region ICollection impl

		   /// Count returns the number of DrawingColors
		   /// </summary>
		   public virtual int Count { get {return m_count;} }

		   /// Copy items into a compatible array.
		   /// </summary>
		   public virtual void CopyTo( DrawingColor[] array) {
			   this.CopyTo(array, 0);
		   }

		   /// Copy items into a compatible array at a given index
		   /// </summary>
		   public virtual void CopyTo( DrawingColor[] array, int start) {

			   // GetUpperBound(0) + 1 is the destination length, so 5 items copied to a 10-slot
			   // array at start 6 fail because only 4 slots remain.
			   if (m_count > array.GetUpperBound(0) + 1 - start) {
				   throw (new System.ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]));
			   }
			   Array.Copy(m_array, 0, array, start, m_count);
		   }

		   /// Is this collection synchronized
		   /// </summary>
		   public virtual bool IsSynchronized { get {return m_array.IsSynchronized;} }

		   /// Return an object to be used to synchronized access to this collection
		   /// </summary>
		   public virtual object SyncRoot { get {return this;} }

		   #endregion

			#region System.Collections.IList impl

		   /// An integer indexer into this collection
		   /// </summary>
		   public virtual DrawingColor this[int index] {
			   get {
				   ValidateIndex(index); 
				   return (m_array[index]);
			   }

			   set {
				   ValidateIndex(index);
				   // Replacing an element counts as a change, so an enumerator that is running
				   // fails on its next MoveNext.
				   ++m_version;
				   m_array[index] = value;
			   }
		   }

		   /// Adds an item to the collection
		   /// </summary>
		   public virtual int Add( DrawingColor item) {

			   if ( m_count == m_array.Length) {
				   // Capacity grows only when the array is full, doubling each time: 16 becomes 32
				   // on the 17th Add.
				   EnsureCapacity(m_count + 1);
			   }

			   m_array[m_count] = item;
			   ++m_version;
			   // Returns the index the item was stored at, then increments the count.
			   return m_count++;  
		   }

		   /// Clear the collection
		   /// </summary>
		   public virtual void Clear() {
			   ++m_version;
			   // Clear gives back a fresh array of DEFAULT_CAPACITY instead of keeping the old
			   // capacity, so a large array is not held after clearing.
			   m_array = new DrawingColor[DEFAULT_CAPACITY];
			   m_count = 0;
		   }

		   /// Clone this object, and it's contents
		   /// </summary>
		   public virtual Object Clone()
		   {
			   // The clone is sized to the count, so its capacity equals the number of items, not
			   // the source's capacity.
			   DrawingColorCollection a = new DrawingColorCollection(m_count);
			   Array.Copy(m_array, 0, a.m_array, 0, m_count);
			   a.m_count = m_count;
			   // Copying the version has no effect on enumerators of the source, because each
			   // enumerator keeps a reference to its own collection.
			   a.m_version = m_version;

			   return (a);
		   }

		   /// Check if collection contains a specific item
		   /// </summary>
		   public virtual bool Contains(DrawingColor item) {

			   for ( int i=0; i != m_count; ++i) {
				   // Equals is called on the stored element, so the comparison follows
				   // DrawingColor's own Equals.
				   if ( m_array[i].Equals(item)) {
					   return (true);
				   }
			   }
			   return (false);
		   }

		   /// Return the index of a given item, or -1 if it is not in this collection
		   /// </summary>
		   public virtual int IndexOf(DrawingColor item) {

			   for ( int i=0; i != m_count; ++i) {
				   if ( m_array[i].Equals(item)) {
					   return (i);
				   }
			   }
			   return (-1);
		   }

		   /// Insert an item into this collection at a particular index.
		   /// </summary>
		   public virtual void Insert(int index, DrawingColor item) {

			   // Note: this means you can use Insert to place something at the end
			   // of a list as if it were a Push
			   ValidateIndex(index, true);

			   if ( m_count == m_array.Length) {
				   EnsureCapacity(m_count + 1);
			   }
			   if (index < m_count) {
				   // Elements from index to the end move up one slot before the new item is
				   // written into the gap.
				   Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			   }

			   m_array[index] = item;
			   m_count++;
			   ++m_version;
		   }

		   /// Remove a particular item object from this collection
		   /// </summary>
		   public virtual void Remove( DrawingColor item) {
			   int i=IndexOf(item);
			   if (i < 0)  {
				   throw (new System.ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]));
			   }
			   // The version is bumped here and again inside RemoveAt; enumerators only compare
			   // for inequality, so the double step has no other effect.
			   ++m_version;
			   RemoveAt(i);
		   }

		   /// Remove an item at a particular index from this collection
		   /// </summary>
		   public virtual void RemoveAt(int index) {
			   ValidateIndex(index);// Note: Microsoft.Net allows retrieval of Items from a position off the end of the list.

			   // The count is lowered first, so m_count - index is the number of elements after
			   // the removed one that shift down.
			   m_count--;
			   if (index < m_count) {
				   Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			   }

			   // We can't set the deleted entry equal to default(T), because that won't work for value types that the user does not want to have a default
			   // value specified.
			   DrawingColor[] tempObject = new DrawingColor[1]; 
			   // Copying a fresh one-element array writes the type's default into the vacated last
			   // slot, so the array no longer keeps the removed value.
			   Array.Copy(tempObject, 0, m_array, m_count, 1);

			   ++m_version;
		   }

		   /// Is this a fixed size collection?
		   /// </summary>
		   public virtual bool IsFixedSize { get {return false;} }   

		   /// Is this a read-only collection?
		   /// </summary>
		   public virtual bool IsReadOnly { get {return false;} }

		   #endregion

		   #region Adding strongly-typed iteration

		   /// Iterator getter
		   /// </summary>
		   public virtual IDrawingColorCollectionEnumerator GetEnumerator() {
			   return (new Enumerator(this));
		   }

		   /// The enumerator interface for this collection. 
		   /// </summary>
		   public interface IDrawingColorCollectionEnumerator {
               DrawingColor Current { get; }
			   bool MoveNext();
			   void Reset();
		   }

		   /// Default enumerator implementation
		   /// </summary>
		   private class Enumerator : System.Collections.IEnumerator, IDrawingColorCollectionEnumerator {

			   // Our collection
			   private DrawingColorCollection m_collection;
			   // Our index, see MoveNext()
			   private int m_index;
			   // Our version, we use this to verify the collection hasn't changed while we are 
			   // enumerating.
			   private int m_version;

			   /// Ctor
			   /// </summary>
			   internal Enumerator(DrawingColorCollection tc) {
				   m_collection = tc;
				   m_index = -1;
				   m_version = tc.m_version;
			   }

			   /// The item at the current position
			   /// </summary>
               public DrawingColor Current {
				   // Goes through the indexer, so reading Current before the first MoveNext or
				   // after the end throws an ArgumentOutOfRangeException.
				   get { return m_collection[m_index];}
			   }    

			   /// Returns true if there are more items and updates Current
			   /// </summary>
			   public bool MoveNext() {
				   // The version is checked before moving, so any Add, Insert, Remove or set since
				   // the enumerator was created makes MoveNext throw.
				   if (m_version != m_collection.m_version) {
					   throw(new System.InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]));
				   }

				   ++m_index;
				   if (m_index >= m_collection.Count) {
					   return (false);
				   }
				   return (true);
			   }

			   /// Reset the enumerator
			   /// </summary>
			   public void Reset() {
				   // Reset does not take the version again, so after a change it cannot make the
				   // enumerator usable.
				   m_index = -1;
			   }

			   /// Object based access
			   /// </summary>
			   object System.Collections.IEnumerator.Current {
				   get {return Current;}
			   }

		   }

		   #endregion

		   #region Synchronized version
		   /// Synchronized (thread-safe) wrapper 
		   /// </summary>
		   private class SyncDrawingColorCollection : DrawingColorCollection {

			   /// Our list we are synchronizing
			   /// </summary>
			   private DrawingColorCollection m_collection;
			   /// One object to synchronized everything
			   /// </summary>
			   private Object m_root;

			   internal SyncDrawingColorCollection( DrawingColorCollection list) : base(Tag.Default) {
				   m_root = list.SyncRoot;
				   m_collection = list;
			   }

				#region SyncDrawingColorCollection ICollection Impl

			   public override void CopyTo( DrawingColor[] array) {
				   lock( this.m_root) {
					   m_collection.CopyTo(array);
				   }
			   }
			   public override void CopyTo( DrawingColor[] array, int start) {
				   lock ( this.m_root) {
					   m_collection.CopyTo(array, start);
				   }
			   }
			   public override int Count { 
				   get { 
					   lock ( this.m_root) {
						   return (m_collection.Count);
					   }
				   }
			   }
			   public override bool IsSynchronized { get {return true;} } 
			   public override object SyncRoot { get {return m_root;} }

				#endregion

				#region SynchronizedDrawingColorCollection IList implementation

			   public override DrawingColor this[int i] {
				   get {
					   lock ( this.m_root) {
						   return (m_collection[i]);
					   }
				   }
				   set {
					   lock( this.m_root) {
						   m_collection[i] = value;
					   }
				   }
			   }
			   public override int Add(DrawingColor x) {
				   lock ( this.m_root)  {
					   return (m_collection.Add(x));
				   }
			   }
			   public override void Clear() {
				   lock (this.m_root) {
					   m_collection.Clear();
				   }
			   }
			   public override bool Contains(DrawingColor x) {
				   lock ( this.m_root) {
					   return (m_collection.Contains(x));
				   }
			   }
			   public override int IndexOf(DrawingColor x) {
				   lock ( this.m_root) {
					   return (m_collection.IndexOf(x));
				   }
			   } 
			   public override void Insert(int pos, DrawingColor x) {
				   lock( this.m_root) {
					   m_collection.Insert(pos, x);
				   }
			   }
			   public override void Remove( DrawingColor x) {
				   lock ( this.m_root) {
					   m_collection.Remove(x);
				   }
			   }
			   public override void RemoveAt(int pos) {
				   lock ( this.m_root) {
					   m_collection.RemoveAt(pos);
				   }
			   }
			   public override bool IsFixedSize { get {return m_collection.IsFixedSize;} }
			   public override bool IsReadOnly { get {return m_collection.IsReadOnly;} }
				#endregion

				#region SyncDrawingColorCollection Enumerator
			   public override DrawingColorCollection.IDrawingColorCollectionEnumerator GetEnumerator() {
				   lock ( this.m_root) {
					   // The lock covers only the creation of the enumerator; iterating later is
					   // not locked and can still detect concurrent changes through the version
					   // check.
					   return (m_collection.GetEnumerator());
				   }
			   }
				#endregion

				#region System.Collections.IList impl

			   public override int Capacity { 
				   get {
					   lock( this.m_root) {
						   return (m_collection.Capacity);
					   }
				   }
				   set {
					   lock ( this.m_root) {
						   m_collection.Capacity = value;
					   }
				   }
			   }
			   public override int AddRange(DrawingColorCollection x) {
				   lock ( this.m_root) {
					   return (m_collection.AddRange(x));
				   }
			   }
			   public override int AddRange(DrawingColor[] x) {
				   lock( this.m_root) {
					   return (m_collection.AddRange(x));
				   }
			   }
			   public override int AddRange(DrawingColor item, int count) {
				   lock ( this.m_root) {
					   return (m_collection.AddRange(item, count));
				   }
			   }
			   public override Object Clone() {
				   lock ( this.m_root) {
					   return (m_collection.Clone());
				   }
			   }
			   public override DrawingColor[] ToArray() {
				   lock ( this.m_root) {
					   return (m_collection.ToArray());
				   }
			   }
				#endregion
		   }
		   #endregion

		   #region Fixed size version

		   /// Provide a fixed-size version we can wrap a list with
		   /// </summary>
		   private class ReadOnlyDrawingColorCollection : DrawingColorCollection {

			   /// The collection we are fixing
			   /// </summary>
			   private DrawingColorCollection m_collection;

			   internal ReadOnlyDrawingColorCollection(DrawingColorCollection list) 
				   : base(Tag.Default) {
					   m_collection = list;
			   }

				#region ReadOnlyDrawingColorCollection ICollection impl

			   public override void CopyTo(DrawingColor[] array) {
				   m_collection.CopyTo(array);
			   }
			   public override void CopyTo(DrawingColor[] array, int start) {
				   m_collection.CopyTo(array, start);
			   }
			   public override int Count { get {return m_collection.Count;} }
			   public override bool IsSynchronized { get {return m_collection.IsSynchronized;} } 
			   public override object SyncRoot { get {return m_collection.SyncRoot;} }

				#endregion

				#region ReadOnlyDrawingColorCollection IList implementation 
				#region overrides
			   public override DrawingColor this[int i] {
                   get{return (m_collection[i]);}
				   set { 
					   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
				   }
			   }
				#endregion

				#region non implemented calls
			   public override int Add(DrawingColor x) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override void Clear() {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override bool Contains(DrawingColor x) {
				   return (m_collection.Contains(x));
			   }
			   public override int IndexOf(DrawingColor x) {
				   return (m_collection.IndexOf(x));
			   } 
			   public override void Insert(int pos, DrawingColor x) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override void Remove(DrawingColor x) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override void RemoveAt(int pos) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override bool IsFixedSize { get {return true;} }
			   public override bool IsReadOnly { get {return true;} }
				#endregion
				#endregion

				#region ReadOnlyDrawingColorCollection Enumerator
			   public override DrawingColorCollection.IDrawingColorCollectionEnumerator GetEnumerator() {
				   return (m_collection.GetEnumerator());
			   }
			   public override Object Clone() {
				   return (m_collection.Clone());
			   }
			   public override DrawingColor[] ToArray() {
				   return (m_collection.ToArray());
			   }
				#endregion

				#region ReadOnlyDrawingColorCollection implementation

				#region overrides
			   public override int Capacity { 
				   get {
					   return (m_collection.Capacity);
				   }

				   set {
					   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
				   }
			   }
				#endregion

				#region non-implemented calls
			   public override int AddRange(DrawingColorCollection x) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override int AddRange(DrawingColor[] x) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
			   public override int AddRange(DrawingColor item, int count) {
				   throw(new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]));
			   }
				#endregion

				#endregion
		   }
		   #endregion

			#region Public Helpers

		   /// Gets or sets the number of items the collection can hold
		   /// </summary>
		   public virtual int Capacity {
			   get {
				   return (m_array.Length);
			   }

			   set {
				   // Capacity is never set below the count, so shrinking cannot drop stored items.
				   if (value < m_count) {
					   value = m_count;
				   }
				   if (value != m_array.Length) {
					   if (value > 0) {
						   DrawingColor[] temp = new DrawingColor[value];
						   Array.Copy(m_array, temp, m_count);
						   m_array = temp;
					   }
					   else {
						   // A requested capacity of zero or less with no items resets to
						   // DEFAULT_CAPACITY, so TrimToSize on an empty list gives 16 slots, not
						   // 0.
						   m_array = new DrawingColor[DEFAULT_CAPACITY];
					   }
				   }
			   }
		   }

		   /// Set the size to the actual number of items used
		   /// </summary>
		   public virtual void TrimToSize() {
			   Capacity = m_count; 
		   }

		   ///This is useful if working with foreign array types.
		   /// </summary>
		   public virtual DrawingColor[] ToArray() {
			   DrawingColor[] a = new DrawingColor[m_count];
			   Array.Copy(m_array, 0, a, 0, m_count);
			   return (a);
		   }

		   #region AddRange

		   /// Add a collection of items to the end of this array
		   /// </summary>
		   public virtual int AddRange( DrawingColorCollection x) {
			   // Growth happens when the new count would reach or pass the array length, so an
			   // exact fit still grows the array.
			   if (m_count + x.Count >= m_array.Length) {
				   EnsureCapacity(m_count + x.Count);
			   }
			   // Copies through the source's CopyTo, so a wrapper passed as x copies its wrapped
			   // items.
			   x.CopyTo(m_array, m_count);
			   m_count += x.Count;
			   ++m_version;
			   return (m_count);
		   }

		   /// Add a C# style array of items to the end of this array
		   /// </summary>
		   public virtual int AddRange( DrawingColor[] x) {
			   if (m_count + x.Length >= m_array.Length) {
				   EnsureCapacity(m_count + x.Length);
			   }
			   Array.Copy(x, 0, m_array, m_count, x.Length);
			   m_count += x.Length;
			   ++m_version;
			   return (m_count);
		   }

		   /// Add a C# style array of items to the end of this array
		   /// </summary>
		   public virtual int AddRange(DrawingColor item, int count) {

			   // A negative count skips the loop but still lowers m_count.
			   if (m_count + count >= m_array.Length) {
				   EnsureCapacity(m_count + count);
			   }
			   for (int i=0;i<count;i++) {
				   m_array[m_count+i] = item;
			   }
			   m_count += count;
			   ++m_version;
			   return (m_count);
		   }
		   #endregion AddRange

			#endregion Public Helpers

			#region Private/Internal Helpers

		   /// ValidateIndex provides uniform handling of index validation
		   /// </summary>
		   private void ValidateIndex(int i)  {
			   this.ValidateIndex(i, false);
		   }

		   /// ValidateIndex provides uniform handling of index validation
		   /// </summary>
		   private void ValidateIndex(int i, bool allowEqualEnd) {
			   // With allowEqualEnd the index may equal the count, which lets Insert append;
			   // otherwise the highest valid index is Count - 1.
			   int max = (allowEqualEnd) ? (m_count) : (m_count-1);
			   if (i < 0 || i > max) {
				   throw (new System.ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]));
			   }
		   }

		   /// Insure the array can hold at least 'min' items
		   /// </summary>
		   private void EnsureCapacity( int min) {
			   // Doubling keeps repeated Adds cheap; when the requested minimum is larger, as in a
			   // big AddRange, the minimum is used instead.
			   int temp = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			   if (temp < min) {
				   temp = min;
			   }			
			   Capacity = temp;
		   }

			#endregion

			#region System.Collections.ICollection impl

		   /// Interface implemenation
		   /// </summary>
		   void System.Collections.ICollection.CopyTo( Array array, int start) {
			   // The cast throws InvalidCastException unless the destination really is a
			   // DrawingColor array.
			   CopyTo( (DrawingColor[])array, start);
		   }

			#endregion

			#region System.Collections.IList impl

		   /// interface
		   object System.Collections.IList.this[int i] {
			   get { return this[i]; }
			   set { this[i] = (DrawingColor) value; }
		   }

		   /// interface
		   int System.Collections.IList.Add(object x) {
			   return Add((DrawingColor) x);
		   }

		   /// interface
		   bool System.Collections.IList.Contains(object x) {
			   return Contains((DrawingColor) x);
		   }

		   /// interface
		   int System.Collections.IList.IndexOf(object x) {
			   return IndexOf((DrawingColor) x);
		   }

		   /// interface
		   void System.Collections.IList.Insert(int pos, object x) {
			   Insert(pos, (DrawingColor) x);
		   }

		   /// interface
		   void System.Collections.IList.Remove(object x) {
			   Remove((DrawingColor) x);
		   }

		   /// interface
		   void System.Collections.IList.RemoveAt(int pos) {
			   RemoveAt(pos);
		   }

		   /// interface
		   System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			   // The enumerator is also an IEnumerator, so foreach through the non-generic
			   // interface gets the same version checks.
			   return (System.Collections.IEnumerator) GetEnumerator();
		   }
		   #endregion

		internal class DrawingColorCollectionProxy
		{
			readonly DrawingColorCollection m_source;
			public DrawingColorCollectionProxy(DrawingColorCollection source)
			{
				m_source = source;
			}

			[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
			public DrawingColor[] Data
			{
				get
				{
					// Copies the items into a plain array so the debugger shows only the used
					// slots, not the spare capacity.
					DrawingColor[] temp = new DrawingColor[m_source.Count];
					for(int i = 0; i < m_source.Count; i++)
						temp[i] = m_source[i];
					return temp;
				}
			}
		}
	}
	#endregion

}
