/*
 * WorkspaceField holds one field's identity, naming, type-name and ordering data, plus an ordered
 * list of visibility rules that callers add, look up, remove and reorder by integer id. Two
 * structures track the rules and must stay in step: the FieldVisibilityRules list keeps their
 * order, and the private RuleMap hashtable maps each id to the same rule object. AddRule, Clone,
 * RemoveRule and the shift methods update both, while Rule and the shift methods use the map to
 * check that an id exists. WorkspaceFieldVisiblityRuleCollection is the typed growable array
 * behind that list, with a version counter that stops enumeration after a change, and nested
 * wrappers that add locking or refuse writes.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class WorkspaceField : IWorkspaceField
    {
        /// <summary>
        /// Stores the values as given, except that a null productFilter keeps the empty list
        /// created by the field initializer, so GetFilteringByProduct does not return null for a
        /// null argument. The categoryLabel argument is not stored; Category is always looked up
        /// from CategoryName through TextManager.
        /// </summary>
        public WorkspaceField(int parentID, int id, string name, string label, string domainElementTypeName, string categoryLabel, string alternativeTypeName, string resultRecordTypeName, string numericalEngineTypeName, string categoryName, int orderIndex, IList<string> productFilter)
        {
            m_intId = id;
            m_stringName = name;
            m_stringLabel = label;
            m_stringDomainElementTypeName = domainElementTypeName;
            m_stringCategoryName = categoryName;
            m_stringAlternativeTypeName = alternativeTypeName;
            m_stringResultRecordTypeName = resultRecordTypeName;
            m_stringNumericalEngineTypeName = numericalEngineTypeName;
            m_intOrderIndex = orderIndex;
            if (productFilter != null)
                m_productFilter = productFilter;
            this.ParentID = parentID;
        }

        /// <summary>
        /// Same effect as the CategoryName setter; the localized Category text follows the new name
        /// because it is looked up on each read.
        /// </summary>
        public void SetCategoryName(string categoryName)
        {
            m_stringCategoryName = categoryName;
        }

        #region ICloneable Members

        /// <summary>
        /// Builds a new field from this one's values, then copies On and clones every visibility
        /// rule in list order. The product filter list is passed by reference, so the clone and the
        /// original share one list object, and changes made through either one's list show in both.
        /// </summary>
        public object Clone()
        {
            IWorkspaceField newClone = new WorkspaceField(this.ParentID, this.Id, this.Name, this.Label, this.DomainElementTypeName, this.Category, this.AlternativeTypeName, this.ResultRecordTypeName, this.NumericalEngineTypeName, this.CategoryName, this.OrderIndex, GetFilteringByProduct());
            newClone.On = this.On;
            
            for (int i=0; i<this.FieldVisibilityRules.Count; i++)
            {
                // Each rule must implement ICloneable, or the cast throws InvalidCastException
                // partway through the copy.
                IWorkspaceFieldVisiblityRule fieldRule = (IWorkspaceFieldVisiblityRule)((ICloneable)this.FieldVisibilityRules[i]).Clone();
                // The rules are added to the clone's ordered list and to its RuleMap under their
                // ids, so Rule, RemoveRule and the shift methods on the clone find these ids.
                newClone.FieldVisibilityRules.Add(fieldRule);
                ((WorkspaceField)newClone).RuleMap.Add(fieldRule.Id, fieldRule);
            }

            return newClone;
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Not supported for this element type; any call throws NotSupportedException.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IModelingElement Members

        /// <summary>
        /// Returns a new, empty collection on each call, since a workspace field has no child
        /// elements here.
        /// </summary>
        public ModelingElementCollection Children()
        {
            ModelingElementCollection newList = new ModelingElementCollection();
            return newList;
        }

        /// <summary>
        /// The value accessors are not supported; calling any of them throws NotSupportedException.
        /// </summary>
        public object GetValue(int id)
        {
            throw new NotSupportedException();
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public System.Collections.IDictionary GetValues()
        {
            throw new NotSupportedException();
        }
           
        #endregion

        /// <summary>
        /// Creates a rule with a fresh random id, registers it in both RuleMap and the ordered
        /// list, gives it a default label, and returns the id so the caller can fetch it with Rule.
        /// </summary>
        public int AddRule()
        {
            // Random.Next excludes the upper bound, so ids fall in 1 to Int32.MaxValue - 1 and are
            // never zero or negative. The loop only checks this field's own map, so ids are unique
            // per field, not across fields.
            int ruleId = RandomIDGenerator.Next(1, Int32.MaxValue);
            while (RuleMap.Contains(ruleId))
                ruleId = RandomIDGenerator.Next(1, Int32.MaxValue);

            // The label argument is the rule's 1-based position at the time it is added: with two
            // rules already present, the new rule's label is built from "3".
            string defaultLabel = TextManager.Current["workspaceRuleLabel", new string[] { (FieldVisibilityRules.Count + 1).ToString(System.Globalization.CultureInfo.InvariantCulture) }];

            // The map entry is added first because the next two lines get the rule back through
            // Rule(ruleId), which reads only the map.
            RuleMap.Add(ruleId, new WorkspaceFieldVisiblityRule(ruleId));
            FieldVisibilityRules.Add(Rule(ruleId));
            Rule(ruleId).Label = defaultLabel;

            return ruleId;
        }

        /// <summary>
        /// Looks up by id in RuleMap only. A rule added straight to FieldVisibilityRules is not in
        /// the map, so it returns null here, and RemoveRule and the shift methods also ignore it.
        /// </summary>
        public IWorkspaceFieldVisiblityRule Rule(int id)
        {
            if (RuleMap.Contains(id))
                return (IWorkspaceFieldVisiblityRule)RuleMap[id];

            return null;
        }

        /// <summary>
        /// Removes the rule from both the ordered list and the map so the two stay in step. An
        /// unknown id does nothing, with no exception.
        /// </summary>
        public void RemoveRule(int id)
        {
            if (RuleMap.Contains(id))
            {
                IWorkspaceFieldVisiblityRule rule = (IWorkspaceFieldVisiblityRule)RuleMap[id];
                FieldVisibilityRules.Remove(rule);
                RuleMap.Remove(id);
            }
        }

        /// <summary>
        /// Swaps the rule with the one before it in FieldVisibilityRules. RuleMap is left as is,
        /// since ids do not change. The rule must not be first: an index of -1 reaches the
        /// collection indexer, whose ValidateIndex throws ArgumentOutOfRangeException.
        /// </summary>
        public void ShiftRuleUp(int id)
        {
            if (RuleMap.Contains(id))
            {
                IWorkspaceFieldVisiblityRule shiftingRule = this.Rule(id);
                int unshiftedRuleIndex = this.FieldVisibilityRules.IndexOf(shiftingRule);

                // Example: with order [A, B, C], shifting C up reads B at index 1, writes C there,
                // and writes B at index 2, which gives [A, C, B].
                IWorkspaceFieldVisiblityRule otherRule = this.FieldVisibilityRules[unshiftedRuleIndex - 1];
                this.FieldVisibilityRules[unshiftedRuleIndex - 1] = shiftingRule;
                this.FieldVisibilityRules[unshiftedRuleIndex] = otherRule;
            }
        }

        /// <summary>
        /// Mirror of ShiftRuleUp: swaps the rule with the one after it. The rule must not be last,
        /// because the index one past the end fails ValidateIndex in the indexer.
        /// </summary>
        public void ShiftRuleDown(int id)
        {
            if (RuleMap.Contains(id))
            {
                IWorkspaceFieldVisiblityRule shiftingRule = this.Rule(id);
                int unshiftedRuleIndex = this.FieldVisibilityRules.IndexOf(shiftingRule);

                IWorkspaceFieldVisiblityRule otherRule = this.FieldVisibilityRules[unshiftedRuleIndex + 1];
                this.FieldVisibilityRules[unshiftedRuleIndex + 1] = shiftingRule;
                this.FieldVisibilityRules[unshiftedRuleIndex] = otherRule;
            }
        }

        /// <summary>
        /// Renames the field and replaces whichever source name applies to its kind. IsResultField
        /// depends only on the result-record and engine type names, not on the name, so the first
        /// assignment cannot change which branch is taken.
        /// </summary>
        public void UpdatePersistedFieldInformation(IUpdatedFieldInformation newFieldInfo)
        {
            m_stringName = newFieldInfo.NewFieldName;
            if (this.IsResultField)
            {
                // For a result field the new source replaces the result record type name. The
                // engine type name is left as is, so the field stays a result field unless
                // NewSource is null or empty.
                m_stringResultRecordTypeName = newFieldInfo.NewSource;
            }
            else
            {
                m_stringAlternativeTypeName = newFieldInfo.NewSource;
            }
        }

        public void SetOrderIndex(int orderIndex)
        {
            m_intOrderIndex = orderIndex;
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so callers that change it change this
        /// field's filter.
        /// </summary>
        public IList<string> GetFilteringByProduct()
        {
            return m_productFilter;
        }

        /// <summary>
        /// A null argument is ignored and the current filter is kept, the same rule the constructor
        /// applies.
        /// </summary>
        public void SetFilteringByProduct(IList<string> productFilter)
        {
            if (productFilter != null)
                m_productFilter = productFilter;
        }

        #region Properties

        /// <summary>
        /// Read-only in effect: the setter discards the value, so only the constructor sets the
        /// label.
        /// </summary>
        public string Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
            }
        }

        public int Id
        {
            get
            {
                return m_intId;
            }
        }

        public ModelingElementType ModelingElementType
        {
            get
            {
                return ModelingElementType.WorkspaceField;
            }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set { }
        }

        /// <summary>
        /// Always null; this element is not reached through a modeling element manager.
        /// </summary>
        public IModelingElementManager Manager
        {
            get
            {
                return null;
            }
        }

        public int ParentID
        {
            get
            {
                return m_intParentID;
            }

            set
            {
                m_intParentID = value;
            }
        }

        #endregion

        #region IWorkspaceField Members

        /// <summary>
        /// True only when both the result record type name and the numerical engine type name are
        /// non-null and non-empty. For example, a record type "X" with an empty engine name counts
        /// as a non-result field, so UpdatePersistedFieldInformation then writes to
        /// AlternativeTypeName.
        /// </summary>
        public bool IsResultField
        {
            get
            {
                return ((this.ResultRecordTypeName != null) && (this.NumericalEngineTypeName != null)
                    && (this.ResultRecordTypeName.Length > 0) && (this.NumericalEngineTypeName.Length > 0));
            }
        }

        public string AlternativeTypeName
        {
            get
            {
                return m_stringAlternativeTypeName;
            }
        }

        public string ResultRecordTypeName
        {
            get
            {
                return m_stringResultRecordTypeName;
            }
        }

        public string NumericalEngineTypeName
        {
            get
            {
                return m_stringNumericalEngineTypeName;
            }
        }

        public string Name
        {
            get
            {
                return m_stringName;
            }
        }

        /// <summary>
        /// Reported as Text whatever type names the field carries.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
            }
        }

        public string CategoryName
        {
            get
            {
                return m_stringCategoryName;
            }

            set
            {
                m_stringCategoryName = value;
            }
        }

        /// <summary>
        /// Localized on each read by using CategoryName as the TextManager key. The setter discards
        /// its value, so change CategoryName instead.
        /// </summary>
        public string Category
        {
            get
            {
                return TextManager.Current[CategoryName];
            }
            set
            {
            }
        }

        public string DomainElementTypeName
        {
            get
            {
                return m_stringDomainElementTypeName;
            }
        }

        /// <summary>
        /// True as soon as the list holds at least one rule. Only the count is read, so rules are
        /// not evaluated here.
        /// </summary>
        public bool HasVisibilityDefinition
        {
            get
            {
                return this.FieldVisibilityRules.Count > 0;
            }
        }

        /// <summary>
        /// Created on first access, so a field with no rules never allocates the collection. The
        /// getter returns the live collection, and rules added through it bypass RuleMap.
        /// </summary>
        public WorkspaceFieldVisiblityRuleCollection FieldVisibilityRules
        {
            get
            {
                if (m_fieldVisibilityRules == null)
                {
                    m_fieldVisibilityRules = new WorkspaceFieldVisiblityRuleCollection();
                }

                return m_fieldVisibilityRules;
            }
        }

        public bool On
        {
            get
            {
                return m_boolOn;
            }
            set
            {
                m_boolOn = value;
            }
        }

        public int OrderIndex
        {
            get
            {
                return m_intOrderIndex;
            }
        }
        #endregion

        
        #region Private Properties

        /// <summary>
        /// Lazily created id-to-rule index for the visibility rules. It holds the same rule objects
        /// as FieldVisibilityRules, keyed by each rule's Id.
        /// </summary>
        private IDictionary RuleMap
        {
            get
            {
                if (m_ruleMap == null)
                    m_ruleMap = new Hashtable();

                return m_ruleMap;
            }
        }


        /// <summary>
        /// One generator per field, created on first use by AddRule. Clone does not copy it, so a
        /// clone makes its own when it first adds a rule.
        /// </summary>
        private System.Random RandomIDGenerator
        {
            get
            {
                if (m_randomIDGenerator == null)
                    m_randomIDGenerator = new Random();

                return m_randomIDGenerator;
            }

        }
        #endregion

        #region Members

        private int m_intParentID;
        private int m_intId;
        private string m_stringName;
        private string m_stringLabel;
        private string m_stringDomainElementTypeName;
        private string m_stringAlternativeTypeName;
        private string m_stringResultRecordTypeName;
        private string m_stringNumericalEngineTypeName;
        private WorkspaceFieldVisiblityRuleCollection m_fieldVisibilityRules;
        private IDictionary m_ruleMap;
        private Random m_randomIDGenerator;
        /// <summary>
        /// Fields start switched on; Clone copies the current value across explicitly.
        /// </summary>
        private bool m_boolOn = true;
        private string m_stringCategoryName;
        private int m_intOrderIndex = -1;
        /// <summary>
        /// Starts as an empty list so the filter is never null; null arguments to the constructor
        /// and setter are ignored.
        /// </summary>
        private IList<string> m_productFilter = new List<string>();

        #endregion
    }


    #region WorkspaceField Visibility Rule Collection

    /// <summary>
    /// Typed list of visibility rules stored in an array with a separate count, so slots at m_count
    /// and beyond are spare capacity. Each change bumps m_version, which the nested enumerator
    /// checks.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    public class WorkspaceFieldVisiblityRuleCollection : System.Collections.ICollection, System.Collections.IList, ICloneable
    {
        /// <summary>
        /// Returns a wrapper that takes a lock on the list's SyncRoot around each member it
        /// overrides. Access through the original reference is not locked.
        /// </summary>
        public static WorkspaceFieldVisiblityRuleCollection Synchronized(WorkspaceFieldVisiblityRuleCollection list)
        {
            if (list == null)
            {
                throw new System.ArgumentNullException("list");
            }

            return new SyncWorkspaceFieldVisiblityRuleCollection(list);
        }


        /// <summary>
        /// Returns a wrapper that passes reads through to the list and throws NotSupportedException
        /// on writes. Later changes made through the original reference can still be seen through
        /// the wrapper.
        /// </summary>
        public static WorkspaceFieldVisiblityRuleCollection ReadOnly(WorkspaceFieldVisiblityRuleCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            return new ReadOnlyWorkspaceFieldVisiblityRuleCollection(list);
        }

        #region Static Members
        #endregion

        #region Construction
        private const int DEFAULT_CAPACITY = 16;

        public WorkspaceFieldVisiblityRuleCollection()
        {
            m_array = new IWorkspaceFieldVisiblityRule[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// A capacity of zero is allowed; the first Add then grows the array to DEFAULT_CAPACITY
        /// through EnsureCapacity.
        /// </summary>
        public WorkspaceFieldVisiblityRuleCollection(int capacity)
        {
            m_array = new IWorkspaceFieldVisiblityRule[capacity];
        }

        /// <summary>
        /// Sized exactly to the source count, so the AddRange call that follows grows the array
        /// once more, because its check uses &gt;=.
        /// </summary>
        public WorkspaceFieldVisiblityRuleCollection(WorkspaceFieldVisiblityRuleCollection c)
        {
            m_array = new IWorkspaceFieldVisiblityRule[c.Count];
            AddRange(c);
        }

        public WorkspaceFieldVisiblityRuleCollection(IWorkspaceFieldVisiblityRule[] a)
        {
            m_array = new IWorkspaceFieldVisiblityRule[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Used only by the wrappers, which keep their data in the wrapped list and so need no
        /// array of their own.
        /// </summary>
        protected WorkspaceFieldVisiblityRuleCollection(Tag t)
        {
            m_array = null;
        }
        #endregion

        public virtual int Count
        {
            get
            {
                return m_count;
            }
        }


        /// <summary>
        /// Copies from the first slot of the destination array.
        /// </summary>
        public virtual void CopyTo(IWorkspaceFieldVisiblityRule[] array)
        {
            this.CopyTo(array, 0);
        }

        /// <summary>
        /// The destination needs room for m_count elements from start onward. Example: length 10,
        /// start 8 and count 3 throws, because only 2 slots remain.
        /// </summary>
        public virtual void CopyTo(IWorkspaceFieldVisiblityRule[] array, int start)
        {
            if (m_count > array.GetUpperBound(0) + 1 - start)
            {
                throw new System.ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);
            }

            System.Array.Copy(m_array, 0, array, start, m_count);
        }


        /// <summary>
        /// Reports the backing array's flag, which is false for a plain array; only the
        /// synchronized wrapper returns true.
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return m_array.IsSynchronized;
            }
        }

        /// <summary>
        /// The collection is its own lock object; the synchronized wrapper locks on this value.
        /// </summary>
        public virtual object SyncRoot
        {
            get
            {
                return this;
            }
        }
       

        /// <summary>
        /// Valid indexes are 0 to Count - 1. Setting a value counts as a change and ends any
        /// enumeration already running.
        /// </summary>
        public virtual IWorkspaceFieldVisiblityRule this[int index]
        {
            get
            {
                ValidateIndex(index);
                return m_array[index];
            }
            set
            {
                ValidateIndex(index);
                ++m_version;
                m_array[index] = value;
            }
        }

        /// <summary>
        /// Doubles the array when it is full, then appends. Returns the index where the item was
        /// placed, which is the count before the add.
        /// </summary>
        public virtual int Add(IWorkspaceFieldVisiblityRule item)
        {
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            m_array[m_count] = item;
            m_version++;

            return m_count++;
        }


        /// <summary>
        /// Replaces the array with a fresh one of DEFAULT_CAPACITY rather than clearing it in
        /// place, so a large capacity is released.
        /// </summary>
        public virtual void Clear()
        {
            ++m_version;

            m_array = new IWorkspaceFieldVisiblityRule[DEFAULT_CAPACITY];

            m_count = 0;
        }


        /// <summary>
        /// Shallow copy: the new collection holds the same rule references in a new array sized to
        /// Count. The version is copied too, but each collection tracks its own changes after this.
        /// </summary>
        public virtual object Clone()
        {
            WorkspaceFieldVisiblityRuleCollection newColl = new WorkspaceFieldVisiblityRuleCollection(Count);
            CopyTo(newColl.m_array, 0);
            newColl.m_count = Count;
            newColl.m_version = m_version;

            return newColl;
        }


        /// <summary>
        /// Linear search using each stored element's Equals, so this is reference equality unless
        /// the rule type overrides Equals.
        /// </summary>
        public virtual bool Contains(IWorkspaceFieldVisiblityRule item)
        {
            for (int i = 0; i != m_count; ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Same linear search as Contains; returns the first match, or -1 when there is none.
        /// </summary>
        public virtual int IndexOf(IWorkspaceFieldVisiblityRule item)
        {
            for (int i = 0; i != m_count; ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Allows index == Count, which appends. Example: with 3 items, an insert at 1 moves the 2
        /// items at 1..2 up to 2..3, then writes the new item at slot 1.
        /// </summary>
        public virtual void Insert(int index, IWorkspaceFieldVisiblityRule item)
        {
            ValidateIndex(index, true);             // Allow setting at m_count

            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            if (index < m_count)
            {
                System.Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            m_count++;
            m_version++;
        }


        /// <summary>
        /// Throws ArgumentException when the item is absent, unlike WorkspaceField.RemoveRule,
        /// which ignores unknown ids.
        /// </summary>
        public virtual void Remove(IWorkspaceFieldVisiblityRule item)
        {
            int i = IndexOf(item);

            if (i < 0)
            {
                throw new System.ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
            }

            ++m_version;
            RemoveAt(i);
        }


        /// <summary>
        /// The count is lowered first so it can serve as the index of the freed last slot. Example:
        /// with 5 items, removing index 1 gives count 4, moves 3 items from 2..4 to 1..3, then
        /// clears slot 4.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            m_count--;

            if (index < m_count)
            {
                System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }

            // Copies a null from a new one-element array into the freed slot, so the array does
            // not keep a reference to the moved-out rule.
            IWorkspaceFieldVisiblityRule[] temp = new IWorkspaceFieldVisiblityRule[1];
            System.Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }

        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }


        //
        // ICollection
        //

        void System.Collections.ICollection.CopyTo(System.Array array, int start)
        {
            // The cast requires a rule-typed array; any other array type throws
            // InvalidCastException.
            this.CopyTo((IWorkspaceFieldVisiblityRule[])array, start);
        }


        //
        // IList
        //

        object System.Collections.IList.this[int i]
        {
            // The untyped IList members cast to the rule interface and call the typed members, so
            // a non-rule argument throws InvalidCastException.
            get
            {
                return this[i];
            }
            set
            {
                this[i] = (IWorkspaceFieldVisiblityRule)value;
            }
        }

        int System.Collections.IList.Add(object x)
        {
            return Add((IWorkspaceFieldVisiblityRule)x);
        }

        bool System.Collections.IList.Contains(object x)
        {
            return Contains((IWorkspaceFieldVisiblityRule)x);
        }

        int System.Collections.IList.IndexOf(object x)
        {
            return IndexOf((IWorkspaceFieldVisiblityRule)x);
        }

        void System.Collections.IList.Insert(int pos, object x)
        {
            Insert(pos, (IWorkspaceFieldVisiblityRule)x);
        }

        void System.Collections.IList.Remove(object x)
        {
            Remove((IWorkspaceFieldVisiblityRule)x);

        }

        void System.Collections.IList.RemoveAt(int pos)
        {
            RemoveAt(pos);
        }
        

        public interface IWorkspaceFieldVisiblityRuleCollectionEnumerator
        {
            IWorkspaceFieldVisiblityRule Current { get; }
            bool MoveNext();
            void Reset();
        }


        //
        // IEnumerable
        //

		 System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The typed enumerator is the private Enumerator class, which also implements the
            // untyped IEnumerator, so this cast succeeds for the base collection.
            return (System.Collections.IEnumerator)this.GetEnumerator();
        }


        /// <summary>
        /// Each call returns a fresh enumerator that records the current version. Any change to the
        /// collection made after that makes its next MoveNext throw.
        /// </summary>
        public virtual IWorkspaceFieldVisiblityRuleCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Walks the collection by index. It starts before the first element, and Current reads
        /// through the checked indexer, so reading Current before MoveNext, or after it returns
        /// false, throws ArgumentOutOfRangeException.
        /// </summary>
        private class Enumerator : System.Collections.IEnumerator, IWorkspaceFieldVisiblityRuleCollectionEnumerator
        {
            #region Construction
            internal Enumerator(WorkspaceFieldVisiblityRuleCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }
            #endregion

            #region IWorkspaceFieldVisiblityRuleEnumerator Members

            public IWorkspaceFieldVisiblityRule Current
            {
                get
                {
                    return m_collection[m_index];
                }
            }

            /// <summary>
            /// The version is checked before moving, so a change made during a loop is caught on
            /// the following step, even when that step would have ended the loop.
            /// </summary>
            public bool MoveNext()
            {
                if (m_version != m_collection.m_version)
                {
                    throw new System.InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
                }

                ++m_index;

                return (m_index < m_collection.Count) ? true : false;
            }


            /// <summary>
            /// Resets only the position; the recorded version is kept, so a collection changed
            /// since creation still throws on the next MoveNext.
            /// </summary>
            public void Reset()
            {
                m_index = -1;
            }


            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            #endregion

            #region Members
            private WorkspaceFieldVisiblityRuleCollection m_collection;
            private int m_index;
            private int m_version;
            #endregion
        }

        #region Capacity Management


        /// <summary>
        /// Setting a value below Count raises it to Count. A value of zero or less allocates
        /// DEFAULT_CAPACITY instead, so TrimToSize on an empty 16-slot collection still allocates a
        /// new 16-slot array.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }
            set
            {
                if (value < m_count)
                {
                    value = m_count;
                }

                if (value != m_array.Length)
                {
                    if (value > 0)
                    {
                        IWorkspaceFieldVisiblityRule[] newArray = new IWorkspaceFieldVisiblityRule[value];
                        System.Array.Copy(m_array, newArray, m_count);
                        m_array = newArray;
                    }
                    else
                    {
                        m_array = new IWorkspaceFieldVisiblityRule[DEFAULT_CAPACITY];
                    }
                }
            }
        }


        /// <summary>
        /// Grows the array when the added items would fill it or overflow it, then copies them
        /// after the existing items. Returns the new count.
        /// </summary>
        public virtual int AddRange(WorkspaceFieldVisiblityRuleCollection x)
        {
            if (m_count + x.Count >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Count);
            }

            x.CopyTo(m_array, m_count);
            m_count += x.Count;
            m_version++;

            return m_count;
        }


        /// <summary>
        /// Same as the collection overload, but copies all of the array's elements, including any
        /// nulls, which then count as items.
        /// </summary>
        public virtual int AddRange(IWorkspaceFieldVisiblityRule[] x)
        {
            if (m_count + x.Length >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Length);
            }

            System.Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;

            return m_count;
        }


        /// <summary>
        /// Shrinks the array to the item count, within the limits the Capacity setter applies.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        #endregion
        #region private Functionality


        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        /// <summary>
        /// With allowEqualEnd the highest valid index is Count, used by Insert to append; otherwise
        /// it is Count - 1. With 3 items the indexer accepts 0..2 and Insert accepts 0..3.
        /// </summary>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
            if (i < 0 || i > max)
            {
                throw new System.ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
            }
        }


        /// <summary>
        /// Doubles the current length, or uses DEFAULT_CAPACITY for an empty array, and takes min
        /// if that is larger. Example: a 16-slot array receiving 40 items doubles to 32, which is
        /// too small, so it grows to 40.
        /// </summary>
        private void EnsureCapacity(int min)
        {
            int newCapacity = (m_array.Length == 0 ? WorkspaceFieldVisiblityRuleCollection.DEFAULT_CAPACITY : m_array.Length * 2);

            if (newCapacity < min)
            {
                newCapacity = min;
            }

            this.Capacity = newCapacity;
        }
        #endregion

        #region Private Classes

        /// <summary>
        /// Passes each overridden member to the wrapped list inside a lock on the list's SyncRoot.
        /// Members it does not override run on the base part of this wrapper, which has no array.
        /// </summary>
        private class SyncWorkspaceFieldVisiblityRuleCollection : WorkspaceFieldVisiblityRuleCollection
        {
            #region Construction

            internal SyncWorkspaceFieldVisiblityRuleCollection(WorkspaceFieldVisiblityRuleCollection list)
                : base(WorkspaceFieldVisiblityRuleCollection.Tag.Default)
            {
                m_root = list.SyncRoot;
                m_collection = list;
            }
            #endregion

            public override void CopyTo(IWorkspaceFieldVisiblityRule[] array)
            {
                lock (m_root)
                    m_collection.CopyTo(array);
            }

            public override void CopyTo(IWorkspaceFieldVisiblityRule[] array, int start)
            {
                lock (m_root)
                    m_collection.CopyTo(array, start);
            }

            public override int Count
            {
                get
                {
                    lock (m_root)
                        return m_collection.Count;

                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    return true;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return m_root;
                }
            }
            

            public override IWorkspaceFieldVisiblityRule this[int i]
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


            public override int Add(IWorkspaceFieldVisiblityRule x)
            {
                lock (m_root)
                    return m_collection.Add(x);
            }


            public override void Clear()
            {
                lock (m_root)
                    m_collection.Clear();
            }


            public override bool Contains(IWorkspaceFieldVisiblityRule x)
            {
                lock (m_root)
                    return m_collection.Contains(x);
            }


            public override int IndexOf(IWorkspaceFieldVisiblityRule x)
            {
                lock (m_root)
                    return m_collection.IndexOf(x);
            }


            public override void Insert(int pos, IWorkspaceFieldVisiblityRule x)
            {
                lock (m_root)
                    m_collection.Insert(pos, x);
            }


            public override void Remove(IWorkspaceFieldVisiblityRule x)
            {
                lock (m_root)
                    m_collection.Remove(x);

            }


            public override void RemoveAt(int pos)
            {
                lock (m_root)
                    m_collection.RemoveAt(pos);

            }


            public override bool IsFixedSize
            {
                get
                {
                    return m_collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return m_collection.IsReadOnly;
                }
            }

            /// <summary>
            /// Only the creation of the enumerator is locked; iteration afterwards reads the
            /// wrapped list without taking the lock.
            /// </summary>
            public override WorkspaceFieldVisiblityRuleCollection.IWorkspaceFieldVisiblityRuleCollectionEnumerator GetEnumerator()
            {
                lock (m_root)
                    return m_collection.GetEnumerator();

            }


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


            public override int AddRange(WorkspaceFieldVisiblityRuleCollection x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);

            }


            public override int AddRange(IWorkspaceFieldVisiblityRule[] x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);

            }

            #region Members
            private WorkspaceFieldVisiblityRuleCollection m_collection;
            private object m_root;

            #endregion
        }


        /// <summary>
        /// Passes reads to the wrapped list and throws NotSupportedException from every member that
        /// would change it, including the Capacity setter.
        /// </summary>
        private class ReadOnlyWorkspaceFieldVisiblityRuleCollection : WorkspaceFieldVisiblityRuleCollection
        {
            #region Construction

            internal ReadOnlyWorkspaceFieldVisiblityRuleCollection(WorkspaceFieldVisiblityRuleCollection list)
                : base(WorkspaceFieldVisiblityRuleCollection.Tag.Default)
            {
                m_collection = list;
            }
            #endregion

            public override void CopyTo(IWorkspaceFieldVisiblityRule[] array)
            {
                m_collection.CopyTo(array);
            }

            public override void CopyTo(IWorkspaceFieldVisiblityRule[] array, int start)
            {
                m_collection.CopyTo(array, start);
            }

            public override int Count
            {
                get
                {
                    return m_collection.Count;
                }
            }

            public override bool IsSynchronized
            {
                get { return m_collection.IsSynchronized; }
            }

            public override object SyncRoot
            {
                get
                {
                    return m_collection.SyncRoot;
                }
            }


            public override IWorkspaceFieldVisiblityRule this[int i]
            {
                get
                {
                    return m_collection[i];
                }
                set
                {
                    throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
                }
            }

            public override int Add(IWorkspaceFieldVisiblityRule x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }


            public override void Clear()
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }


            public override bool Contains(IWorkspaceFieldVisiblityRule x)
            {
                return m_collection.Contains(x);
            }


            public override int IndexOf(IWorkspaceFieldVisiblityRule x)
            {
                return m_collection.IndexOf(x);
            }


            public override void Insert(int pos, IWorkspaceFieldVisiblityRule x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }


            public override void Remove(IWorkspaceFieldVisiblityRule x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }


            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }


            /// <summary>
            /// Reported as fixed size, since all members that add or remove items throw.
            /// </summary>
            public override bool IsFixedSize
            {
                get
                {
                    return true;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// The enumerator comes from the wrapped list, so a change made through the original
            /// reference during a loop still makes MoveNext throw.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
            public override WorkspaceFieldVisiblityRuleCollection.IWorkspaceFieldVisiblityRuleCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }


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


            public override int AddRange(WorkspaceFieldVisiblityRuleCollection x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }


            public override int AddRange(IWorkspaceFieldVisiblityRule[] x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);

            }

            #region Members
            private WorkspaceFieldVisiblityRuleCollection m_collection;
            #endregion
        }


        #endregion

        #region Members
        /// <summary>
        /// Backing store; only indexes below m_count hold items, and the slots above them are null
        /// or spare.
        /// </summary>
        private IWorkspaceFieldVisiblityRule[] m_array;
        private int m_count;

        /// <summary>
        /// Not serialized, so a deserialized collection restarts its change counter at zero.
        /// </summary>
        [NonSerialized]
        private int m_version;

        /// <summary>
        /// Marker type that selects the protected constructor, which leaves the array unallocated
        /// for the wrapper classes.
        /// </summary>
        protected enum Tag
        {
            Default
        }

        #endregion
    }
    #endregion
}
