using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Support.Support
{

	/// <summary>
    /// Implements a variable-size List that uses an array of char objects to 
    /// store the elements. A List has a capacity, which is the allocated 
    /// length of the internal array. As elements are added to a List, the 
    /// capacity of the List is automatically increased as required by 
    /// reallocating the internal array.
    /// 
    /// This class is a mirror of a standard .NET ICollection-derived class,
    /// but instead of storing objects, it is strongly-typed to store a primitive
    /// type (char).
    /// 
    /// Storing primitive types directly means that there is less overhead per-
    /// item stored, since a reference never exists.
    /// 
    /// To simplify querying the number of contained elements, this class uses 
    /// Count instead of Length to conform with the .NET methodology.
    /// </summary>
	/// <remarks>
		/// <para>
		/// If the size of the collection can be estimated, allocating the 
		/// necessary capacity up front can prevent the collection from 
		/// needing to reallocate on adding elements. The capacity can 
		/// be set with the Capacity property or specified in a constructor.
		/// </para>
    /// </remarks> 
	[Serializable()]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Diagnostics.DebuggerDisplay("Count = {Count}")]
	[System.Diagnostics.DebuggerTypeProxy(typeof(CharCollectionProxy))]
	public class CharCollection : ICollection, IEnumerable, IList, ICloneable
	{
		private const int  DEFAULT_CAPACITY = 16;
		private     char[] m_array;
        private     int    m_count;
        [NonSerialized()]
		private     int    m_version;

		/// <summary>   
		/// Creates a synchronized (thread-safe) wrapper for a CharCollection instance.
		/// </summary>
        /// <param name="list">
        /// The CharCollection instance to synchronize.
        /// </param> 
        /// <returns>
		/// Returns a synchronized (thread-safe) CharCollection wrapper.
        /// </returns>
		public static CharCollection Synchronized(CharCollection list) 
		{
			// A null list is rejected here, so the wrapper never holds a null collection.
			if (list == null)
				throw new ArgumentNullException("list");

    		// The wrapper and the original share one backing collection. Code that modifies the
    		// original directly bypasses the wrapper's lock.
    		return new SyncCharCollection(list);
		}


		/// <summary>
		/// Creates a read-only wrapper for a CharCollection instance.
		/// </summary>
        /// <param name="list">        
		/// The CharCollection instance for which a read-only wrapper should be created.
		/// </param> 
		/// <returns>        
		/// Returns a read-only CharCollection wrapper around the given CharCollection.
        /// </returns>
		public static CharCollection ReadOnly(CharCollection list) 
		{
			if (list == null)
				throw new ArgumentNullException("list");

    		// The result is a view over the live list, not a snapshot of it.
    		return new ReadOnlyCharCollection(list);
		}

		/// <summary>
		/// Initializes a new instance of the CharCollection class that is empty 
        /// and has the default initial capacity.
		/// </summary>
        /// <example>
        /// The following example illustrates how to create and initialize 
        /// an CharCollection with the default contructor. It also shows that 
        /// the initial capacity of a newly constructed CharCollection is 16.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// Console.WriteLine("Capacity after combining 5 elements: " + myList.Capacity.ToString())
        /// 
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// Console.WriteLine("Capacity after combining 5 elements: " + myList.Capacity);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// Console::WriteLine(S"Capacity after combining 5 elements: {0}", myList -> Capacity.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public CharCollection()
		{
			// The default capacity is 16 elements, which is also the size Clear and a zero
			// capacity return to.
			m_array = new char[DEFAULT_CAPACITY];
		}

		/// <summary>
        /// Initializes a new instance of the CharCollection class with the specified initial 
        /// capacity.
		/// </summary>
		/// <remarks>
		/// <para>
        /// If the size of the collection can be estimated, using this 
        /// constructor to allocate the necessary capacity up front will 
        /// prevent the collection from needing to reallocate itself as 
        /// elements are added.
        /// </para> 
		/// </remarks> 
        /// <param name="capacity">
        /// The number of elements that the new CharCollection is initially capable of storing.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="capacity"/> is less than zero.</p>
        /// </exception> 
        /// <example>
        /// The following example illustrates how to create and initialize 
        /// an CharCollection with a specific contructor. It also shows that 
        /// the initial capacity of the newly constructed CharCollection matches 
        /// the value given by the capacity parameter.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection(20)
        /// Console.WriteLine("Capacity after combining 5 elements: " + myList.Capacity.ToString())
        /// 
        /// [C#]
        /// CharCollection myList = new CharCollection(20);
        /// Console.WriteLine("Capacity after combining 5 elements: " + myList.Capacity);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection(20);
        /// Console::WriteLine(S"Capacity after combining 5 elements: {0}", myList -> Capacity.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public CharCollection(int capacity)
		{
			// The array is allocated at exactly the requested size. A size of zero is allowed and
			// grows to 16 on the first Add.
			m_array = new char[capacity];
		}

        /// <summary>
		/// Initializes a new instance of the CharCollection class containing elements copied 
        /// from the passed CharCollection.
		/// </summary>
		/// <remarks>
		/// <para>
        /// If the size of the collection can be estimated, using this 
        /// constructor to allocate the necessary capacity up front will 
        /// prevent the collection from needing to reallocate itself as 
        /// elements are added.
        /// </para> 
		/// </remarks> 
        /// <param name="c">        
        /// The CharCollection whose elements are copied to the new collection.
        /// </param>  
        /// <exception cref="System.ArgumentNullException">
        /// <p><paramref name="c"/> is null.</p>
        /// </exception> 
        /// <example>
        /// The following example illustrates the behavior of the 
        /// CharCollection(CharCollection) constructor. It shows that the 
        /// new CharCollection will contain the same elements as the 
        /// CharCollection passed as a parameter.
        /// <code>
        /// [Visual Basic]
        /// Dim tc As New CharCollection()
        /// tc.AddRange(New Char() {"z", "w", "x", "y"})
        ///
        /// Console.WriteLine("Source - " & ListToString(tc))
        ///
        /// Dim fromTC As CharCollection = New CharCollection(tc)
        /// Console.WriteLine("fromTC - " & ListToString(fromTC))
        ///
        /// [C#]
        /// CharCollection tc = new CharCollection();
        /// tc.AddRange(new char[] {'f', 'o', 'o', ' ', 'b', 'a', 'r'} );
        ///
        /// Console.WriteLine("Source - " + ListToString(tc));
        ///
        /// CharCollection fromTC = new CharCollection(tc);
        /// Console.WriteLine("fromTC - " + ListToString(fromTC));
        ///
        /// [C++]
        /// Char temp0[] = {_T('f'), _T('o'), _T('o'), _T(' '), _T('b'), _T('a'), _T('r')};
        ///
        /// CharCollection* tc = new CharCollection();
        /// tc->AddRange(temp0);
        ///
        /// Console::WriteLine(S"Source - {0}", ListToString(tc));
        ///
        /// CharCollection* fromTC = new CharCollection(tc);
        /// Console::WriteLine(S"tc Test - {0}", ListToString(fromTC));
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public CharCollection(CharCollection c)
		{
			// The array is sized to exactly c.Count, but AddRange's >= test then finds it full and
			// doubles it. For example, copying 5 elements leaves a capacity of 10. An empty source
			// gives a length-0 array, which EnsureCapacity turns into 16.
			m_array = new char[c.Count];
			AddRange(c);
		}

        /// <summary>
		/// Initializes a new instance of the CharCollection class containing elements copied 
        /// from the passed array.
		/// </summary>
		/// <remarks>
		/// <para>
        /// If the size of the collection can be estimated, using this 
        /// constructor to allocate the necessary capacity up front will 
        /// prevent the collection from needing to reallocate itself as 
        /// elements are added.
        /// </para> 
		/// </remarks> 
        /// <param name="a">        
        /// The array whose elements are copied to the new collection.
        /// </param>  
        /// <exception cref="System.ArgumentNullException">
        /// <p><paramref name="a"/> is null.</p>
        /// </exception> 
        /// <example>
        /// The following example illustrates the behavior of the 
        /// CharCollection(char[]) constructor. It shows that the 
        /// new CharCollection will contain the same elements as the 
        /// array passed as a parameter.
        /// <code>
        /// [Visual Basic]
        /// Dim myArray as Char() = New Char() {"a", "b", "c", "d", "e"}
        /// Dim fromArray As New CharCollection(myArray)
        /// Console.WriteLine("MyArray has " & myArray.Length & " elements and fromArray has " & fromArray.Count & " elements.")
        ///
        /// [C#]
        /// char[] myArray = {'a', 'b', 'c', 'd', 'e'};
        /// CharCollection fromArray = new CharCollection(myArray);
        /// Console.WriteLine("MyArray has " + myArray.Length + " elements and fromArray has " + fromArray.Count + " elements.");
        ///
        /// [C++]
        /// Char myArray [] = {_T('a'), _T('b'), _T('c'), _T('d'), _T('e')};
	    /// CharCollection* fromArray = new CharCollection(myArray);
	    /// Console::WriteLine(S"MyArray has {0} elements and fromArray has {1} elements.", __box(sizeof(myArray)), fromArray -> Count.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public CharCollection(char[] a)
		{
			// The same sizing applies here: a 5-element array ends with a capacity of 10, and an
			// empty array ends with 16. A null argument fails on a.Length with a
			// NullReferenceException, which is thrown before AddRange runs.
			m_array = new char[a.Length];
			AddRange(a);
		}

        /// <summary>
        /// Creates a partially initialized instance for use by the collection wrappers.
        /// </summary>
        /// <param name="t">
        /// The CharCollection.Tag object that specifies use of the default constructor
        /// behavior.
        /// </param> 
        protected CharCollection(Tag t)
		{
			// This constructor is called in the collection wrappers to create partially initialized
            // content.  We set m_array to null to indicate that this is only a partially-created 
            // object.
            m_array = null;
		}

		/// <summary>
		/// Gets the number of elements actually contained in the collection.
		/// </summary>
        /// <example>
        /// The following sample illustrates the use of the Count property. It shows
        /// that the count value returns the number of elements contained in the 
        /// collection.
        /// <code>
        /// [Visual Basic]
        /// Dim e As New CharCollection()
        /// PrintCountAndCapacity(e)
        ///
        /// [C#]
        /// CharCollection e = new CharCollection();
        /// PrintCountAndCapacity(e);
        ///
        /// [C++]
        /// CharCollection* e = new CharCollection();
	    /// PrintCountAndCapacity(e);
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int Count
		{
			get {return m_count;}
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional
		/// array.
		/// </summary>
        /// <param name="array">        
        /// The one-dimensional array to copy to.
        /// </param>  
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="array"/> is null.</p>
        /// </exception>
		public virtual void CopyTo(char[] array)
		{
			CopyTo(array, 0);
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional
		/// array, starting at the specified index of the target array.
		/// </summary>
        /// <param name="array">        
        /// The one-dimensional array to copy to.
        /// </param> 
        /// <param name="start">        
        /// The zero-based index in <paramref name="array"/> at which copying begins.
        /// </param>  
        /// <exception cref="System.ArgumentException">
        /// <p><paramref name="array"/> is multidimensional.</p>
        /// <p>-or-</p>
        /// <p>The number of elements in the source 
        /// CharCollection is greater than the available space from 
        /// <paramref name="start"/> to the end of the destination 
        /// <paramref name="array"/>.</p>
        /// </exception> 
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="start"/> is less than the lower bound of <paramref name="array"/>.</p>
        /// </exception>
		public virtual void CopyTo(char[] array, int start)
		{
			// The free room is the array's length minus start. For example, a 10-element array
			// with start 4 leaves 6 slots, so 7 elements are rejected. A start beyond the array or
			// below zero is left for Array.Copy to reject.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

			Array.Copy(m_array, 0, array, start, m_count);
		}

		/// <summary>
		/// Gets a value indicating whether access to the collection is
		/// synchronized (thread-safe). For a CharCollection, this property always
		/// returns false.
		/// </summary>
        /// <value>
        /// For a CharCollection, this property always
		/// returns false.
        /// </value>
		public virtual bool IsSynchronized
		{
			// A plain char array always reports false here, so the unwrapped collection never
			// claims to be synchronized.
			get {return m_array.IsSynchronized;}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to a CharCollection.
		/// </summary>
        /// <value>
        /// An object that can be used to synchronize access to a CharCollection.
        /// </value>
		public virtual object SyncRoot
		{
			// The sync root is the collection itself, so it stays the same when Clear or a
			// capacity change replaces the backing array.
			get {return this;}
		}

		/// <summary>
        /// Gets or sets the element at the specified index.
		/// </summary>
        /// <param name="index">        
        /// The zero-based index of the element.
        /// </param> 
        /// <value>
        /// The element at the specified index.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="index"/> is less than zero.</p>
        /// <p>-or-</p>
        /// <p><paramref name="index"/> is equal to or greater than <see cref="CharCollection.Count"/>.</p>
        /// </exception> 
		public virtual char this[int index]
		{
			get
			{
				ValidateIndex(index);
				return m_array[index];
			}
			set
			{
				ValidateIndex(index);
				// Setting an element counts as a modification, so an open enumerator will throw on
				// its next MoveNext even though Count is unchanged.
				++m_version;
				m_array[index] = value;
			}
		}

		/// <summary>
		/// Adds a char to the end of a CharCollection.
		/// </summary>
		/// <remarks>
		/// <para>
        /// If <see cref="CharCollection.Count"/> already equals <see cref="CharCollection.Capacity"/>,
        /// the capacity of the CharCollection is increased by automatically
        /// reallocating the internal array, and the existing elements are copied to
        /// the new array before the new element is added.
        /// </para> 
		/// </remarks> 
        /// <param name="item">
        /// The char to be added to the end of the CharCollection.
        /// </param>
        /// <returns>
        /// The CharCollection index at which the <paramref name="item"/> has been added.
        /// </returns> 
        /// <example>
        /// The following example illustrates the use of the Count property. It shows
        /// the value of Count before and after combining an item. It also shows that 
        /// the initial Capacity doubles when it is exceeded.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// Dim i As Integer
        /// For i = 0 To 5
        ///     myList.Add(i)
        /// Next i
        /// Console.WriteLine("Capacity after combining 5 elements: " & myList.Capacity.ToString())
        ///
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// for(int i=0; i &lt; 5; i++) {
        ///     myList.Add(i);
        /// }
        /// Console.WriteLine("Capacity after combining 5 elements: " + myList.Capacity);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// for(int i = 0; i &lt; 5; i++) {
        ///     myList -> Add(i.ToString());
        /// }
        /// Console::WriteLine(S"Capacity after combining 5 elements: {0}", myList -> Capacity.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int Add(char item)
		{
			// The array grows only when it is completely full. A zero-length array from the
			// capacity constructor grows straight to the default 16 on the first Add.
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);

			m_array[m_count] = item;
			m_version++;

			// The post-increment returns the index the item was written to, which is the old
			// count, and then advances the count.
			return m_count++;
		}

		/// <summary>
        /// Removes all elements from the CharCollection.
		/// </summary>
        /// <remarks>
		/// <para>
		/// Count is set to 0 and the backing array is replaced by one of the default capacity.
		/// To reset the capacity of the CharCollection, call <see cref="CharCollection.TrimToSize"/>.
		/// </para> 
		/// </remarks> 
		/// <example>
        /// The following example illustrates the use of the Clear method.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// myList.Add(1)
        /// myList.Add(2)
        /// myList.Add(3)
        /// myList.Add(4)
        /// Console.WriteLine("Before Clear")
        /// PrintValues(myList)
        /// myList.Clear()
        /// Console.WriteLine("After Clear")
        /// PrintValues(myList)
        ///
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// myList.Add(1);
        /// myList.Add(2);
        /// myList.Add(3);
        /// myList.Add(4);
        /// Console.WriteLine("Before Clear");
        /// PrintValues(myList);
        /// myList.Clear();
        /// Console.WriteLine("After Clear");
        /// PrintValues(myList);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// myList -> Add(1);
        /// myList -> Add(2);
        /// myList -> Add(3);
        /// myList -> Add(4);
        /// Console::WriteLine(S"Before Clear");
        /// PrintValues(myList);
        /// myList -> Clear();
        /// Console::WriteLine(S"After Clear");
        /// PrintValues(myList);
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual void Clear()
		{
			++m_version;
			// Clear allocates a new array instead of zeroing the old one, so capacity falls back
			// to 16 after a Clear.
			m_array = new Char[DEFAULT_CAPACITY];
			m_count  = 0;
		}

		/// <summary>
        /// Creates a shallow copy of a CharCollection.
		/// </summary>
        /// <returns>
        /// A shallow copy of the CharCollection.
        /// </returns>
		public virtual object Clone()
		{
			// The clone gets a backing array of exactly m_count elements and its own storage, so
			// later changes to either collection do not affect the other. When m_count is zero,
			// the clone starts with a length-0 array, and its first Add grows it to 16.
			int count = Count;
			CharCollection cc = new CharCollection(count);
			CopyTo(cc.m_array, 0);
			cc.m_count   = count;
			// The clone starts with the source's version number. Versions are only compared
			// between a collection and its own enumerators, so sharing the number does not let one
			// collection's enumerator notice the other's changes.
			cc.m_version = m_version;

			return cc;
		}

		/// <summary>
		/// Determines whether an element is in the CharCollection.
		/// </summary>
        /// <param name="item">        
        /// The char to locate in the CharCollection.
        /// </param> 
        /// <returns>
        /// <p> <b>true</b> if <paramref name="item"/> is found in the 
        /// CharCollection; otherwise <b>false</b></p>
        /// </returns> 
        /// <example>
        /// The following sample illustrates the use of the Contains method. It shows
        /// that the Contains method will return true if the item exists in 
        /// the collection. It returns false if it does not exist in the collection.
        /// <code>
        /// [Visual Basic]
        /// Dim myCharIntefaceObject As Char = New Char()
        /// Dim myArrayInterfaceObject As Char() = New Char() {"a", "b", "c", "d", "e"}
        /// Dim fromArray As New CharCollection(myArrayInterfaceObject)
        /// Console.WriteLine("Does fromArray contain myCharIntefaceObject? " & fromArray.Contains(myCharIntefaceObject))
        ///
        /// [C#]
        /// char myCharIntefaceObject = (char)(new object());
        /// char[] myArrayInterfaceObject = {'a', 'b', 'c', 'd', 'e'};
        /// CharCollection fromArray = new CharCollection(myArrayInterfaceObject);
        /// Console.WriteLine("Does fromArray contain myCharIntefaceObject? " + fromArray.Contains(myCharIntefaceObject));
        ///
        /// [C++]
        /// Char myCharIntefaceObject = static_cast&lt;Char&gt;(new Object());
        /// Char myArrayInterfaceObject[] = {'a', 'b', 'c', 'd', 'e'};
        /// CharCollection* fromArray = new CharCollection(myArrayInterfaceObject);
        /// Console::WriteLine(S"Does fromArray contain myCharIntefaceObject? {0}", __box(fromArray -> Contains(myCharIntefaceObject)));
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual bool Contains(char item)
		{
			for (int i=0; i!=m_count; ++i)
				if (m_array[i].Equals(item)) return true;

			return false;
		}

		/// <summary>
		/// Searches the CharCollection for an element and returns the 
		/// zero-based index of its first occurrence.
		/// </summary>
        /// <returns>
        /// The zero-based index of item in the CharCollection, if
        /// item is found; otherwise, -1.
        /// </returns> 
		public virtual int IndexOf(char item)
		{
			for (int i=0; i!=m_count; ++i)
				if (m_array[i].Equals(item)) return i;

			return -1;
		}

		/// <summary>
		/// Inserts an element into the CharCollection at the given index.
		/// </summary>
        /// <param name="index">        
        /// The index at which item should be inserted.
        /// </param>
        /// <param name="item">        
        /// The char to insert.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="index"/> is less than zero</p>
        /// <p>-or-</p>
        /// <p><paramref name="index"/> is greater than <see cref="CharCollection.Count"/>.</p>
        /// </exception> 
		public virtual void Insert(int index, char item)
		{
            // Note that insertions at the end are legal.
            ValidateIndex(index, true);

            // Capacity must be ensured before the shift, because the shift writes one slot past
            // the current last element.
            if (m_count == m_array.Length)           
				EnsureCapacity(m_count + 1);           

            // An insert at index == m_count needs no shift. Otherwise the elements from index
            // onward move up one place. Array.Copy handles the overlapping source and destination
            // correctly.
            if (index < m_count)
			    Array.Copy(m_array, index, m_array, index+1, m_count-index);
		
			m_array[index] = item;
			++m_count;
			++m_version;
		}

		/// <summary>
		/// Removes the first occurrence of a specific element from the 
        /// CharCollection.
		/// </summary>
        /// <param name="item">
        /// The char to remove from the CharCollection.
        /// </param> 
        /// <exception cref="System.ArgumentException">
        /// <p>The specified <paramref name="item"/> was not found in the <see cref="CharCollection"/>.</p>
        /// </exception>
		public virtual void Remove(char item)
		{
			// IndexOf finds the first match, so only the first of several duplicates is removed. A
			// missing item throws instead of returning quietly.
			int i = IndexOf(item);
            if (i < 0)
                throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
            
            // The version changes here and again inside RemoveAt, so one Remove advances it by
            // two. Enumerators only test for inequality, so the step size does not matter.
            ++m_version;
			RemoveAt(i);
		}
		
		/// <summary>
		/// Removes the element at the specified index of the CharCollection.
		/// </summary>
        /// <param name="index">        
        /// The zero-based index of the element to remove.
        /// </param>  
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="index"/> is less than zero.</p>
        /// <p>-or-</p>
        /// <p><paramref name="index"/> is equal to or greater than <see cref="CharCollection.Count"/></p>
        /// </exception>
		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);

            // The count is decremented before the shift, so m_count-index is exactly the number of
            // elements after the removed one. For example, count 5 with index 1 becomes count 4,
            // and 3 elements move down one place.
            --m_count;
            if (index < m_count)
			    Array.Copy(m_array, index+1, m_array, index, m_count-index);
			
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase.
            char[] temp = new char[1];
            // The vacated last slot is overwritten with a default char so that the unused tail
            // past m_count holds only zeros. At this point m_count already points at that old last
            // slot.
            Array.Copy(temp, 0, m_array, m_count, 1);
			++m_version;
		}
		
		/// <summary>
        /// Gets a value indicating whether a CharCollection has a fixed size. For a
        /// CharCollection, this property always returns false.
		/// </summary>
        /// <value>
        /// For a CharCollection, this property always returns false.
        /// </value>
		public virtual bool IsFixedSize
		{
			get {return false;}
		}

		/// <summary>
        /// Gets a value indicating whether a CharCollection is read-only. For a CharCollection,
        /// this property always returns false.
		/// </summary>
        /// <value>
        /// For a CharCollection, this property always returns false.
        /// </value>
		public virtual bool IsReadOnly
		{
			get {return false;}
		}

		/// <summary>
        /// Returns an enumerator that can iterate through a CharCollection.
		/// </summary>
        /// <returns>
        /// An ICharCollectionEnumerator for the entire CharCollection.
        /// </returns>
        /// <example>
        /// The following sample illustrates how to use a IStringCollectionEnumerator to iterate through 
        /// the values contained in an CharCollection.
        /// <code>
        /// [Visual Basic]
        /// Dim myArrayList As New CharCollection()
        /// myArrayList.AddRange(New Char() {"The", "quick", "brown", "fox"} )
        ///
        /// Dim chIter As IEnumerator = myArrayList.GetEnumerator()
        /// Dim ch As Object
        /// While chIter.MoveNext()
        ///     ch = chIter.Current
        ///     Console.WriteLine(ch)
        /// End While
        ///
        /// [C#]
        /// CharCollection myArrayList = new CharCollection();
        /// myArrayList.AddRange(new char[] {'T', 'h', 'e', ' ', 'q', 'u', 'i', 'c', 'k', ' ', 'b', 'r', 'o', 'w', 'n', ' ', 'f', 'o', 'x'});
        ///
        /// CharCollection.IStringCollectionEnumerator chIter = myArrayList.GetEnumerator();
        /// Object ch;
        /// while (chIter.MoveNext())
        /// {
        ///     ch = chIter.Current;
        ///     Console.WriteLine(ch);
        /// }
        ///
        /// [C++]
        /// Char temp0 [] = {_T('T'), _T('h'), _T('e'), _T(' '), _T('q'), _T('u'), _T('i'), _T('c'), _T('k'), _T(' '), _T('b'), _T('r'), _T('o'), _T('w'), _T('n'), _T(' '), _T('f'), _T('o'), _T('x')};
        ///
        /// CharCollection* myArrayList = new CharCollection();
        /// myArrayList->AddRange(temp0);
        ///
        /// ChCollection::IStringCollectionEnumerator* chIter = myArrayList->GetEnumerator();
        /// Object* ch;
        /// while (chIter->MoveNext()) {
        ///     ch = chIter->Current;
        ///     Console::WriteLine(ch);
        /// }
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual ICharCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary>
        /// Gets or sets the number of elements that the CharCollection can contain.
		/// </summary>
        /// <value> 
        /// The number of elements that the CharCollection can contain.
        /// </value> 
        /// <remarks>
        /// <para>
        /// A value less than the current number of elements is raised to that number.
        /// </para>
        /// </remarks>
        /// <example>
        /// The following sample illustrates the use of the Capacity property. It shows
        /// that the capacity returns the number of elements that the CharCollection can contain.
        /// <code>
        /// [Visual Basic]
        /// Dim myArrayList As New CharCollection()
        /// myArrayList.Add("The quick brown fox jumps over the lazy dog")
        ///
        /// Console.WriteLine("myArrayList.Capacity: " & myArrayList.Capacity.ToString())
        ///
        /// [C#]
        /// CharCollection myArrayList = new CharCollection();
        /// myArrayList.Add("The quick brown fox jumps over the lazy dog");
        ///
        /// Console.WriteLine("myArrayList.Capacity: " + myArrayList.Capacity);
        ///
        /// [C++]
        /// CharCollection* myArrayList = new CharCollection();
        /// myArrayList -> Add(S"The quick brown fox jumps over the lazy dog");
        ///
        /// Console::WriteLine(S"myArrayList.Capacity: {0}", myArrayList -> Capacity.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int Capacity
		{
			get {return m_array.Length;}
			set
			{
                // The requested value is clamped silently rather than rejected, so setting a
                // capacity below Count keeps every element. For example, count 7 with a request of
                // 3 gives a capacity of 7.
                if (value < m_count) // Make sure the value we're trying to set is legal
                    value = m_count;

				// When the value equals the current length, nothing is reallocated and the array
				// stays the same object.
				if (value != m_array.Length)
				{
					// A requested capacity of zero (only reachable when the count is also zero) is
					// replaced by a fresh array of the default size. This means TrimToSize on an
					// empty collection ends with a capacity of 16, not 0.
					if (value > 0)
					{
						char[] newIndex = new char[value];
						Array.Copy(m_array, newIndex, m_count);
						m_array = newIndex;
					}
					else
						m_array = new char[DEFAULT_CAPACITY];
				}
			}
		}
		
		/// <summary>
		/// Adds the elements of another CharCollection to the end of the CharCollection.
		/// </summary>
        /// <param name="x">        
        /// The CharCollection whose elements should be added to the end of this CharCollection.  The collection itself 
        /// cannot be null.
        /// </param>
        /// <returns>
        /// The new CharCollection.Count.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <p><paramref name="x"/> is null.</p>
        /// </exception>
        /// <example>
        /// The following example illustrates the use of AddRange to combine two CharCollections together into 
        /// a single, larger list.
        /// <code>
        /// [Visual Basic]
        /// Dim tc As New CharCollection()
        /// tc.AddRange(New Char() {"The", "quick", "brown", "fox"})
        ///
        /// Dim tc2 As New CharCollection()
        /// tc2.AddRange(New Char() {"jumps", "over", "the", "lazy", "dog"})
        ///
        /// Console.WriteLine("Source - " & ListToString(tc))
        /// Console.WriteLine("Source - " & ListToString(tc2))
        ///
        /// tc.AddRange(tc2)
        /// Console.WriteLine("AddRange - " & ListToString(tc))
        ///
        /// [C#]
        /// CharCollection tc = new CharCollection();
        /// tc.AddRange(new char[] {'f', 'o', 'o', ' ', 'b', 'a', 'r'} );
        ///
        /// CharCollection tc2 = new CharCollection();
        /// tc2.AddRange(new char[] {'5', ' ', '6', ' ', '7'});
        ///
        /// Console.WriteLine("Source - " + ListToString(tc));
        /// Console.WriteLine("Source - " + ListToString(tc2));
        ///
        /// tc.AddRange(tc2);
        /// Console.WriteLine("AddRange - " + ListToString(tc));
        ///
        /// [C++]
        /// Char temp0[] = {_T('f'), _T('o'), _T('o'), _T(' '), _T('b'), _T('a'), _T('r')};
        /// Char temp1[] = {_T('5'), _T(' '), _T('6'), _T(' '), _T('7')};
        ///
        /// CharCollection* tc = new CharCollection();
        /// tc->AddRange(temp0);
        ///
        /// CharCollection* tc2 = new CharCollection();
        /// tc2->AddRange(temp1);
        ///
        /// Console::WriteLine(S"Source - {0}", ListToString(tc));
        /// Console::WriteLine(S"Source - {0}", ListToString(tc2));
        ///
        /// tc->AddRange(tc2);
        /// Console::WriteLine(S"tc.AddRange(tc2) - {0}", ListToString(tc));
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int AddRange(CharCollection x) 
		{
			// The test uses >= rather than >, so the array also grows when the incoming elements
			// would fill it exactly. For example, with count 10, 6 incoming and length 16, the
			// array grows to 32 even though 16 slots would have been enough.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count);

			// The source writes into this array through its own CopyTo. When x is this same
			// collection, its Count is read before the copy, so the existing elements are
			// duplicated once.
			x.CopyTo(m_array, m_count);
			m_count  += x.Count;
            m_version++;

			return m_count;
		}

        /// <summary>
        /// Adds the elements of an array to the end of the CharCollection.
        /// </summary>
        /// <param name="x">        
        /// The array whose elements should be added to the end of the CharCollection.  The array itself 
        /// cannot be null.
        /// </param>
        /// <returns>
        /// The new CharCollection.Count.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <p><paramref name="x"/> is null.</p>
        /// </exception>
        /// <example>
        /// The following sample illustrates the use of the AddRange method.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// Dim myArray As Char() = New Char() {"one", "two", "three", "four"}
        /// Console.WriteLine("count of myList before AddRange: " + myList.Count.ToString())
        /// myList.AddRange(myArray)
        /// Console.WriteLine("count of myList after AddRange: " + myList.Count.ToString())
        ///
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// char[] myArray = {'o', 'n', 'e', ' ', 't', 'w', 'o', ' ', 't', 'h', 'r', 'e', 'e', ' ', 'f', 'o', 'u', 'r'};
        /// Console.WriteLine("count of myList before AddRange: " + myList.Count);
        /// myList.AddRange(myArray);
        /// Console.WriteLine("count of myList after AddRange: " + myList.Count);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// Char myArray[] = {_T('o'), _T('n'), _T('e'), _T(' '), _T('t'), _T('w'), _T('o'), _T(' '), _T('t'), _T('h'), _T('r'), _T('e'), _T('e'), _T(' '), _T('f'), _T('o'), _T('u'), _T('r')};
        /// Console::WriteLine(S"count of myList before AddRange: {0}", myList -> Count.ToString());
        /// myList -> AddRange(myArray);
        /// Console::WriteLine(S"count of myList after AddRange: {0}", myList -> Count.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int AddRange(char[] x) 
		{
			// A null array fails on x.Length here, before any state changes. The >= test grows the
			// array even when the new elements would fit exactly.
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);

			// The elements are copied starting at the current count, so existing elements are
			// never overwritten. The count and version change only after the copy succeeds.
			x.CopyTo(m_array, m_count);
			m_count  += x.Length;
            m_version++;

			return m_count;
		}

		/// <summary>
		/// Adds the specified number of repetitions of a given element to the end 
        /// of the CharCollection.
		/// </summary>
        /// <param name="item">
        /// The char to be added to the end of the CharCollection.
        /// </param>
        /// <param name="count">
        /// The number of repetitions of <paramref name="item"/> that should be added.
        /// </param>
        /// <returns>
        /// The new CharCollection.Count.
        /// </returns>
        /// <example>
        /// The following sample illustrates the use of the AddRange(Object, Int32)
        /// method.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// Console.WriteLine("count of myList before AddRange: " + myList.Count.ToString())
        /// myList.AddRange("line1", 3)
        /// Console.WriteLine("count of myList after AddRange: " + myList.Count.ToString())
        ///
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// Console.WriteLine("count of myList before AddRange: " + myList.Count);
        /// myList.AddRange("line1", 3);
        /// Console.WriteLine("count of myList after AddRange: " + myList.Count);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// Console::WriteLine(S"count of myList before AddRange: {0}", myList -> Count.ToString());
        /// myList -> AddRange(S"line1", 3);
        /// Console::WriteLine(S"count of myList after AddRange: {0}", myList -> Count.ToString());
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual int AddRange(char item, int count) 
		{
			// This uses the same >= test as the other AddRange overloads, so filling the array
			// exactly still triggers growth.
			if (m_count + count >= m_array.Length)
				EnsureCapacity(m_count + count);

            // This loop fills from the last new slot down to the first. A count of zero writes
            // nothing but still advances the version.
            for (int j=count; --j>=0;) m_array[m_count+j] = item;
			m_count  += count;
            m_version++;

			return m_count;
		}

		/// <summary>
		/// Sets the capacity to the actual number of elements in the CharCollection.
		/// This method can be used to minimize a collection's memory overhead 
        /// if no new elements will be added to the collection.
		/// </summary>
        /// <remarks>
		/// <para>
		/// To completely clear a CharCollection, call <see cref="CharCollection.Clear"/> before
		/// calling this method.
        /// </para> 
		/// </remarks> 
		/// <example>
        /// The following sample illustrates the use of the TrimToSize method.
        /// <code>
        /// [Visual Basic]
        /// Dim myList As New CharCollection()
        /// myList.AddRange(New Char() {"one", "two", "three", "four", "five", "six"})
        /// Console.WriteLine("Capacity before TrimToSize: " + myList.Capacity.ToString())
        /// myList.TrimToSize()
        /// Console.WriteLine("Capacity after TrimToSize: " + myList.Capacity.ToString())
        ///
        /// [C#]
        /// CharCollection myList = new CharCollection();
        /// myList.AddRange(new char[] {'o', 'n', 'e', ' ', 't', 'w', 'o', ' ', 't', 'h', 'r', 'e', 'e', ' ', 'f', 'o', 'u', 'r', ' ', 'f', 'i', 'v', 'e', ' ', 's', 'i', 'x'});
        /// Console.WriteLine("Capacity before TrimToSize: " + myList.Capacity);
        /// myList.TrimToSize();
        /// Console.WriteLine("Capacity after TrimToSize: " + myList.Capacity);
        ///
        /// [C++]
        /// CharCollection* myList = new CharCollection();
        /// Char temp0[] = {_T('o'), _T('n'), _T('e'), _T(' '), _T('t'), _T('w'), _T('o'), _T(' '), _T('t'), _T('h'), _T('r'), _T('e'), _T('e'), _T(' '), _T('f'), _T('o'), _T('u'), _T('r'),
        ///                  _T(' '), _T('f'), _T('i'), _T('v'), _T('e'), _T(' '), _T('s'), _T('i'), _T('x')};
        /// myList -> AddRange(temp0);
        /// Console::WriteLine(S"Capacity before TrimToSize: {0}", myList -> Capacity.ToString());
        /// myList -> TrimToSize();
        /// Console::WriteLine(S"Capacity after TrimToSize: {0}", myList -> Capacity.ToString());
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual void TrimToSize()
		{
			// This uses the Capacity setter's rules, so an empty collection gets 16 slots, not
			// zero.
			Capacity = m_count;
		}

		/// <summary>
		/// Copies the elements of the CharCollection to a new array.
		/// </summary>
        /// <remarks>
		/// <para>
        /// A new array is created, on every call of this function,
        /// which is just large enough to hold the elements of the 
        /// collection.  The elements of the collection are copied into
        /// the new array and the array is returned.
        /// </para> 
		/// </remarks> 
        /// <returns>
        /// A new array that contains copies of the elements of the CharCollection.
        /// </returns>
        /// <example>
        /// The following example illustrates how to copy the elements of the CharCollection to a
        /// one-dimensional array. 
        /// <code>
        /// [Visual Basic]
        /// Dim myCS As New CharCollection()
        /// 
        /// Dim myCh As New CharCollection()
        ///
        /// myCS.Add("Hello")
        /// myCS.Add("World")
        /// myCS.Add("!")
        /// myCh = myCS.ToArray()
        /// 
        /// Dim myCharString As String
        /// For Each myCharString In  myCh
        ///     Console.WriteLine(myCharString)
        /// Next myCharString
        ///
        /// [C#]
        /// CharCollection myCS = new CharCollection();
        ///
        /// char[] myCh = new char[0];
        ///
        /// myCS.Add("Hello");
        /// myCS.Add("World");
        /// myCS.Add("!");
        ///
        /// myCh = myCS.ToArray();
        ///
        /// foreach (char myCharString in  myCh)
        /// {
        ///     System.Console.WriteLine(myCharString);
        /// }
        ///
        /// [C++]
        /// CharCollection* myCS = new CharCollection();
        ///
        /// Char myCh[] = new Char[0];
        ///
        /// myCS -> Add(S"Hello");
        /// myCS -> Add(S"World");
        /// myCS -> Add(S"!");
        ///
        /// myCh = myCS -> ToArray();
        ///
        /// IEnumerator* myEnum = myCh -> GetEnumerator();
        /// while ( myEnum -> MoveNext()) {
        ///     Object* __gc myCharString = static_cast&lt;Object __gc*&gt;(myEnum -> Current);
        ///     Console::WriteLine(myCharString);
        /// }
        ///
        /// [JScript] No example is available for JScript. To view a Visual Basic, C#, or Visual C++ example, click the Language Filter button in the upper-left corner of the page.
        /// </code>
        /// </example>
		public virtual char[] ToArray()
		{
			// The new array has exactly Count elements. An empty collection yields a length-0
			// array, not null.
			char[] x = new char[Count];
			CopyTo(x, 0);
			return x;
		}

		/// <summary>
		/// Ensures that the index i is valid.
		/// </summary>
        /// <param name="i">
        /// The index we need to validate.
        /// </param> 
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="i"/> is less than zero.</p>
        /// <p>-or-</p>
        /// <p><paramref name="i"/> is greater than or equal to <see cref="CharCollection.Count"/> </p>
        /// </exception> 
		private void ValidateIndex(int i)
		{
			ValidateIndex(i,false);
		}

		/// <summary>
		/// Ensures that the index i is valid.
		/// </summary>
        /// <param name="i">
        /// The index we need to validate.
        /// </param> 
        /// <param name="allowEqualEnd">
        /// True if the end value of the index is allowed, false otherwise.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <p><paramref name="i"/> is less than zero.</p>
        /// <p>-or-</p>
        /// <p><paramref name="i"/> is greater than or equal to <see cref="CharCollection.Count"/>.</p>
        /// </exception> 
		private void ValidateIndex(int i,bool allowEqualEnd)
		{
			// When allowEqualEnd is true, index Count is valid, as Insert needs for appending.
			// Otherwise the last valid index is Count-1. On an empty collection max is -1, so
			// every index is rejected.
			int max = (allowEqualEnd) ? m_count : m_count-1;
            if (i<0 || i>max)
                throw new ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
		}

		/// <summary>
		/// Increases the size of the backing array.
		/// </summary>
        /// <param name="min">
        /// The minimum new size of the backing array.
        /// </param> 
		private void EnsureCapacity(int min)
		{
			// The growth policy doubles the current length, or uses 16 when the array is empty,
			// and then raises the result to at least min. For example, a length of 16 with min 17
			// gives 32, and a length of 4 with min 30 gives 30. Because growth goes through the
			// Capacity setter, the existing elements are copied into the new array.
			int newCapacity = (m_array.Length==0? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min)
				newCapacity = min;

            Capacity = newCapacity;
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// The cast throws InvalidCastException for any array that is not a char array.
			CopyTo((char[])array, start);
		}

		object IList.this[int i]
		{
			get {return this[i];}
			// A boxed value of any type other than char throws InvalidCastException when it is
			// unboxed here. A null value throws NullReferenceException.
			set {this[i] = (char)value;}
		}

		int IList.Add(object x)
		{
			// Only a boxed char unboxes successfully. Other types, including int, throw instead of
			// being converted.
			return Add((char)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((char)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((char)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (char)x);
		}

		void IList.Remove(object x)
		{
			Remove((char)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The nested Enumerator implements both interfaces, so this cast always succeeds for
			// the base class.
			return (IEnumerator)GetEnumerator();
		}

		#region Nested Enumerator class

		private class Enumerator : IEnumerator, ICharCollectionEnumerator
		{
			#region Private _CODE

			// The CharCollection that created this enumerator
            private CharCollection  m_collection;

			// The index of the current element 
            private int     m_index;

			// The version of the CharCollection at the time we were created.
            // We use this value to detect changes to the underlying CharCollection
            // that we're enumerating over.  If we detect a change, we throw an
            // InvalidOperationException.
            private int     m_version;

			#endregion

			#region Internal _CODE

            /// <summary>
            /// The default constructor of the CharCollection.Enumerator class.
            /// </summary>
            /// <param name="tc">
            /// The CharCollection to be enumerated over.
            /// </param> 
            internal Enumerator(CharCollection tc)
			{
				m_collection  = tc;
				m_index   = -1;
				// The enumerator records the version at creation. Any later Add, Insert, Remove,
				// Clear, AddRange or element assignment makes MoveNext throw.
				m_version = tc.m_version;
			}

			#endregion

			#region ICharCollectionEnumerator Members

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            /// <value>
            /// The current element in the collection.
            /// </value>
            /// <exception cref="System.ArgumentOutOfRangeException">
            /// <p> The enumerator is positioned before the first element of the collection or after the last element.</p>
            /// </exception>
			public char Current
			{
				// Current goes through the indexer, so reading it before the first MoveNext (index
				// -1) or after the end throws ArgumentOutOfRangeException instead of returning a
				// stale value.
				get {return m_collection[m_index];}
			}

			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
            /// <exception cref="System.InvalidOperationException">
            /// <p>An operation, such as remove, add, new, change, etc., has happened to invalidate the enumeration routine.</p>
            /// </exception> 
            public bool MoveNext()
			{
                // Make sure nobody has changed the CharCollection
                // since the enumerator was created.
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);

				// The index moves past Count and keeps growing on each further call, so every
				// MoveNext after the end returns false.
				++m_index;
				return (m_index < m_collection.Count) ? true : false;
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			public void Reset()
			{
				// Reset only rewinds the index. It does not take a new version snapshot, so a
				// modified collection still makes the next MoveNext throw.
				m_index = -1;
			}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get {return Current;}
			}

			#endregion
		}

		#endregion

		#region Synchronized, Readonly collections

		private class SyncCharCollection : CharCollection
		{
			#region Private implementation

            /// <summary>
            /// The wrapped collection.
            /// </summary>
            private CharCollection  m_collection;

			/// <summary>
            /// The current object that the collection is synchronized on.
			/// </summary>
            private object      m_root;

            #endregion

			#region Constructor
			/// <summary>
			/// The base constructor with Tag leaves the wrapper's own array null. Every member the
			/// wrapper uses must be overridden to forward to m_collection.
			/// </summary>
			internal SyncCharCollection(CharCollection list) : base(Tag.Default)
			{
				// The lock object is captured once, here. It is the inner collection itself, so it
				// stays the same when that collection replaces its array.
				m_root = list.SyncRoot;
				m_collection  = list;
			}

			#endregion
			
			#region Collection Overrides

			/// <summary>
			/// Gets a value indicating whether access to the collection is synchronized (thread-safe).
			/// </summary>
			public override bool IsSynchronized  { get {return true;} }

			/// <summary>
			/// Gets an object that can be used to synchronize access to the collection.
			/// </summary>
			public override object SyncRoot { get {return m_root;} }

			/// <summary>
			/// Gets the number of elements contained in the CharCollection.
			/// </summary>
			public override int Count
			{
				get 
				{
					// Count is read under the lock, but the value can be stale by the time the
					// caller uses it.
					lock(m_root) return m_collection.Count;
				}
			}

			public override void CopyTo(char[] array)
			{
				lock(m_root) m_collection.CopyTo(array);
			}

			public override void CopyTo(char[] array, int start)
			{
				lock(m_root) m_collection.CopyTo(array, start);
			}

			public override char this[int i]
			{
				get { lock(m_root) return m_collection[i]; }
				set { lock(m_root) m_collection[i] = value; }
			}

            public override int Add(char x)
			{
				lock(m_root) return m_collection.Add(x);
			}

            public override void Clear()
			{
				lock(m_root) m_collection.Clear();
			}

            public override bool Contains(char x)
			{
				lock(m_root) return m_collection.Contains(x);
			}

            public override int IndexOf(char x)
			{
				lock(m_root) return m_collection.IndexOf(x);				
			}

            public override void Insert(int pos, char x)
			{
				lock(m_root) m_collection.Insert(pos, x);
			}

            public override void Remove(char x)
			{
				lock(m_root) m_collection.Remove(x);
			}
			public override void RemoveAt(int pos)
			{
				lock(m_root) m_collection.RemoveAt(pos);
			}

			public override bool IsFixedSize
			{
				get { return m_collection.IsFixedSize; }
			}
			public override bool IsReadOnly
			{
				get { return m_collection.IsReadOnly; }
			}
			public override ICharCollectionEnumerator GetEnumerator()
			{
				// Only the creation of the enumerator is locked. Stepping through it afterwards
				// runs without the lock, and it enumerates the inner collection directly.
				lock(m_root) return m_collection.GetEnumerator();
			}
			public override int Capacity
			{
				get	{ lock(m_root) return m_collection.Capacity; }
				set	{ lock(m_root) m_collection.Capacity = value; }
			}
            public override int AddRange(CharCollection x)
			{
				lock(m_root) return m_collection.AddRange(x);
			}
            public override int AddRange(char[] x)
			{
				lock(m_root) return m_collection.AddRange(x);
			}
            public override int AddRange(char item, int count)
			{
				lock(m_root) return m_collection.AddRange(item, count);
			}
			#endregion
		}

		private class ReadOnlyCharCollection : CharCollection
		{
			#region Private implementation

            /// <summary>
            /// The CharCollection to which this class is applying all
            /// its functionality.
            /// </summary>
            private CharCollection m_collection;

            #endregion

			#region Constructor

            /// <summary>
            /// The constructor for the ReadOnlyCharCollection class.
            /// </summary>
            /// <param name="list">
            /// The CharCollection to wrap as read-only.
            /// </param> 
            internal ReadOnlyCharCollection(CharCollection list) : base(Tag.Default)
			{
                // The wrapper holds a reference, not a copy, so changes made through the original
                // collection are visible through it.
                m_collection = list;
			}

			#endregion
			
			#region Collection Overrides
			public override int Count { get { return m_collection.Count; } }
			public override bool IsSynchronized { get { return m_collection.IsSynchronized; } }
			public override object SyncRoot { get { return m_collection.SyncRoot; } }
			public override void CopyTo(char[] array) { m_collection.CopyTo(array); }
			public override void CopyTo(char[] array, int start) { m_collection.CopyTo(array, start); }
            public override char this[int i]
			{
				get { return m_collection[i]; }
                // Writes are rejected with NotSupportedException before the index is checked, so
                // an invalid index on set also produces this exception.
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}
			}

			public override int Add(char x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override void Clear()
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override bool Contains(char x)
			{
				return m_collection.Contains(x);
			}
			public override int IndexOf(char x)
			{
				return m_collection.IndexOf(x);
			}
			public override void Insert(int pos, char x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override void Remove(char x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			/// <summary>
			/// The wrapper reports a fixed size and read-only status even though the collection it
			/// wraps can still change through other references.
			/// </summary>
			public override bool IsFixedSize { get { return true; } }
			public override bool IsReadOnly { get { return true; } }
			public override ICharCollectionEnumerator GetEnumerator()
			{
				// The enumerator comes from the wrapped collection, so changes made to that
				// collection still make it throw.
				return m_collection.GetEnumerator();
			}
			public override int Capacity
			{
				get	{ return m_collection.Capacity; }
                // A capacity change would be harmless to the contents, but it is still refused, so
                // the wrapper makes no changes of any kind.
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}
			}
			public override int AddRange(CharCollection x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override int AddRange(char[] x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			public override int AddRange(char item, int count)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}
			#endregion
		}

		#endregion
		
		#region ICharCollectionEnumerator interface definition

		public interface ICharCollectionEnumerator
		{
			bool MoveNext();
			char Current {get;}
			void Reset();
		}

		#endregion

		#region Constructor Tags

		/// <summary>
		/// See CharCollection.CharCollection(CharCollection.Tag).
		/// </summary>
		protected enum Tag
		{
			/// <summary>
			/// Tag is only a marker that selects the wrapper constructor, which leaves the array
			/// unallocated.
			/// </summary>
			Default
	    }

		#endregion

		#region DebuggerTypeProxy

        internal class CharCollectionProxy
        {
            private readonly CharCollection m_source;

            public CharCollectionProxy(CharCollection source)
            {
                m_source = source;
            }

            /// <summary>
            /// RootHidden shows the elements directly in the debugger, without a Data node around
            /// them.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
            public char[] Data
            {
                get
                {
                    // The proxy reads through the indexer, so the debugger shows only the first
                    // Count elements, not the unused capacity.
                    char[] arr = new char[m_source.Count];
                    for (int i = 0; i < m_source.Count; i++)
                        arr[i] = m_source[i];
                    return arr;
                }
            }
        }

		#endregion
	}
}
