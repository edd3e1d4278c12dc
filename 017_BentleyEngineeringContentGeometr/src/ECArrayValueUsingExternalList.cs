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
	/// Array value backed by a caller-supplied IList that holds the IECPropertyValue objects
	/// themselves; members are re-bound to this array and its property whenever they are read or
	/// added.
	/// </summary>
	[Serializable]
	class ECArrayValueUsingExternalList : ECPropertyValue, IECStructArrayValue, IList
	{
		IList m_externalList;
	
		#region IList

        public new ECObjects.Schema.IECArrayType Type
        {
            // Throws InvalidCastException when the base type is set but is not an array type.
            get { return object.ReferenceEquals(base.Type, null) ? null : (ECObjects.Schema.IECArrayType)base.Type; }
        }
            
		/// <summary>
		/// Lets the owner re-point this array at another property; members pick it up the next time
		/// they are read.
		/// </summary>
		internal void SetProperty(IECProperty property)
		{
			m_property = property;
		}
		public override bool IsArray { get { return true; } }
		public override bool IsNull { get { return false; } }
		public override void SetToNull() { /* do nothing, we cannot be null. */ }

		/// <summary>
		/// ECArrayValue cannot be represented in CLR
		/// </summary>
		public override object NativeValue
		{
			get { throw new ECObjectsException.CantConvert(Property.Type.Name, "object"); }
			set { throw new ECObjectsException.CantConvert("object", Property.Type.Name); }
		}

		public int	Count	{get{return m_externalList.Count;	}}
        public override IECValueContainer ContainedValues
        {
            get { return this; }
        }

		public bool	IsFixedSize			{	get { return m_externalList.IsFixedSize;	} }
		/// <summary>
		/// Mirrors the external list, unlike the surface-patch array, which always reports false.
		/// </summary>
		public override bool IsReadOnly { get { return m_externalList.IsReadOnly; }}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// Gets or sets the '<see cref="ECPropertyValue"/>' at the specified index.
		/// </summary>
		/// <value>The '<see cref="ECPropertyValue"/>'.</value>
		object IList.this[int index] 
		{
			get{ return this[index]; }
			set{ this[index] = (IECPropertyValue)value; }
		}


		/// <summary>
	    /// Gets or sets the '<see cref="ECPropertyValue"/>' at the specified index.
		/// </summary>
		/// <value>The '<see cref="ECPropertyValue"/>'.</value>
		public IECPropertyValue this[int index] 
		{
			get
			{
				int currentCount = m_externalList.Count;
				// Reading past the end appends default members through Add(), so for Count 1 and
				// index 3, members 1 to 3 are created and ArrayModified fires once for each.
				if (index >= currentCount)
				{
					// extend the array to the requested length
					for (int i=currentCount; i<=index; ++i)
						this.Add();
				}
				// We've just added the newValue to our member list so we don't add it again.
				IECPropertyValue member = m_externalList[index] as IECPropertyValue;
				// now that we have a real index get the IECValue's index set correctly
				member.SetArrayIndex (index);
				ECGeometryValue asECGeometryValue = member as ECGeometryValue;
				if (null != asECGeometryValue)
				{
					asECGeometryValue.SetContainer(this);
					asECGeometryValue.SetProperty(m_property);
				}

				return member;
			}
			set
			{
				int currentCount = m_externalList.Count;
				if (index >= currentCount)
				{
					// extend the array to the requested length
					for (int i=currentCount; i<=index; ++i)
						this.Add();
				}
				// We've just added the newValue to our member list so we don't add it again.
				// The check compares the element type's CLR type against the value's schema type
				// object, not against the value itself.
				if (null == Type || Type.ElementType.GetType ().IsInstanceOfType (value.Type))
					m_externalList[index] = value;
				else
					throw new ApplicationException (StringResourceManager.GetString("ListElementUnsupportedType"));

				if (null != ArrayModified)
					ArrayModified (this, EventArgs.Empty);

				return;
			}
		}

		/// <summary>
		/// Where to store the object before it is ever returned.
		/// </summary>
		/// <param name="property"></param>
		/// <param name="container"></param>
		/// <param name="arrayIndex"></param>
		/// <param name="externalList"></param>
		public ECArrayValueUsingExternalList (ECObjects.Schema.IECProperty property, IECValueContainer container, int arrayIndex, IList externalList)
			: base (property, container, arrayIndex)
		{
			if (null == externalList)
				throw new ArgumentNullException ("externalList");
	
			m_externalList = externalList;
		}

        public event ArrayModified ArrayModified;

		public override  void Dump (System.IO.TextWriter output, string linePrefix)
		{
			string	newLinePrefix = linePrefix;

			if (null == output)
				throw new System.ArgumentNullException ("output");

			if (null == linePrefix)
				newLinePrefix = string.Empty;

			base.Dump (output, newLinePrefix);

			output.WriteLine (newLinePrefix + "Members:");
			if (0 == Count)
				output.WriteLine (newLinePrefix + "  NONE");
			else
			{
				for (int iPropertyValue = 0; iPropertyValue < this.Count; iPropertyValue++)
				{
					output.WriteLine (newLinePrefix + "  Item [ " + iPropertyValue + " ]:");
					IECPropertyValue	propertyValue = this[iPropertyValue];
					((IECDump)propertyValue).Dump (output, newLinePrefix + "    ");
				}
			}
		}

		#region IEnumerable
		public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
		{
			return GetEnumerator ();
		}

		public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator ()
		{
			return new ECListUntypedEnumerator (this);
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
		#endregion // IEnumerable

		/// <summary>
		/// Add new element of the requested type to the end of the array.
		/// </summary>
		/// <param name="memberType">IECClass of the member object type</param>
		/// <returns>
		/// The ECStructValue object instantiated and added to the array.
		///</returns>
		public IECStructValue Add(IECClass memberType)
		{
			// Uses Count as the index, which matches the slot that Add(object) assigns when it
			// appends.
			IECPropertyValue newValue = memberType.CreateArrayMember(this, Count);
			this.Add(newValue);
			return newValue as IECStructValue;
		}

		/// <summary>
		/// Add new element of the requested type to the end of the array.
		/// </summary>
		/// <param name="memberType">The name of the type.</param>
		/// <returns>
		/// The ECStructValue object instantiated and added to the array.
		///</returns>
		public IECStructValue Add(string memberType)
		{
			IECClass memberClassAsIECClass;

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
		
		/// <summary>
		/// Add an element to the array, with the object model set up to point back to this array.
		/// </summary>
		/// <param name="propertyValue"></param>
		/// <returns>the zero based index of the added value</returns>
        public int Add (object propertyValue) 
		{
			// A value of the wrong kind is reported as ArgumentNullException, the same as a null
			// value.
			IECPropertyValue newPropertyValue = propertyValue as IECPropertyValue;

			if (null == newPropertyValue)
				throw new ArgumentNullException ("newPropertyValue");

			// make sure our IECValue type element is of the correct type

			int index = -1;

			// With an array type, members must match the element type and are bound to this array
			// and property. Without one, members are stored with only their index set.
			if (null != this.Type)
			{
				System.Type	type = this.Type.ElementType.GetType ();
				if (type.IsInstanceOfType (newPropertyValue.Type))
				{
					// The index returned by the list, not Count, is what the member records, so
					// both stay in step even for lists that place items themselves.
					index = this.m_externalList.Add (newPropertyValue);
					newPropertyValue.SetArrayIndex (index);
					// let us set the container as this array and property same as this array's
					ECGeometryValue asECGeometryValue = newPropertyValue as ECGeometryValue;
					if (null != asECGeometryValue)
					{
						asECGeometryValue.SetContainer(this);
						asECGeometryValue.SetProperty(this.Property);
					}
				}
				else
				{
					throw new ApplicationException (StringResourceManager.GetString("ListElementUnsupportedType"));
				}
			}
			else
			{
				// dynamically typed
				index = this.m_externalList.Add (newPropertyValue);
				newPropertyValue.SetArrayIndex (index);
			}
			// Fires only after a successful add; Clear, Insert and RemoveAt never raise it.
			if (null != ArrayModified)
				ArrayModified (this, EventArgs.Empty);

			return index;
		}

		/// <summary>
		/// Add new element of the type specified in the IECProperty to the end of the array.
		/// </summary>
		/// <returns>
		/// The IECPropertyValue object instantiated and added to the array.
		///</returns>
        public IECPropertyValue Add()
        {
            // element types are homogeneous in arrays so look at type element type and add new value for struct
            IECArrayType ecArray = this.Property.Type as IECArrayType;
            // Throws NullReferenceException when the property's type is not an array type.
            IECPropertyValue newValue = ecArray.ElementType.CreateArrayMember(this, Count);
			this.Add(newValue);
            return newValue;
        }

		public void Clear()
		{
			this.m_externalList.Clear();
		}

		public void Insert(int index, object obj)
		{
			this.Insert (index, (IECPropertyValue)obj);
		}

		public void Insert(int index, IECPropertyValue newPropertyValue)
		{
			if (null == newPropertyValue)
				throw new ArgumentNullException ("newPropertyValue");

			if (null == this.Type || this.Type.ElementType.GetType ().IsInstanceOfType (newPropertyValue.Type))
				this.m_externalList.Insert (index, newPropertyValue);
			else
				throw new ApplicationException( StringResourceManager.GetString("ListElementUnsupportedType"));
		}

		public void RemoveAt(int index)
		{
			m_externalList.RemoveAt(index);
		}

		public bool Contains(object obj)
		{
			throw new System.NotSupportedException();
		}
		
		public void Remove(object obj)
		{
			throw new System.NotSupportedException();
		}

		public int IndexOf(object obj)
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

        /// <summary>
        /// Gets the '<see cref="ECPropertyValue"/>' with given accessString.
        /// </summary>
        /// <value>The '<see cref="ECPropertyValue"/>'.</value>
        /// <exception cref="ArgumentNullException"> Throws when accessString is null</exception>
        /// <exception cref="ArgumentException"> Throws when accessString is empty string</exception>
        /// <exception cref="ECObjectsException"> Throws when order of accessString is invalid. </exception>
		public virtual IECPropertyValue this[string accessString] 
		{
			get
			{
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
        /// <exception cref="ECObjectsException"> Throws when order of accessString is invalid. </exception>
		public virtual IECPropertyValue FindPropertyValue (string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
		{
			// The lookup wraps elements as curve segments, not as this array's element type, so an
			// element of any other kind makes the cast fail, and the caller gets null.
			ECCurveSegmentUnionValue retval = null;

			if (null == accessString)
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");
			if (string.Empty == accessString)
				throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");

			if ('[' != accessString[0])
				return (null);

			int closeBracketIndex;
			if (-1 == (closeBracketIndex = accessString.IndexOf (']')))
				return (null);

			string arrayIndex;
			string accessString2 = null;
			// For "[12].X", arrayIndex is "12" and closeBracketIndex becomes 4, the position of
			// the dot.
			arrayIndex = accessString.Substring (1, closeBracketIndex-1);
			closeBracketIndex++;
			
			if (accessString.Length > closeBracketIndex)
			{
				// if you have gotten this far, you have certainly found a corrext struct array element
				// and so you need not check for correct string pattern of the accessString
				if ('.' == accessString[closeBracketIndex])
				{
					accessString2 = accessString.Substring (closeBracketIndex + 1);
				}
			}

			try
			{
				int arrayIndexInt = int.Parse (arrayIndex);

				  retval = new ECCurveSegmentUnionValue(Property, this, arrayIndexInt, (ECCurveSegmentValue)m_externalList[arrayIndexInt]);
			} catch {
				return (null);
			}

			return (retval);
		}

		#endregion IList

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
