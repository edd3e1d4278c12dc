using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// Array value that keeps no elements of its own: every read wraps an entry of the external
	/// list in a new ECSurfacePatchUnionValue, and every write stores only the wrapper's RealValue,
	/// so the list holds raw ECSurfacePatchValue objects (or null).
	/// </summary>
	[Serializable]
	class ECArrayOfSurfacePatches : ECPropertyValue, IECArrayValue, ICollection, IList<IECPropertyValue>
	{
		/// <summary>
		/// Owned by the caller and shared, so changes made here are seen through the caller's list
		/// and the reverse; the constructor guarantees it is never null.
		/// </summary>
		IList m_externalList;
	
		#region IList

		public int		Count	{get{return m_externalList.Count;	}}
		public override IECValueContainer ContainedValues
		{
			get { return this; }
		}
		public override bool IsArray { get { return true; } }
		public override bool IsNull { get { return false; } }
		/// <summary>
		/// An array value always exists, even when empty, so there is nothing to set to null.
		/// </summary>
		public override void SetToNull() { /* do nothing, we cannot be null. */ }

		/// <summary>
		/// ECArrayValue cannot be represented in CLR
		/// </summary>
		public override object NativeValue
		{
			get { throw new ECObjectsException.CantConvert(Property.Type.Name, "object"); }
			set { throw new ECObjectsException.CantConvert("object", Property.Type.Name); }
		}

		public bool IsFixedSize
		{
			get { return m_externalList.IsFixedSize; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { throw new System.NotSupportedException(); }
		}

		IECPropertyValue IList<IECPropertyValue>.this[int index] 
		{
			get{ return this[index]; }
			// The cast throws InvalidCastException when the value is not an
			// ECSurfacePatchUnionValue.
			set{ this[index] = (ECSurfacePatchUnionValue)value; }
		}
		
		IECPropertyValue IECArrayValue.this[int index] 
		{
			get{ return this[index]; }
		}
		
        /// <summary>
        /// Gets or sets the '<see cref="IECPropertyValue"/>' at the specified index.
        /// </summary>
        /// <value>The '<see cref="IECPropertyValue"/>'.</value>
        public ECSurfacePatchUnionValue this[int index] 
		{
			get
			{
			    // Reading past the end grows the list: for Count 2 and index 4, three nulls are
			    // appended at positions 2, 3 and 4, so a read can change Count.
			    if (index >= Count)
				{
					// extend the array
					for (int i=Count; i<=index; ++i)
						m_externalList.Add (null);
				}

				// A fresh wrapper is built on every read, so two reads of one index give different
				// objects over the same stored patch.
				ECSurfacePatchUnionValue value = new ECSurfacePatchUnionValue(Property, this, index, (ECSurfacePatchValue)m_externalList[index]);

				return value;
			}

			set
			{
				// Unlike the getter, the setter does not grow the list, so an index at or past
				// Count fails in the external list.
				m_externalList[index] = value.RealValue;
				return;
			}
		}

		/// <summary>
		/// Gets the '<see cref="IECPropertyValue"/>' with given accessString.
		/// </summary>
		/// <value>The '<see cref="IECPropertyValue"/>'.</value>
		/// <exception cref="ArgumentNullException"> Throws when accessString is null</exception>
		/// <exception cref="ArgumentException"> Throws when accessString is empty string</exception>
		/// <exception cref="ECObjectsException"> Throws when order of accessString is invalid. </exception>
		public virtual IECPropertyValue this[string accessString] 
		{
			get
			{
				// All three create flags are passed as true, but the lookup ignores them, so this
				// behaves exactly like GetPropertyValue.
				return this.FindPropertyValue (accessString, true, true, true);
			}
		}

		/// <summary>
		/// Find a non-null '<see cref="IECPropertyValue"/>' by using a string accessor. The caller
		/// must determine if the returned IECValue is in some way invalid, allowing the system to
		/// construct intermediate IECValue classes on the fly as needed.
		/// </summary>
		/// <param name="accessString">The access string.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"> Throws when accessString is null</exception>
		/// <exception cref="ArgumentException"> Throws when accessString is empty string</exception>
		/// <exception cref="ECObjectsException"> Throws when order of accessString is invalid. </exception>
		public virtual IECPropertyValue GetPropertyValue (string accessString)
		{
			return this.FindPropertyValue (accessString, false, false, false);
		}
		/// <summary>
		/// Find a non-null '<see cref="IECPropertyValue"/>' by using a string accessor. The caller
		/// must determine if the returned IECValue is in some way invalid, allowing the system to
		/// construct intermediate IECValue classes on the fly as needed.
		/// </summary>
		/// <param name="accessString">The access string.</param>
		/// <param name="createPropertyIfNotFound">if set to <c>true</c> [create property if not found].</param>
		/// <param name="createStructIfNotFound">if set to <c>true</c> [create struct if not found].</param>
		/// <param name="createArrayIfNotFound">if set to <c>true</c> [create array if not found].</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"> Throws when accessString is null</exception>
		/// <exception cref="ArgumentException"> Throws when accessString is empty string</exception>
		/// <exception cref="ECObjectsException"> Throws when array element is not ECSurfacePatch</exception>
		public virtual IECPropertyValue FindPropertyValue (string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
		{
			ECSurfacePatchUnionValue retval = null;

			if (null == accessString)
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");
			if (string.Empty == accessString)
				throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");

			// Only strings of the form "[n]" or "[n].rest" are recognised; anything else gives
			// null rather than an exception.
			if ('[' != accessString[0])
				return (null);

			int closeBracketIndex;
			if (-1 == (closeBracketIndex = accessString.IndexOf (']')))
				return (null);

			string arrayIndex;
			string accessString2 = null;
			// For "[3].Name", closeBracketIndex is 2, so arrayIndex is "3", and after the
			// increment it points at the '.' at position 3.
			arrayIndex = accessString.Substring (1, closeBracketIndex-1);
			closeBracketIndex++;
			
			if (accessString.Length > closeBracketIndex)
			{
				// if you have gotten this far, you have certainly found a corrext struct array element
				// and so you need not check for correct string pattern of the accessString
				if ('.' == accessString[closeBracketIndex])
				{
					// The text after the dot is looked up in the array element.
					accessString2 = accessString.Substring (closeBracketIndex + 1);
				}
			}

			try
			{
				// A non-numeric index, an index out of range, or an element that is not an
				// ECSurfacePatchValue all fall into the catch and give null. Unlike the integer
				// indexer, this path never grows the list.
				int arrayIndexInt = int.Parse (arrayIndex);

				  retval = new ECSurfacePatchUnionValue (Property, this, arrayIndexInt, (ECSurfacePatchValue)m_externalList[arrayIndexInt]);

				if (null != accessString2)
					return retval.FindPropertyValue (accessString2, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
			} catch {
				return (null);
			}

			return (retval);
		}

		#endregion IList

		#region Constructors
		
		/// <summary>
		/// Where to store the object before it is ever returned.
		/// </summary>
		/// <param name="property"></param>
		/// <param name="container"></param>
		/// <param name="arrayIndex"></param>
		/// <param name="externalList"></param>
		public ECArrayOfSurfacePatches (ECObjects.Schema.IECProperty property, IECValueContainer container, int arrayIndex, IList externalList)
			: base (property, container, arrayIndex)
		{
			if (null == externalList)
				throw new ArgumentNullException ("externalList");
	
			m_externalList = externalList;
		}
		#endregion Constructors

		public override  void Dump (System.IO.TextWriter output, string linePrefix)
		{
			string	newLinePrefix = linePrefix;

			if (null == output)
				throw new System.ArgumentNullException ("output");

			if (null == linePrefix)
				newLinePrefix = string.Empty;

			// A null linePrefix is treated as empty, so the base dump and each member line get the
			// same prefix.
			base.Dump (output, newLinePrefix);

			output.WriteLine (newLinePrefix + "Members:");
			if (0 == Count)
				output.WriteLine (newLinePrefix + "  NONE");
			else
			{
				for (int iPropertyValue = 0; iPropertyValue < this.Count; iPropertyValue++)
				{
					output.WriteLine (newLinePrefix + "  Item [ " + iPropertyValue + " ]:");
					// The indexer builds a new wrapper for each item; it does not grow the list
					// here, because the index stays below Count.
					IECPropertyValue	propertyValue = this[iPropertyValue];
					((IECDump)propertyValue).Dump (output, newLinePrefix + "    ");
				}
			}
		}

        #region IEnumerable
        /// <summary>
        /// includeAll is ignored; every element is enumerated.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
		{
			return GetEnumerator ();
		}

        public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator ()
		{
			return new ECListEnumerator (this);
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
		#endregion IEnumerable
		
		#region CollectionModifiers
		public IECPropertyValue Add()
		{
			// The new value is created for the array's own property. The call below casts it to
			// ECSurfacePatchUnionValue, so any other value type throws.
			IECPropertyValue newValue = Property.CreateValue(this);
			this.Add(newValue);
			return newValue;
		}

		public IECStructValue Add(IECClass memberType)
		{
			IECPropertyValue newValue = null;
			// Only ECSurfacePatchUnion classes are accepted; any other class leaves the list
			// unchanged and returns null.
			if (memberType is ECSurfacePatchUnion)
			{
				// The member is created at index Count, which matches the position where the Add
				// below appends it.
				newValue = memberType.CreateArrayMember(this, Count);
				this.Add(newValue);
			}

			return newValue as IECStructValue;
		}

		/// <summary>
		/// Add new element of the requested type to the end of the array.
		/// </summary>
		/// <param name="memberType">The name of the member IECClass type to add.</param>
		/// <returns>
		/// The ECStructValue object instantiated and added to the array.
		/// </returns>
		public IECStructValue Add(string memberType)
		{
			IECClass memberClassAsIECClass;

			// The instance's own schema is searched first, then the shared geometry schema; null
			// means neither schema defines the class.
			if (null != Instance)
			{
				IECSchema geometrySchema = Instance.ClassDefinition.Schema;
				if (null != (memberClassAsIECClass = geometrySchema.GetClass(memberType, SchemaReferenceSearchType.Depth)))
					return Add (memberClassAsIECClass);
			}

			if (null != (memberClassAsIECClass = GeometrySchemaLocater.GeometrySchema.GetClass(memberType, SchemaReferenceSearchType.Depth)))
				return Add(memberClassAsIECClass);

			return null;
		}
		

		// Implementation of IList interface.
		public int Add(object obj)
		{
			this.Add((ECSurfacePatchUnionValue)obj);
			// The index of the value just appended, given that the list grew by exactly one.
			return this.Count - 1;
		}

		/// <summary>
		/// Add an element to the array, with the object model set up to point back to this array.
		/// </summary>
		/// <param name="obj"></param>
		public void Add (IECPropertyValue obj)
		{
			this.Add ((ECSurfacePatchUnionValue)obj);
		}
		public void Add (ECSurfacePatchUnionValue newPropertyValue)
		{
			if (null == newPropertyValue)
				throw new ArgumentNullException ("newPropertyValue");

			// Only the unwrapped patch is stored; the wrapper passed in is not kept.
			m_externalList.Add (newPropertyValue.RealValue);
		}

		public void Clear()
		{
			this.m_externalList.Clear();
		}

		public void Insert(int index, object obj)
		{
			this.Insert (index, (ECSurfacePatchUnionValue)obj);
		}

		public void Insert(int index, IECPropertyValue obj)
		{
			this.Insert (index, (ECSurfacePatchUnionValue)obj);
		}

		public void Insert(int index, ECSurfacePatchUnionValue newPropertyValue)
		{
			if (null == newPropertyValue)
				throw new ArgumentNullException ("newPropertyValue");

			m_externalList.Insert (index, newPropertyValue.RealValue);
		}

		public void RemoveAt(int index)
		{
			m_externalList.RemoveAt(index);
		}
		public bool Contains(IECPropertyValue obj)
		{
			throw new System.NotSupportedException();
		}

		public bool Remove(IECPropertyValue obj)
		{
			throw new System.NotSupportedException();
		}

		public int IndexOf(IECPropertyValue obj)
		{
			throw new System.NotSupportedException();
		}

		public void CopyTo(System.Array array, int index)
		{
			throw new System.NotSupportedException();
		}

		public void CopyTo(IECPropertyValue[] array, int index)
		{
			throw new System.NotSupportedException();
		}

		#endregion // CollectionModifiers

		#region IStructArrayValue
		/// <summary>
		/// Set the size of the array to the specified size. If growing,
		/// the new elements are all null. If shrinking, the extra elements
		/// are lost.
		/// </summary>
		/// <param name="size">The new size for the array.</param>
		public void SetSize (int size)
		{
			// Does nothing: the size stays unchanged for any argument.
			return;
		}
		#endregion

		#region IECStructValue Additions
		public void RemoveValue (IECPropertyValue propertyValue)
		{
			string structMessage = StringResourceManager.GetString ("RemoveValueNotSupportedForGeometryPropertyValues");
			string message = string.Format (structMessage, Type.Name);
			throw new System.InvalidOperationException (message);
		}
		#endregion // IECStructValue Additions
	}
}
