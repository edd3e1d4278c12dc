using System;
using System.Text;
using System.IO;

using System.Collections;
using System.Collections.Generic;

using Bentley.Ogc.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// This is an EC class representing an ECMultiGeometry.  The is the base class for all multigeometry objects
	/// </summary>
	[Serializable]
	public abstract class ECMultiGeometryValue : ECGeometryValue, IECStructArrayValue
	{
		#region Members

		/// <summary>
		/// Inner collection of EC properties that makes this
		/// array.
		/// </summary>
		protected IList<IECPropertyValue> m_propertyList;

		#endregion Members

		#region Overrides

		/// <summary>
		/// This method returns the hash code for this object.
		/// </summary>
		/// <returns>The hash code for this object.</returns>
		public override int GetHashCode()
		{
			int result = 0;
			// Every entry is cast to IOgcGeometry, so the list may hold only values that also
			// implement IOgcGeometry, or this throws InvalidCastException.
			foreach(IOgcGeometry value in m_propertyList)
			{
				// The XOR hash does not depend on order, and two equal entries cancel each other
				// out.
				result ^= value.GetHashCode();
			}

			return result;
		}

		#endregion Overrides

		#region Interface_IECStructArrayValue

		/// <summary>
		/// Gets the number of members in the collection
		/// </summary>
		/// <value>An integer value of the number of elements in the collection</value>
		public virtual int Count
		{
			get
			{
				return m_propertyList.Count;
			}
		}

		#endregion

		#region Interface_IECPropertyValue
		/// <summary>
		/// Gets the IECValueContainer implementation for this array
		/// </summary>
		public override IECValueContainer ContainedValues
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Always returns true
		/// </summary>
		public override bool IsArray
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region IList Members

		/// <summary>
		/// Gets a value indicating whether the ECMultiGeometry has a fixed size.
		/// </summary>
		public bool IsFixedSize
		{
			get
			{
				// List<T> is never fixed size, so this is false for the list created in the
				// constructor.
				return ((IList) m_propertyList).IsFixedSize;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ECMultiGeometry is read-only.
		/// </summary>
		public override bool IsReadOnly		// poor naming -- means the the collection cannot be changed
		{
			get
			{
				return m_propertyList.IsReadOnly;
			}
		}

		/// <summary>
		/// Gets a value indicating whether access to the ECMultiGeometry is synchronized (thread safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				// always false - if values are accesible you better be able to handle multi-threaded stuff yourself.
				return false;
			}
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public object SyncRoot
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the element between min and max values at the specified index.
		/// </summary>
		public IECPropertyValue this[int index]
		{
			get			// index
			{
				// Reading past the end grows the list: reading index 3 on an empty collection adds
				// four default members. A negative index is not guarded and reaches the list,
				// which throws.
				if (index >= Count)
				{
					for (int i = Count; i <= index; i++)
						Add();
				}
				return m_propertyList[index];
			}
			set			// index
			{
				// The element type comes from this value's Type, so Type must be an IECArrayType
				// or the cast throws.
				Type elementType = ((IECArrayType)Type).ElementType.GetType();
				// A null value throws NullReferenceException here, before the type check.
				if (elementType.IsInstanceOfType(value.Type))
				{   // the values are the same type...
					// Only existing slots can be set; unlike the getter, the setter does not grow
					// the list.
					m_propertyList[index] = value;
				}
				else
				{
					throw new ApplicationException(StringResourceManager.GetString("ListElementUnsupportedType"));
				}
			}
		}

		#endregion

		/// <summary>
		/// Constructor for an ECMultiGeometryValue.
		/// </summary>
		/// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
		/// <param name="container">The value cotainer with this property.</param>
		/// <param name="arrayIndex"></param>
		protected ECMultiGeometryValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base(property, container, arrayIndex)
		{
			m_propertyList = new List<IECPropertyValue>();
		}

		#region Interface_IECDump

		/// <summary>
		/// Dumps the contents of the member using the convenient debug string representation thing
		/// </summary>
		/// <param name="output">Where to dump the string</param>
		/// <param name="linePrefix">String to prepend on the Console.WriteLine calls</param>
		public override void Dump(TextWriter output, string linePrefix)
		{
			string prefix = linePrefix;
			if (null == output)
			{
				throw new ArgumentNullException("output");
			}
			if (null == linePrefix)
			{
				prefix = string.Empty;
			}

			output.WriteLine(prefix + "Members:");
			if (this.Count == 0)
				output.WriteLine(prefix + "  NONE");
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					output.WriteLine(prefix + "  Item [ " + i + " ]:");
					// Reading this[i] within Count never triggers the grow-on-read path.
					IECPropertyValue vi = this[i];

					vi.Dump(output, prefix + "    ");
				}
			}
		}
		#endregion

		#region Interface_IEnumerable

		/// <summary>
		/// Handles the Visual Studio 2005 IEnumerable<IECPropertyValue>.GetEnumerator() definition,
		/// where we actually are just dealing with an enumerator fo IECPropertyValues...
		/// </summary>
		/// <returns>A IEnumerator of IECPropertyValue elements</returns>
		private IEnumerator<IECPropertyValue> GetPropertyListEnumerator()
		{
			return m_propertyList.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator for walking all of the (immediate) members of this array.
		/// </summary>
		/// <param name="includeAll">Use false for normal enumeration - we only enumerate those
		/// properties that are not null and present in the property list.  Use true if you
		/// want to get back boilerplate members that don't have assigned values as well.</param>
		/// <returns>Returns an IECEnumerable.</returns>
		public virtual IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll) 
		{
			// includeAll has no effect; every stored member is enumerated.
			return this.GetPropertyListEnumerator();
		}

		/// <summary>
		/// Gets the IEnumerator for this collection
		/// </summary>
		/// <returns>Returns an IEnumerator.</returns>
		public virtual IEnumerator<IECPropertyValue> GetEnumerator()
		{
			return this.GetPropertyListEnumerator();
		}
		/// <summary>
		/// Gets the IEnumerator for this collection
		/// </summary>
		/// <returns>Returns an IEnumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetPropertyListEnumerator();
		}
		#endregion Interface_IEnumerable
		
		#region Interface_IECStructArray

		/// <summary>
		/// Add a new member to the array.
		/// </summary>
		/// <param name="memberType">The IECClass defining the type of the added member element.</param>
		public IECStructValue Add(IECClass memberType)
		{
			// The new member is told its index before it is added, so it takes the slot at the
			// current Count.
			IECPropertyValue newPropertyValue = memberType.CreateArrayMember(this, this.Count);
			Add(newPropertyValue);

			return newPropertyValue as IECStructValue;
		}

		/// <summary>
		/// Adds a new member to the array
		/// </summary>
		/// <param name="memberType"></param>
		/// <returns></returns>
		public IECStructValue Add(string memberType)
		{
			IECClass addedClass = null;
			IECSchema schema = null;
			// The instance's own schema is tried first because it can resolve classes from
			// referenced schemas; the geometry schema is used only as a fallback.
			if (this.Instance != null)
			{
				// use this schema for the instance first since we can get the referenced schema
				schema = this.Instance.ClassDefinition.Schema;
				if((addedClass = schema.GetClass(memberType, SchemaReferenceSearchType.IncludeReferences)) != null)
				{
					return this.Add(addedClass);
				}
			}

			// If the instance hasn't been set in the property value yet, then use the geometry schema as default
			if((addedClass = GeometrySchemaLocater.GeometrySchema.GetClass(memberType, SchemaReferenceSearchType.IncludeReferences)) != null)
			{
				return this.Add(addedClass);
			}

			// Null means the class name was found in neither schema; nothing is added.
			return null;
		}

		/// <summary>
		/// Add a new member to the array.
		/// </summary>
		public virtual IECPropertyValue Add()
		{
			// This throws NullReferenceException if the property type is not an IECArrayType.
			IECArrayType arrayType = this.Property.Type as IECArrayType;
			IECPropertyValue newPropertyValue = arrayType.ElementType.CreateArrayMember(this, this.Count);
			Add(newPropertyValue);

			return newPropertyValue;
		}

		/// <summary>
		/// Adds a new member to the array given an IECPropertyValue to add.
		/// </summary>
		/// <param name="newPropertyValue">The IECPropertyValue added to this collection.</param>
		protected virtual int Add(IECPropertyValue newPropertyValue)
		{
			if (null == newPropertyValue)
			{
				throw new ArgumentNullException("newPropertyValue");
			}

			m_propertyList.Add(newPropertyValue);
			// Returns the new count, not the index of the added member: adding to an empty list
			// returns 1.
			return m_propertyList.Count;
		}

		/// <summary>
		/// Adds a new member to the array given an IECGeometry to add.
		/// </summary>
		/// <param name="geomToAdd">The IOgcGeometry added to this collection.</param>
		protected int Add(IOgcGeometry geomToAdd)
		{
			if (null == geomToAdd)
			{
				throw new ArgumentNullException("geomToAdd");
			}

			IECPropertyValue myGeometryValueHost = geomToAdd as IECPropertyValue;

			if (null == myGeometryValueHost)
			{
				throw new ArgumentException("geomToAdd is not an IECPropertyValue");
			}

			// Only values whose type is an instance of the array's element-type class are
			// accepted; anything else throws ApplicationException.
			Type elementType = ((IECArrayType)Type).ElementType.GetType();
			if (elementType.IsInstanceOfType(myGeometryValueHost.Type))
			{   // the values are the same type...
				return Add(myGeometryValueHost);
			}
			else
			{
				throw new ApplicationException(StringResourceManager.GetString("ListElementUnsupportedType"));
			}
		}

		/// <summary>
		/// Clear
		/// </summary>
		public virtual void Clear()
		{
			m_propertyList.Clear();
		}

		/// <summary>
		/// Removes an element from the collection at the specified location.
		/// </summary>
		/// <param name="index">integer specifying the positional index in the collection to remove.</param>
		public void RemoveAt(int index)
		{
			m_propertyList.RemoveAt(index);
		}
		#endregion

		#region ICollection
		/// <summary>
		/// Copies the collection to the specified array.  Always throws a NotSupportedException.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The starting destination index.</param>
		public void CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IOgcGeometry
		/// <summary>
		/// LowerLeft defines the geometry's lower left bounding coordinate.
		/// </summary>
		/// <value>The lower left bounding coordinate of the geometry.</value>
		public override IOgcPoint LowerLeft
		{
			get
			{
				// The "NoSegmentsDefined" message is reused here for an empty collection.
				if(m_propertyList.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				IOgcPoint lowerLeft = new ECPointValue(null, null, -1);
				lowerLeft.SpatialReference = SpatialReference;

				lowerLeft.X = double.MaxValue;
				lowerLeft.Y = double.MaxValue;
				lowerLeft.Z = double.MaxValue;

				foreach(IOgcGeometry geometry in m_propertyList)
				{
					// Each member's bounds are read, so an empty nested member throws from its own
					// getter.
					IOgcPoint segmentLowerLeft = geometry.LowerLeft;

					if(segmentLowerLeft.X < lowerLeft.X)
						lowerLeft.X = segmentLowerLeft.X;
					if(segmentLowerLeft.Y < lowerLeft.Y)
						lowerLeft.Y = segmentLowerLeft.Y;
					if(segmentLowerLeft.Z < lowerLeft.Z)
						lowerLeft.Z = segmentLowerLeft.Z;
				}

				return lowerLeft;
			}
		}

		/// <summary>
		/// UpperRight defines the geometry's upper right bounding coordinate.
		/// </summary>
		/// <value>The upper right bounding coordinate of the geometry.</value>
		public override IOgcPoint UpperRight
		{
			get
			{
				if(m_propertyList.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				IOgcPoint upperRight = new ECPointValue(null, null, -1);
				upperRight.SpatialReference = this.SpatialReference;

				upperRight.X = double.MinValue;
				upperRight.Y = double.MinValue;
				upperRight.Z = double.MinValue;

				foreach(IOgcGeometry geometry in m_propertyList)
				{
					IOgcPoint segmentUpperRight = geometry.UpperRight;

					if(segmentUpperRight.X > upperRight.X)
						upperRight.X = segmentUpperRight.X;
					if(segmentUpperRight.Y > upperRight.Y)
						upperRight.Y = segmentUpperRight.Y;
					if(segmentUpperRight.Z > upperRight.Z)
						upperRight.Z = segmentUpperRight.Z;
				}

				return upperRight;
			}
		}
		#endregion IOgcGeometry

		/// <summary>
		/// Gets or sets the property or subarray specified by "accessString".
		/// Please see the remarks for IECInstanceWithCachedProperties.cs
		/// for details on the format of "accessString".
		/// </summary>
		/// <param name="accessString">Name of the prop or subarray with the value.</param>
		public virtual IECPropertyValue this[string accessString]
		{
			get			// accessString
			{
				return FindPropertyValue(accessString, true, true, true);
			}
		}

		/// <summary>
		/// Gets the property or subarray specified by "accessString" (case-insensitive).
		/// Please see the remarks for ECInstanceWithCachedProperties.cs
		/// for details on the format of "accessString".
		/// </summary>
		/// <param name="accessString">Name of the property or subarray (case insensitive).</param>
		public virtual IECPropertyValue GetPropertyValue(string accessString)
		{
			return FindPropertyValue(accessString, false, false, false);
		}

		/// <summary>
		/// Gets the property or subarray specified by "accessString".
		/// Please see the remarks for IECInstanceWithCachedProperties.cs
		/// for details on the format of "accessString".
		/// </summary>
		/// <param name="accessString">Name of the prop or subarray with the value.</param>
		/// <param name="createPropertyIfNotFound">True to create the property if missing.</param>
		/// <param name="createStructIfNotFound">True to create the struct if missing.</param>
		/// <param name="createArrayIfNotFound">True to create the primitive array if missing.</param>
		public virtual IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
		{
			IECPropertyValue member = null;

			if (null == accessString)
			{
				throw new Bentley.ECObjects.ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "accessString");
			}
			if (string.Empty == accessString)
			{
				throw new Bentley.ECObjects.ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");
			}

			string remaining;

			// Only the form "[n]" or "[n].rest" is recognised; a plain property name returns null.
			if (accessString[0] != '[')
			{
				return null;
			}
			int leadingIndexEndEnclosingBracket = accessString.IndexOf(']');
			if (-1 == leadingIndexEndEnclosingBracket)
			{
				return null;
			}

			string leadingIndex = null;
			remaining = null;

			// For "[12].X" this gives leadingIndex "12"; the text after the '.' is looked up
			// in the indexed member.
			leadingIndex = accessString.Substring(1, leadingIndexEndEnclosingBracket - 1);

			// 	Skip the closing ']'.
			leadingIndexEndEnclosingBracket++;

			// If the next character is '.', then set remaining to
			// the substring starting with the character after the
			// '.' character.
			if (accessString.Length > leadingIndexEndEnclosingBracket)
			{
				if ('.' == accessString[leadingIndexEndEnclosingBracket])
				{
					remaining = accessString.Substring(leadingIndexEndEnclosingBracket + 1);
				}
			}

			// The create flags are ignored: a missing index or text that is not a number returns
			// null instead of creating a member.
			try
			{
				int leadingArrayIndex = int.Parse(leadingIndex);
				member = m_propertyList[leadingArrayIndex];
			}
			catch
			{
				return null;
			}

			if (null != remaining)
			{
				IECNamedValueContainer memberValues = member.ContainedValues as IECNamedValueContainer;
				if (null == memberValues)
				{
					return null;
				}
				return memberValues.FindPropertyValue(remaining, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
			}

			return member;
		}

		#region ECMultiGeometryHelpers
		/// <summary>
		/// Has no effect; geometry collections are not given a fixed size.
		/// </summary>
		/// <param name="newSize">The requested size of the collection.</param>
		public void SetSize(int newSize)
		{
		}

		#endregion ECMultiGeometryHelpers

		/// <summary>
		/// Removed not supported for Geometry collections.
		/// </summary>
		/// <param name="propertyValue">An IECPropertyValue to be removed from the array.</param>
		public void RemoveValue(IECPropertyValue propertyValue)
		{
			string format = StringResourceManager.GetString("RemoveValueNotSupportedForGeometryPropertyValues");
			string message = String.Format(format, this.Type.Name);
			throw new InvalidOperationException(message);
		}
	}
}
