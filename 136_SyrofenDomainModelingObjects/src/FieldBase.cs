using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{

    /// <summary>
    /// Provides general information about a custom field type such as name, label, notes, category, type, 
    /// and a related FieldType and exposes a method to retrieve the value of a custom field of the specified 
    /// element ID.
    /// </summary>
    [DebuggerDisplay("{Name,nq}")]
    public abstract class FieldBase : IDomainField, ICloneable
    {
        /// <summary>
        /// Batches of fewer ids than this are read one value at a time; larger batches read every
        /// value once and pick out the requested ids.
        /// </summary>
        public const int GetValues_MaxRowsSingleGetValue = 50;
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBase"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="attributeType">Type of the attribute.</param>
        public FieldBase(IDomainDataSet domainDataSet, IFieldType attributeType)
        {
            this.attributeType = attributeType;
            this.domainDataSet = domainDataSet;
        }

        /// <summary>
        /// Gets the id for this field.
        /// </summary>
        public virtual int Id
        {
            [DebuggerStepThrough]
            get { return FieldType.Id; }
        }

        /// <summary>
        /// Gets the name for this field.
        /// </summary>
        public virtual string Name
        {
            [DebuggerStepThrough]
            get { return FieldType.Name; }
        }
        /// <summary>
        /// Gets the label for this field.
        /// </summary>
        public virtual string Label
        {
            [DebuggerStepThrough]
            get
            {
                if (FieldType.IsStandardType)
                {
                    // Standard field types whose names end in "Count" get a label built from the
                    // collection's label through a localized template.
                    if (FieldType.Name.EndsWith("Count"))
                    {
                        string collectionName = FieldType.Label;
                        return TextManager.Current["domainCollectionCountFieldLabel", collectionName];
                    }
                    return FieldType.Label;
                }
                return FieldType.Label;
            }
            set
            {
                FieldType.Label = value;
            }
        }
        /// <summary>
        /// Gets the notes for this field.
        /// </summary>
        public virtual string Notes
        {
            [DebuggerStepThrough]
            get
            {
                // Standard field types keep resource keys in Notes and Category, so they are
                // looked up through the text manager; custom types return their text as stored.
                return FieldType.IsStandardType ? TextManager.Current[FieldType.Notes] : FieldType.Notes;
            }
            set { FieldType.Notes = value; }
        }

        /// <summary>
        /// Gets the category for this field.
        /// </summary>
        public virtual string Category
        {
            [DebuggerStepThrough]
            get { return FieldType.IsStandardType ? TextManager.Current[FieldType.Category] : FieldType.Category; }
            set { FieldType.Category = value; }
        }

        /// <summary>
        /// Gets the type of the field.
        /// </summary>
        public virtual FieldDataType FieldDataType
        {
            [DebuggerStepThrough]
            get { return FieldType.FieldDataType(); }
        }

        /// <summary>
        /// Gets the associated <see cref="IFieldType"/>.
        /// </summary>
        public IFieldType FieldType
        {
            [DebuggerStepThrough]
            get { return attributeType; }
        }

        /// <summary>
        /// Returns a shallow copy of the current attribute.  The <see cref="FieldType"/>
        /// remains the same as the original, hence the component attributes' properties will
        /// be the same as the original's properties.  The subclasses may return custom
        /// object types::  <see cref="Attributes.DomainElementFieldsCollection"/>
        /// returns a DomainElementFieldsCollection that may be ordered differently on
        /// subsequent <see cref="Attributes.DomainElementFieldsCollection.GetValue()"/>
        /// method calls due to the optimized nature of retrieving multiple field values for 
        /// multiple elements.
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// Returns the attribute's value for the given <see cref="IElementType">IElement</see> ID.
        /// </summary>
        /// <param name="elementID">IElement ID for which to return the field's value.</param>
        /// <returns>Attribute's value for the given <see cref="IElementType">IElement</see> ID.</returns>
        public abstract object GetValue(int elementID);
        public virtual IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary retval = null;
            // For example, 49 ids make 49 GetValue calls, while 50 ids make one GetValues() call
            // over all elements.
            if (ids.Count < GetValues_MaxRowsSingleGetValue)
            {
                retval = TypeLibrary.NewTypedDictionaryFor(FieldDataType, ids.Count);
                for (int i = 0; i < ids.Count; i++)
                {
                    retval.Add(ids[i], this.GetValue(ids[i]));
                }                
            }
            else
            {
                retval = TypeLibrary.NewTypedDictionaryFor(FieldDataType, ids.Count);
                var getValuesForIDs = this.GetValues();
                // Double fields use a double-keyed dictionary type, so both dictionaries must be
                // cast to the double form; every other type uses the object form.
                if (FieldDataType == FieldDataType.Real)
                {
                    var fieldValues = (IHmIDToDoubleDictionary)retval;
                    var fieldValuesAll = (IHmIDToDoubleDictionary)getValuesForIDs;
                    for (int i = 0; i < ids.Count; i++)
                    {
                        // Every requested id must be present in the full result; a missing id
                        // throws from the indexer instead of being skipped.
                        fieldValues.Add(ids[i], fieldValuesAll[ids[i]]);
                    }
                }
                else
                {
                    var fieldValues = (IHmIDToObjectDictionary)retval;
                    var fieldValuesAll = (IHmIDToObjectDictionary)getValuesForIDs;
                    for (int i = 0; i < ids.Count; i++)
                    {
                        fieldValues.Add(ids[i], fieldValuesAll[ids[i]]);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns an array of values for this <see cref="IFieldType"/>.
        /// </summary>
        /// <returns>An array of values for this IFieldType.</returns>
        public virtual Array GetUniqueValues()
        {
            IDictionary values = GetValues();
            return GetUniqueValuesBasic(values);
        }

        #region Implementation Details

        /// <summary>
        /// Runs on <see cref="GetUniqueValues"/>, passing in values obtained by <see cref="GetValues">GetValues()</see>.
        /// Not "this.GetValues()", because that implementation may vary by subclass.
        /// </summary>
        /// <param name="values">
        /// IDomainElementFieldOrderedCollection containing the unordered unique values obtained by the 
        /// no-parameter implementation of <see cref="GetValues"/> (e.g. GetValues()).</param>
        /// <returns>The array of unique values identified in the passed-in values.  This returned value can be overridden in 
        /// child classes for additional functionality.</returns>
        protected virtual Array GetUniqueValuesBasic(IDictionary values)
        {
            // Adds each value to a hashtable, where the value is the key, to avoid
            // duplicate key errors.
            IDictionary uniqueValues = new Hashtable(values.Count);

            // Null, DBNull and NaN values are skipped, so the result holds only real values; NaN
            // is excluded because NaN never equals itself and would not be found again as a key.
            IDictionaryEnumerator enumerator = values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (enumerator.Value != null && enumerator.Value != DBNull.Value)
                    if ((enumerator.Value is double) && double.IsNaN((double)enumerator.Value))
                        continue;
                    else
                        uniqueValues[enumerator.Value] = true;
            }

            // Copies the populated hashtable (of unique numbers) into a sorted array.
            Array retval = ArrayLibrary.NewFor(this.FieldDataType, uniqueValues.Count);

            // The keys are copied into an array typed by FieldDataType and then sorted, so the
            // order of hashtable enumeration does not matter. For example, the values 3, 1, 3 and
            // null give [1, 3].
            int i = 0;
            enumerator = uniqueValues.GetEnumerator();
            while (enumerator.MoveNext())
            {
                retval.SetValue(enumerator.Key, i++);
            }
            Array.Sort(retval);
            return retval;
        }

        public abstract IDictionary GetValues();

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        /// <value>The domain data set.</value>
        protected virtual IDomainDataSet DomainDataSet
        {
            [DebuggerStepThrough]
            get { return domainDataSet; }
        }

        private readonly IFieldType attributeType;
        private readonly IDomainDataSet domainDataSet;
        #endregion
    }

}
