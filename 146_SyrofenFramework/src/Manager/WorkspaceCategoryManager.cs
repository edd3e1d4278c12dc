/*
 * Keeps a set of workspace categories indexed several ways: CategoryMap maps a name to an id,
 * CategoryIDMap maps an id to its WorkspaceCategory, ElementIds gives the display order, and
 * FieldMap maps each category id to a table from field name to field. AddCategory, Delete, SetID
 * and Verify update these together, while Exists and Element consult only CategoryIDMap. AddField
 * converts incoming fields to workspace fields, appends them to the category and records them by
 * name in FieldMap. UpdatedPersistedFieldInformation then uses that table to re-add fields changed
 * by a schema update. Ids are drawn at random, and all collections are created on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Globalization;


namespace Syrofen.Framework.Manager
{
    #region WorkspaceCategoryManager

    public class WorkspaceCategoryManager : IWorkspaceCategoryManager
    {
        #region Fields (7) 

        private GetDomainDataSetDelegate m_domainDataSetDelegate;
        private IHmIDToObjectDictionary m_categoryIDMap;
        /// <summary>
        /// Holds the id most recently drawn by NewID; AddCategory reads it right after drawing to
        /// build and register the new category.
        /// </summary>
        private int m_intLastID = 1;
        private IDictionary m_categoryMap;
        private Random m_randomIDGenerator;
        private HmIDCollection m_elementIDs;
        /// <summary>
        /// Per category id, a Hashtable from field name to the field object passed to AddField. For
        /// a non-workspace field this is the original field, not the wrapper placed in the
        /// category's Fields.
        /// </summary>
        private IDictionary m_fieldMap;

        #endregion Fields 

        #region Constructors (1) 

        public WorkspaceCategoryManager(GetDomainDataSetDelegate domainDataSetDelegate)
        {
            m_domainDataSetDelegate = domainDataSetDelegate;
        }

        #endregion Constructors 

        #region Public Methods (32) 

        /// <summary>
        /// Removes categories whose name has no real translation, and categories with no fields,
        /// then folds two pairs of categories together.
        /// </summary>
        public void CleanUpCategories()
        {
            List<int> removeCategoryIDs = new List<int>();
            IDictionaryEnumerator enumerator = CategoryMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string category = (string)enumerator.Key;
                string translatedCategory = TextManager.Current[category];
                // A translation beginning with "#" counts as untranslated when it matches the name
                // after removing "#", trimming and upper-casing. For example, name "Foo" with
                // translation "#foo" gives "FOO" on both sides, so the category is removed even if
                // it has fields.
                if (translatedCategory.StartsWith("#"))
                {
                    string newCategory = translatedCategory.Replace("#", "");
                    if (newCategory.Trim().ToUpper(CultureInfo.InvariantCulture) == category.Trim().ToUpper(CultureInfo.InvariantCulture))
                    {
                        removeCategoryIDs.Add((int)enumerator.Value);
                    }
                }
                else
                {
                    IWorkspaceCategory workspaceCategory = Element((int)enumerator.Value) as IWorkspaceCategory;
                    if (workspaceCategory != null)
                    {
                        if (workspaceCategory.Fields.Count == 0)
                        {
                            removeCategoryIDs.Add(workspaceCategory.Id);
                        }
                    }
                }
            }
            // Ids are gathered first and deleted only after enumeration, because Delete removes
            // entries from the CategoryMap Hashtable being enumerated, which would throw.
            for (int j = 0; j < removeCategoryIDs.Count; j++)
            {
                Delete(removeCategoryIDs[j]);
            }
            // The merges run after the removals, so a merge is skipped when either of its
            // categories was just removed.
            MergeCategories("domainStandardFieldsCategory", "domainTopologyFieldsCategory");
            MergeCategories("Results", "ResultsCategory");
        }

        /// <summary>
        /// Merges workspace category1 and category2 by adding unique fields of category2 to category1 and removing category2.
        /// </summary>
        /// <param name="category1">Category name of the category of fields to copy into. This category is retained.</param>
        /// <param name="category2">Category name of the category of fields to copy out of. This category is removed.</param>
        private void MergeCategories(string category1, string category2)
        {

            if (CategoryExists(category1) && CategoryExists(category2))
            {
                int category1ID = CategoryID(category1);
                int category2ID = CategoryID(category2);
                IWorkspaceCategory workspaceCat1 = (IWorkspaceCategory)Element(category1ID);
                IWorkspaceCategory workspaceCat2 = (IWorkspaceCategory)Element(category2ID);
                if (workspaceCat1 != null && workspaceCat2 != null)
                {
                    for (int j = 0; j < workspaceCat2.Fields.Count; j++)
                    {

                        // Each field of the second category must be an IWorkspaceField or the cast
                        // throws. Fields are matched by Name, and a new name is added as the same
                        // object, so it sits in both lists until category2 is deleted.
                        IWorkspaceField workspaceField = (IWorkspaceField)workspaceCat2.Fields[j];
                        if (!ContainsField(workspaceCat1.Fields, workspaceField))
                        {
                            AddField(workspaceCat1.Id, workspaceField);
                        }
                        else
                        {
                            // When the name already exists, the first category's field is kept and
                            // only the On state of the second category's field is copied onto it.
                            IField field = FieldFrom(workspaceCat1.Fields, workspaceField.Name);
                            if (field is IWorkspaceField)
                            {
                                ((IWorkspaceField)field).On = workspaceField.On;
                            }
                        }
                    }
                }
                Delete(category2ID);
            }
        }

        /// <summary>
        /// Linear search by Name; returns the first match or null.
        /// </summary>
        private IField FieldFrom(FieldCollection fieldCollection, string fieldName)
        {
            for (int i = 0; i < fieldCollection.Count; i++)
            {
                if (fieldCollection[i].Name == fieldName)
                {
                    return fieldCollection[i];
                }
            }
            return null;
        }

        private bool ContainsField(FieldCollection fieldCollection, IWorkspaceField workspaceField)
        {
            for (int i = 0; i < fieldCollection.Count; i++)
            {
                if (fieldCollection[i].Name == workspaceField.Name)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns -1 for an unknown name.
        /// </summary>
        public int CategoryID(string category)
        {
            if (CategoryExists(category))
            {
                return (int)CategoryMap[category];
            }
            return -1;
        }

        /// <summary>
        /// Reorders only ElementIds, by category Label (the translated name), so Elements and
        /// ElementIDs come back sorted. The maps are not touched.
        /// </summary>
        public void Sort()
        {
            System.Collections.ArrayList sortedElements = new System.Collections.ArrayList(Count);
            ModelingElementCollection elements = Elements();

            for (int j = 0; j < elements.Count; j++)
            {
                sortedElements.Add(elements[j]);
            }
            sortedElements.Sort(new WorkspaceCategorySorter());
            // The category objects were already copied into sortedElements, so clearing ElementIds
            // here does not lose them before the ids are re-added in sorted order.
            ElementIds.Clear();
            for (int k = 0; k < sortedElements.Count; k++)
            {
                IWorkspaceCategory wcat = (IWorkspaceCategory)sortedElements[k];
                ElementIds.Add(wcat.Id);
            }
        }

        /// <summary>
        /// Moves the category object from oldID to id in CategoryIDMap and points its name at id.
        /// The id moves to the end of ElementIds, losing its sorted position. The category's own Id
        /// and any FieldMap entry under oldID are left unchanged, so callers adjust the category
        /// separately, as Verify does.
        /// </summary>
        public void SetID(int oldID, int id)
        {
            IWorkspaceCategory tempCat = (IWorkspaceCategory)CategoryIDMap[oldID];
            CategoryIDMap.Remove(oldID);
            CategoryIDMap.Add(id, tempCat);
            CategoryMap[tempCat.Name] = id;
            ElementIds.Remove(oldID);
            ElementIds.Add(id);
        }

        /// <summary>
        /// Forces the name category to be stored under categoryID, replacing the stored object with
        /// a new, empty WorkspaceCategory. It returns categoryID when exactly one of the name and
        /// the id is known, and -1 when both or neither are.
        /// </summary>
        public int Verify(string category, int categoryID)
        {
            if (CategoryMap.Contains(category) && !CategoryIDMap.Contains(categoryID))
            {
                // Name known but id free: the old id is dropped from both maps and ElementIds, a
                // new category is made under a random id, and SetID moves it to categoryID.
                int oldCategoryID = (int)CategoryMap[category];
                CategoryMap.Remove(category);
                CategoryIDMap.Remove(oldCategoryID);
                if (ElementIds.IndexOf(oldCategoryID) > -1)
                {
                    ElementIds.Remove(oldCategoryID);
                }
                int newCategoryID = AddCategory(category);
                SetID(newCategoryID, categoryID);
                CategoryMap[category] = categoryID;
                WorkspaceCategory workspaceCategory = (WorkspaceCategory)Element(categoryID);
                // The new category was built with the random id, so its own Id is set to match the
                // key; the cast needs the concrete WorkspaceCategory.
                workspaceCategory.SetID(categoryID);
                return categoryID;
            }
            if (!CategoryMap.Contains(category) && CategoryIDMap.Contains(categoryID))
            {
                // Id taken but name unknown: the category occupying the id is removed from
                // CategoryIDMap and ElementIds, though its name stays in CategoryMap. Any FieldMap
                // table under categoryID then belongs to the new category.
                CategoryMap.Remove(category);
                CategoryIDMap.Remove(categoryID);
                if (ElementIds.IndexOf(categoryID) > -1)
                {
                    ElementIds.Remove(categoryID);
                }
                int newCategoryID = AddCategory(category);
                SetID(newCategoryID, categoryID);
                WorkspaceCategory workspaceCategory = (WorkspaceCategory)Element(categoryID);
                workspaceCategory.SetID(categoryID);
                return categoryID;
            }
            return -1;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public int Add()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Checks by field name in FieldMap only; false for an unknown category or one with no
        /// field table.
        /// </summary>
        public bool HasField(int categoryID, IField field)
        {
            if (Exists(categoryID))
            {
                IDictionary fieldMap = (IDictionary)FieldMap[categoryID];
                if (fieldMap == null)
                {
                    return false;
                }
                return fieldMap.Contains(field.Name);
            }
            return false;
        }

        /// <summary>
        /// Appends the field to the category and records it by name. Returns the position from
        /// Fields.Add, or -1 when the field is of none of the handled kinds and nothing is added.
        /// An unknown id throws IndexOutOfRangeException.
        /// </summary>
        public int AddField(int id, IField field)
        {
            if (Exists(id))
            {
                string categoryName = null;
                int fieldOrderIndex = -1;

                IWorkspaceCategory tempCat = (IWorkspaceCategory)Element(id);
                IWorkspaceField workspaceField = null;
                if (field is IWorkspaceField)
                {
                    workspaceField = (IWorkspaceField)field;
                }
                else if (field is IResultField)
                {
                    workspaceField = new WorkspaceField(id, field.Id, field.Name, field.Label, String.Empty, tempCat.Label, string.Empty, ((IResultField)field).ResultRecordType.Name,
                        ((IResultField)field).NumericalEngineType.Name, ((IDomainField)field).FieldType.Category, ((IDomainField)field).FieldType.OrderIndex, ((IDomainField)field).FieldType.GetFilteringByProduct());

                    if (!((IDomainField)field).FieldType.IsStandardType)
                    {
                        categoryName = field.Category;
                    }
                }
                else if (field is IDomainElementField)
                {
                    workspaceField = new WorkspaceField(id, field.Id, field.Name, field.Label, ((IDomainElementField)field).DomainElementType.Name, tempCat.Label,
                        ((IDomainElementField)field).AlternativeType.Name, string.Empty, string.Empty, ((IDomainField)field).FieldType.Category, ((IDomainField)field).FieldType.OrderIndex,
                        ((IDomainField)field).FieldType.GetFilteringByProduct());

                    if (!((IDomainField)field).FieldType.IsStandardType)
                    {
                        categoryName = field.Category;
                    }
                }
                else if (field is IModelingElementField)
                {
                    // A modeling-element field that is not an IDomainField gets an empty category,
                    // order index -1 and no product list. For a domain field, FieldType.Category
                    // is used unless the type is non-standard, in which case the field's own
                    // Category is used.
                    if (field is IDomainField)
                    {
                        categoryName = ((IDomainField)field).FieldType.Category;
                        if (!((IDomainField)field).FieldType.IsStandardType)
                        {
                            categoryName = field.Category;
                        }
                        fieldOrderIndex = ((IDomainField)field).FieldType.OrderIndex;
                    }
                    else
                    {
                        categoryName = null;
                    }
                    workspaceField = new WorkspaceField(id, field.Id, field.Name, field.Label, String.Empty, tempCat.Label,
                        string.Empty, string.Empty, string.Empty, categoryName != null ? categoryName : String.Empty, fieldOrderIndex, null);
                }

                int insertPosition = -1;
                if (workspaceField != null)
                {
                    // For an IWorkspaceField, categoryName stays null, so the field keeps its own
                    // category name.
                    if (categoryName != null)
                    {
                        workspaceField.SetCategoryName(categoryName);
                    }
                    insertPosition = ((IWorkspaceCategory)Element(id)).Fields.Add(workspaceField);
                    if (!FieldMap.Contains(id))
                    {
                        FieldMap[id] = new System.Collections.Hashtable();
                    }
                    IDictionary fieldMap = (IDictionary)FieldMap[id];
                    // Keyed by name, so adding a second field with the same name replaces the map
                    // entry while both remain in Fields.
                    fieldMap[field.Name] = field;
                }

                return insertPosition;
            }
            else
            {
                throw new System.IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns true whenever the category exists, whether or not the field was present. The
        /// field table is dropped once it is empty, after which HasField gives false and Field
        /// creates a new table. The list removal uses the exact object, which may differ from the
        /// wrapper AddField placed in Fields.
        /// </summary>
        public bool RemoveField(int categoryID, IField field)
        {
            if (Exists(categoryID))
            {
                IDictionary fieldMap = (IDictionary)FieldMap[categoryID];
                fieldMap.Remove(field.Name);
                if (fieldMap.Count == 0)
                {
                    FieldMap.Remove(categoryID);
                }
                IWorkspaceCategory tempCat = (IWorkspaceCategory)Element(categoryID);
                if (tempCat.Fields.Contains(field))
                {
                    tempCat.Fields.Remove(field);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the map entry under oldFieldName and the object oldField from the list. This
        /// suits a field renamed in place, whose current Name no longer matches its key.
        /// </summary>
        public bool RemoveField(int categoryID, string oldFieldName, IField oldField)
        {
            if (Exists(categoryID))
            {
                IDictionary fieldMap = (IDictionary)FieldMap[categoryID];
                fieldMap.Remove(oldFieldName);
                if (fieldMap.Count == 0)
                {
                    FieldMap.Remove(categoryID);
                }
                IWorkspaceCategory tempCat = (IWorkspaceCategory)Element(categoryID);
                if (tempCat.Fields.Contains(oldField))
                {
                    tempCat.Fields.Remove(oldField);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For an existing category with no table, this lookup creates an empty one. It returns
        /// null for an unknown category or field name.
        /// </summary>
        public IField Field(int categoryID, String fieldName)
        {
            if (Exists(categoryID))
            {
                IDictionary fieldMap = (IDictionary)FieldMap[categoryID];
                if (fieldMap == null)
                {
                    fieldMap = new System.Collections.Hashtable();
                    FieldMap[categoryID] = fieldMap;
                }
                if (fieldMap.Contains(fieldName))
                {
                    return (IField)fieldMap[fieldName];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the existing id when the name is already known, so repeated calls do not create
        /// duplicates. Otherwise it draws random ids until one is unused in CategoryIDMap.
        /// </summary>
        public int AddCategory(string category)
        {
            if (!CategoryExists(category))
            {
                int newID = NewID();
                while (CategoryIDMap.Contains(newID))
                {
                    newID = NewID();
                }
                // LastID equals newID here because NewID stores each draw in LastID; the category
                // object is built with that id as its own Id.
                CategoryIDMap.Add(newID, new WorkspaceCategory(LastID, DomainDataSetDelegate, category, this));
                if (CategoryMap.Contains(category))
                {
                    throw new System.IndexOutOfRangeException("Category '" + category + "' already exists.");
                }
                CategoryMap.Add(category, LastID);
                ElementIds.Add(LastID);
                return LastID;
            }
            return (int)CategoryMap[category];
        }

        /// <summary>
        /// Changes only the name-to-id key, and only when oldCategory currently maps to id. If the
        /// new name is already taken, the old key is still removed and no new key is added. The
        /// category object's Name is not changed.
        /// </summary>
        public void UpdateLabel(int id, string oldCategory, string category)
        {
            if (CategoryMap.Contains(oldCategory))
            {
                if ((int)CategoryMap[oldCategory] == id)
                {
                    CategoryMap.Remove(oldCategory);
                    if (!CategoryMap.Contains(category))
                    {
                        CategoryMap.Add(category, id);
                    }
                }
            }
        }

        public bool CategoryExists(string category)
        {
            return CategoryMap.Contains(category);
        }

        /// <summary>
        /// Delete removes items from ElementIds, so this loop moves backward through it. This is
        /// the same live list returned by ElementIDs.
        /// </summary>
        public void Clear()
        {
            HmIDCollection idCollection = ElementIDs();
            for (int j = idCollection.Count - 1; j >= 0; j--)
            {
                Delete(idCollection[j]);
            }
        }

        /// <summary>
        /// An unknown id is ignored. tempCat.Name must still match the CategoryMap key for the name
        /// to be removed.
        /// </summary>
        public void Delete(int id)
        {
            if (Exists(id))
            {
                IWorkspaceCategory tempCat = (IWorkspaceCategory)Element(id);
                CategoryIDMap.Remove(id);
                // Removes by Name, the key of CategoryMap, and drops the field table of the id.
                CategoryMap.Remove(tempCat.Name);
                FieldMap.Remove(id);
                ElementIds.Remove(id);
            }
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public int Copy(int id)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public IModelingElement Element(int id)
        {
            if (Exists(id))
            {
                return (IModelingElement)CategoryIDMap[id];
            }
            return null;
        }

        /// <summary>
        /// Lists categories in ElementIds order, which Sort and SetID change.
        /// </summary>
        public ModelingElementCollection Elements()
        {
            ModelingElementCollection elements = new ModelingElementCollection(Count);
            HmIDCollection idCollection = ElementIDs();
            for (int j = 0; j < idCollection.Count; j++)
            {
                elements.Add(Element(idCollection[j]));
            }
            return elements;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public void Restore(int id)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public IField ModelingElementField(string fieldName)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Only CategoryIDMap decides existence; a name left in CategoryMap does not count.
        /// </summary>
        public bool Exists(int id)
        {
            return CategoryIDMap.Contains(id);
        }

        public HmIDCollection ElementIDs()
        {
            return ElementIds;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public ModelingElementCollection ChildrenOfElement(int parentID)
        {
            return new ModelingElementCollection();
        }

        public ModelingElementCollection BaseElements()
        {
            return Elements();
        }

        /// <summary>
        /// For each category, fields the schema update changed are updated in place, removed under
        /// their old name and re-added. This stores them under their new name and moves them to the
        /// end of the category's Fields.
        /// </summary>
        public void UpdatedPersistedFieldInformation(int elementTypeId, IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            for (int i = 0; i < ElementIds.Count; i++)
            {
                int categoryId = ElementIds[i];
                // Changes are collected before any removal, because RemoveField and AddField
                // modify the field table that GetChangedFields enumerates.
                IDictionary<string, IField> changedFields = GetChangedFields(categoryId, elementTypeId, schemaUpdateResults);
                foreach (KeyValuePair<string, IField> changedField in changedFields)
                {
                    string oldFieldName = changedField.Key;
                    IField modifiedField = changedField.Value;
                    RemoveField(categoryId, oldFieldName, modifiedField);
                    AddField(categoryId, modifiedField);
                }
            }
        }
        #endregion Public Methods 

        #region Properties (2) 

        /// <summary>
        /// Counts CategoryIDMap entries, not ElementIds.
        /// </summary>
        public int Count
        {
            get { return CategoryIDMap.Count; }
        }

        public IDomainDataSet DomainDataSet { get { return DomainDataSetDelegate(); } }
        #endregion Properties 

        #region Private Properties (9) 

        /// <summary>
        /// Random.Next excludes its upper bound, so ids fall in 1 to int.MaxValue - 1 and are never
        /// 0 or negative. Storing the draw in LastID is a side effect that AddCategory depends on.
        /// </summary>
        private int NewID()
        {
            LastID = RandomIDGenerator.Next(1, int.MaxValue);
            return LastID;
        }

        /// <summary>
        /// Expects the schema results to return an entry for every stored name. Only entries marked
        /// Change whose stored field is a WorkspaceField are updated in place and returned, keyed
        /// by their old name. A category with no table gets an empty one.
        /// </summary>
        private IDictionary<string, IField> GetChangedFields(int categoryId, int elementTypeID, IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            IDictionary<string, IField> modifiedFields = new Dictionary<string, IField>();
            if (!FieldMap.Contains(categoryId))
            {
                FieldMap[categoryId] = new Hashtable();
            }
            IDictionary fieldMap = (IDictionary)FieldMap[categoryId];
            IDictionaryEnumerator enumerator = fieldMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string oldFieldName = ((string)enumerator.Key);
                IField field = (IField)enumerator.Value;
                IUpdatedFieldInformation updatedFieldInformation = schemaUpdateResults.GetUpdatedDomainFieldInformation(elementTypeID, oldFieldName);
                if (updatedFieldInformation.FieldUpdateType == FieldUpdateTypeEnum.Change && field is WorkspaceField)
                {
                    WorkspaceField workspaceField = (WorkspaceField)field;
                    workspaceField.UpdatePersistedFieldInformation(updatedFieldInformation);
                    modifiedFields.Add(oldFieldName, field);
                }
            }
            return modifiedFields;
        }

        private GetDomainDataSetDelegate DomainDataSetDelegate
        {
            get { return m_domainDataSetDelegate; }
        }

        /// <summary>
        /// This collection and those below are created on first access, so they are never null when
        /// read through these properties.
        /// </summary>
        private IHmIDToObjectDictionary CategoryIDMap
        {
            get
            {
                if (m_categoryIDMap == null)
                {
                    m_categoryIDMap = new HmIDToObjectHashtable();
                }
                return m_categoryIDMap;
            }
        }

        private IDictionary CategoryMap
        {
            get
            {
                if (m_categoryMap == null)
                {
                    m_categoryMap = new Hashtable();
                }
                return m_categoryMap;
            }
        }

        private Random RandomIDGenerator
        {
            get
            {
                if (m_randomIDGenerator == null)
                {
                    m_randomIDGenerator = new Random();
                }
                return m_randomIDGenerator;
            }
        }

        private int LastID
        {
            get { return m_intLastID; }
            set { m_intLastID = value; }
        }

        private HmIDCollection ElementIds
        {
            get
            {
                if (m_elementIDs == null)
                {
                    m_elementIDs = new HmIDCollection();
                }
                return m_elementIDs;
            }
        }

        private IDictionary FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    m_fieldMap = new System.Collections.Hashtable();
                }
                return m_fieldMap;
            }
        }

        #endregion Private Properties 

        #region private class WorkspaceCategorySorter
        /// <summary>
        /// Compares categories by Label with string.CompareTo, which uses the current culture.
        /// </summary>
        private class WorkspaceCategorySorter : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                IModelingElement tx = (IModelingElement)x;
                IModelingElement ty = (IModelingElement)y;
                return tx.Label.CompareTo(ty.Label);
            }

            #endregion
        }
        #endregion private class
    }
    #endregion
}
