namespace Bentley.EngineeringContent.Geometry
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;

    using Bentley.ECObjects;


    /// <summary>
    /// Internal value container class to store Struct Array values that are curve segments.
    /// here we override it to require each member be a specific type. this is mainly done to avoid
    /// having to define an array class in the schema simply to have these able to take on polymorphic behavior and influence
    // the CreateValue request that the base class uses to return the generic one specific in the schema.
    /// </summary>
    [Serializable]
    internal class ECArrayOfCurveSegments : ECPropertyValue, IECStructArrayValue, IList<IECPropertyValue>
    {
        /// <summary>
        /// The caller's list is the storage. It holds the raw curve segment values, not the union
        /// wrappers; each read wraps a stored item in a new union value.
        /// </summary>
        private IList        m_externalList;
        
        #region ICollection Members

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return this.m_externalList.Count;
            }
        }
        #endregion


        #region IECValueContainer Members

        /// <summary>
        /// Gets the ECValueContainer containing the values of a Complex ECValue 
        /// </summary>
        public override IECValueContainer ContainedValues
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this object is an array value
        /// </summary>
        public override bool IsArray
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this object has a null value
        /// </summary>
        public override bool IsNull
        {
            get
            {
                // The array is never reported as null, which matches SetToNull doing nothing.
                return false;
            }
        }

        /// <summary>
        /// Sets a value indicating that the IECPropertyValue should be set to its null value
        /// </summary>
        public override void SetToNull()
        {
            // A schema cannot define an array that can be null, so we cannot throw here.
            // If this array was set to null we still need it to be an empty array when saving.
        }

        #endregion

        #region IECPropertyValue Members

        /// <summary>
        /// Gets or sets the 'native' value of the IECPropertyValue.  If other formats (such as Value, DisplayValue, or SchemaDefinedFormatValue) are supported, the 'native' value should be what an ordinary .Net type for the property would be.
        /// </summary>
        /// <exception cref="ECObjectsException.CantConvert">
        /// Is thrown if the property value cannot be converted to a native value
        /// </exception>
        public override object NativeValue
        {
            get
            {
                throw new ECObjectsException.CantConvert(this.Property.Type.Name, "object");
            }

            set
            {
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
            }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Gets a value indicating whether the IECStructArrayValue has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return this.m_externalList.IsFixedSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the item at the specific index.
        /// </summary>
        IECPropertyValue IList<IECPropertyValue>.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                // The cast throws InvalidCastException for any value that is not an
                // ECCurveSegmentUnionValue.
                this[index] = (ECCurveSegmentUnionValue)value;
            }
        }

        #endregion

        #region IECArrayValue Members

        /// <summary>
        /// Gets the item at the specific index.
        /// </summary>
        IECPropertyValue IECArrayValue.this[int index]
        {
            get
            {
                return this[index];
            }
        }

        #endregion

        /// <summary>
        /// Gets the item at the specific index.
        /// </summary>
        public ECCurveSegmentUnionValue this[int index]
        {
            get
            {
                int i;
                // Reading past the end pads the list with nulls up to the requested index. For
                // example, with Count 2, reading [4] adds three nulls and Count becomes 5. A
                // getter can therefore grow the list. A negative index is not padded and fails on
                // the list access.
                if (index >= this.Count)
                {
                    for (i = this.Count; i <= index; ++i)
                    {
                        this.m_externalList.Add(null);
                    }
                }

                // The cast throws if a stored item is not a curve segment value. A null item is
                // passed through as null.
                ECCurveSegmentUnionValue val = new ECCurveSegmentUnionValue(this.Property, this, index, (ECCurveSegmentValue)this.m_externalList[index]);
                return val;
            }

            set
            {
                // Only the wrapped segment is stored. A null value throws on the RealValue access.
                this.m_externalList[index] = value.RealValue;
            }
        }


        #region IECInstance and IECValueContainer Members

        /// <summary>
        /// Gets the named property of the property value object.
        /// </summary>
        public virtual IECPropertyValue this[string accessString]
        {
            get
            {
                // Even though creation is requested with all three flags true, FindPropertyValue
                // ignores them; nothing is created.
                return this.FindPropertyValue(accessString, true, true, true);
            }
        }

        /// <summary>
        /// Gets a named property of the ECInstance.
        /// </summary>
        /// <param name="accessString">The name of the value to retrieve.</param>
        /// <returns>The instance's value for the requested property. If the property isn't set for the property value does not exist then NULL is returned.</returns>
        public virtual IECPropertyValue GetPropertyValue(string accessString)
        {
            return this.FindPropertyValue(accessString, false, false, false);
        }

        /// <summary>
        /// Gets a named property of the ECInstance, optionally creating it so that it can be loaded with a value.
        /// </summary>
        /// <param name="accessString">The name of the value to retrieve.</param>
        /// <param name="createPropertyIfNotFound">If true, this function will create a property if one is not found</param>
        /// <param name="createStructIfNotFound">If true, this function will create a struct value if the needed one doesn't exist</param>
        /// <param name="createArrayIfNotFound">If true, this function will create an array value if the needed one doesn't exist</param>
        /// <returns>The instance's value for the requested property. If the property isn't set for the property value does not exist then NULL is returned.</returns>
        public virtual IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            ECCurveSegmentUnionValue ret = null;
            if (accessString == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "accessString");

            if (string.Empty == accessString)
                throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");

            // Only access strings of the form "[n]" or "[n].child" are handled. For example,
            // "[2].Center" gives n = 2 and child "Center". When a child part is present it is
            // looked up in the element; otherwise the result is the element itself.
            if (accessString[0] != '[')
                return null;

            int lastIndex;
            if (-1 == (lastIndex = accessString.IndexOf(']')))
                return null;

            string nString;
            string child = null;

            nString = accessString.Substring(1, lastIndex - 1);
            lastIndex++;

            if (accessString.Length > lastIndex && '.' == accessString[lastIndex])
            {
                child = accessString.Substring(lastIndex + 1);

                if (child.Length == 0)
                    child = null;
            }

            try
            {
                // A non-numeric index, an out-of-range index or a stored item that is not a
                // segment all throw inside the try, and the catch turns any of them into null.
                int n = int.Parse(nString);

                ret = new ECCurveSegmentUnionValue(this.Property, this, n, (ECCurveSegmentValue)m_externalList[n]);

                if (null != child)
                    return ret.FindPropertyValue(child, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }
            catch
            {
                return null;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="container">The container.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="externalList">The external list.</param>
        public ECArrayOfCurveSegments(IECProperty property, IECValueContainer container, int arrayIndex, IList externalList) : base(property, container, arrayIndex)
        {
            if (null == externalList)
                throw new ArgumentNullException("externalList");

            this.m_externalList = externalList;
        }

        /// <summary>
        /// Dumps the contents of this value to a TextWriter.
        /// </summary>
        /// <param name="output">TextWriter to write to.</param>
        /// <param name="linePrefix">Prefix to add to the beginning of each line.</param>
        public override void Dump(TextWriter output, String linePrefix)
        {
            string newLinePrefix = linePrefix;

            if (output == null)
                throw new ArgumentNullException("output");

            if (linePrefix == null)
                newLinePrefix = String.Empty;

            //write out what this class is
            base.Dump (output, newLinePrefix);

            output.WriteLine (newLinePrefix + "Members:");

            // An empty array writes "NONE" and returns without going through the loop.
            if (this.Count == 0)
            {
                output.WriteLine(newLinePrefix + "  NONE");
                return;
            }

            //go through members
            for (int i = 0; i < this.Count; i++)
            {
                output.WriteLine(newLinePrefix + "  Item [ " + i + " ]:");
                // Count is read again on each pass. The indexer reads here do not grow the list,
                // because i always stays below Count.
                IECPropertyValue valueProperty = this[i];
                valueProperty.Dump(output, newLinePrefix + "    ");
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Gets an enumerator of the ECInstance with optional filtering.
        /// </summary>
        /// <param name="includeAll">True to include non-set properties.</param>
        /// <returns>Enumerator</returns>
        public IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
        {
            // includeAll is ignored; every element is enumerated either way.
            return this.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator of the property values.
        /// </summary>
        /// <returns>Enumerator</returns>
        public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator()
        {
            return new ECListEnumerator(this);
        }

        /// <summary>
        /// Gets an enumerator of the property values.
        /// </summary>
        /// <returns>Enumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IECArrayValue Members

        /// <summary>
        /// Adds a new item to the end of the array.
        /// </summary>
        /// <returns>The newly created array item.</returns>
        public IECPropertyValue Add()
        {
            // If the property creates a union value directly, that value is used. Otherwise the
            // element type creates one as an array member at the next index. Property.Type must be
            // an IECArrayType or the next line throws.
            IECPropertyValue ret = Property.CreateValue (this);

            ECCurveSegmentUnionValue val = ret as ECCurveSegmentUnionValue;
            if (null == val)
            {
                IECArrayType arrayType = Property.Type as IECArrayType;
                ret = arrayType.ElementType.CreateArrayMember (this, this.Count);
                val = ret as ECCurveSegmentUnionValue;
            }

            // If neither path yields a union value, val is null and Add throws
            // ArgumentNullException.
            Add (val);
            return val;
        }

        /// <summary>
        /// Adds a new array item to the end of the array with a specific member type
        /// </summary>
        /// <param name="memberType">The description of the type of the new item to create.</param>
        /// <returns>The newly created array item.</returns>
        public IECStructValue Add(IECClass memberType)
        {
            IECPropertyValue propVal = null;
            // Only ECCurveSegmentUnion member types are added. Any other class leaves the array
            // unchanged and returns null.
            if (memberType is ECCurveSegmentUnion)
            {
                propVal = memberType.CreateArrayMember(this, this.Count);
                this.Add(propVal);
            }

            return propVal as IECStructValue;
        }

        /// <summary>
        /// Adds a new array item to the end of the array with a specific member type
        /// </summary>
        /// <param name="memberType">The description of the type of the new item to create.</param>
        /// <returns>The newly created array item.</returns>
        public IECStructValue Add(string memberType)
        {
            IECClass type;

            // The member class is looked up first in the owning instance's schema and its
            // references, then in the geometry schema. An unknown name returns null.
            if (null != this.Instance)
            {
                IECSchema containingSchema = this.Instance.ClassDefinition.Schema;

                if (null != (type = containingSchema.GetClass(memberType, SchemaReferenceSearchType.ThisSchemaAndAllReferences)))
                {
                    return this.Add (type);
                }
            }

            if (null != (type = GeometrySchemaLocater.GeometrySchema.GetClass(memberType, SchemaReferenceSearchType.ThisSchemaAndAllReferences)))
            {
                return this.Add(type);
            }

            return null;
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Adds an item to the collection
        /// </summary>
        /// <param name="obj">added item</param>
        /// <returns>The new count of items in the collection.</returns>
        public int Add(object obj)
        {
            // Every Add overload ends in the typed Add, so a value that is not a union value
            // throws InvalidCastException.
            return this.Add((ECCurveSegmentUnionValue)obj);
        }

        /// <summary>
        /// Adds an item to the collection
        /// </summary>
        /// <param name="obj">added item</param>
        public void Add(IECPropertyValue obj)
        {
            this.Add((ECCurveSegmentUnionValue)obj);
        }
        #endregion

        #region IList<IECPropertyValue> Members

        /// <summary>
        /// Adds an item to the end of the collection
        /// </summary>
        /// <param name="newPropertyValue">new item</param>
        public int Add(ECCurveSegmentUnionValue newPropertyValue)
        {
            if (null == newPropertyValue)
                throw new ArgumentNullException("newPropertyValue");

            int result = -1;

            // The return value is the index assigned by the external list, not a count, despite
            // what the Add(object) documentation says.
            result = m_externalList.Add(newPropertyValue.RealValue);
            return result;
        }

        /// <summary>
        /// Empties the collection
        /// </summary>
        public void Clear()
        {
            m_externalList.Clear();
        }

        /// <summary>
        /// Inserts an item into the collection
        /// </summary>
        /// <param name="index">insertion location</param>
        /// <param name="obj">item to insert.</param>
        public void Insert(int index, object obj)
        {
            this.Insert(index, (ECCurveSegmentUnionValue)obj);
        }

        /// <summary>
        /// Inserts an item into the collection
        /// </summary>
        /// <param name="index">insertion location</param>
        /// <param name="obj">item to insert.</param>
        public void Insert(int index, IECPropertyValue obj)
        {
            this.Insert(index, (ECCurveSegmentUnionValue)obj);
        }

        /// <summary>
        /// Inserts an item into the collection
        /// </summary>
        /// <param name="index">insertion location</param>
        /// <param name="newPropertyValue">item to insert.</param>
        public void Insert(int index, ECCurveSegmentUnionValue newPropertyValue)
        {
            if (null == newPropertyValue)
                throw new ArgumentNullException("newPropertyValue");
            
            m_externalList.Insert(index, newPropertyValue.RealValue);
        }

        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        /// <param name="index">removal location</param>
        public void RemoveAt(int index)
        {
            this.m_externalList.RemoveAt(index);
        }
        #endregion

        #region ICollection<IECPropertyValue> Members

        /// <summary>
        /// Determines whether the specified item is contained in the collection.
        /// </summary>
        /// <param name="obj">invalid in this object.</param>
        /// <exception cref="NotSupportedException">always</exception>
        public bool Contains(IECPropertyValue obj)
        {
            // Contains, Remove and IndexOf are not supported, because stored items are raw
            // segments and every read returns a new wrapper that could not be matched by
            // reference.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove the specified item from the collection.
        /// </summary>
        /// <param name="obj">invalid in this object.</param>
        /// <exception cref="NotSupportedException">always</exception>
        public bool Remove(IECPropertyValue obj)
        {
            throw new NotSupportedException();
        }
        #endregion  

        #region IList<IECPropertyValue> Members


        /// <summary>
        /// Determines the zero based index of the provided item
        /// </summary>
        /// <param name="obj">invalid in this object.</param>
        /// <exception cref="NotSupportedException">always</exception>
        public int IndexOf(IECPropertyValue obj)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region ICollection<IECPropertyValue> Members


        /// <summary>
        /// Copies the contents of the collection to the specified array.
        /// </summary>
        /// <param name="array">not allowed</param>
        /// <param name="index">not allowed.</param> 
        /// <exception cref="NotSupportedException">always</exception>
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies the contents of the collection to the specified array.
        /// </summary>
        /// <param name="array">not allowed</param>
        /// <param name="index">not allowed.</param>
        /// <exception cref="NotSupportedException">always</exception>
        public void CopyTo(IECPropertyValue[] array, int index)
        {
            throw new NotSupportedException();
        }


        #endregion

        #region ICollection Members

        /// <summary>
        /// Gets a value indicating whether the SynchRoot object is ready to synchronize The collection.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an object to synchronize the collection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">SyncRoot is not supported.</exception>
        public object SyncRoot
        {
            get
            {
                // Reading SyncRoot throws, so callers cannot lock on the collection through it.
                throw new NotSupportedException();
            }
        }
        #endregion

        /// <summary>
        /// Sets the size of the array. You can use this method to resize an array - if it is an array with a variable size. If it is a fixed-size array, this method is ignored.
        /// </summary>
        /// <param name="size">The requested size of the array.</param>
        public void SetSize(int size)
        {
        }



        #region IECArrayValue Members

        /// <summary>
        /// Removes a 'row' from a struct array.  It supports fixed size arrays of structs because all it does is null the row.
        /// </summary>
        /// <param name="propertyValue">The IECPropertyValue of the struct row.</param>
        public void RemoveValue(IECPropertyValue propertyValue)
        {
            // Removing by value always throws. RemoveAt is the only way to take out a single
            // element.
            string partialStringResName = "RemoveValueNotSupportedForGeometryPropertyValues";
            string resourceString = Geometry.StringResourceManager.GetString(partialStringResName);
            string exStr = string.Format(resourceString, Type.Name);
            throw new System.InvalidOperationException(exStr);
        }
        #endregion
    }
}
