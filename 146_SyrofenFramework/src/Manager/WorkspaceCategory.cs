/*
 * A workspace category holds an ordered list of fields under a name and an id, and builds from
 * them the child list that is displayed for it. Children walks the fields in list order, passes
 * workspace fields through and wraps result, domain-element and modeling-element fields in new
 * WorkspaceField objects. It keeps only those whose product list is empty or names the active
 * product filter of the domain data set, which is fetched through the delegate on each call.
 * ShiftUp and ShiftDown swap neighbours in that same list, so a reorder shows in the next child
 * list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Framework.Manager
{
    #region WorkspaceCategory

    public class WorkspaceCategory : IWorkspaceCategory
    {
        #region Fields (8) 

        private bool m_boolExpanded;
        /// <summary>
        /// Categories start switched on until the On setter says otherwise.
        /// </summary>
        private bool m_boolOn = true;
        private IWorkspaceCategoryManager m_categoryManager;
        /// <summary>
        /// Invoked on every read of DomainDataSet, so the data set is looked up fresh each time
        /// rather than captured when the category is built.
        /// </summary>
        private GetDomainDataSetDelegate m_domainDataSetDelegate;
        private FieldCollection m_fields;
        private int m_intId;
        /// <summary>
        /// Not set by the constructor; stays 0 until the ParentID setter is used.
        /// </summary>
        private int m_intParentID;
        private string m_stringCategoryName = String.Empty;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// The field list starts empty.
        /// </summary>
        public WorkspaceCategory(int id, GetDomainDataSetDelegate domainDataSetDelegate, string categoryName, IWorkspaceCategoryManager categoryManager)
        {
            m_intId = id;
            m_domainDataSetDelegate = domainDataSetDelegate;
            m_stringCategoryName = categoryName;
            m_fields = new FieldCollection();
            m_categoryManager = categoryManager;
        }

        #endregion Constructors 

        #region Public Methods (4) 

        public void SetCategoryName(string categoryName)
        {
            m_stringCategoryName = categoryName;
        }

        /// <summary>
        /// Swaps the field with its predecessor, e.g. [A,B,C] with ShiftUp(C) becomes [A,C,B]. The
        /// first field (index 0) and a field not in the list (index -1) leave the list unchanged.
        /// </summary>
        public void ShiftUp(IField field)
        {
            int index = Fields.IndexOf(field);

            if ((index > 0) && (index < Fields.Count))
            {
                IField tempField = Fields[index - 1];
                Fields[index - 1] = field;
                Fields[index] = tempField;
            }
        }
        /// <summary>
        /// Moves the <paramref name="field"/> down by one spot in the list.
        /// </summary>
        /// <param name="field">The field to move down a spot.</param>
        public void ShiftDown(IField field)
        {
            int index = Fields.IndexOf(field);

            // The index > -1 test skips fields not in the list, and the Count - 1 bound leaves the
            // last field in place.
            if ((index < Fields.Count - 1) && (index > -1))
            {
                IField tempField = Fields[index + 1];
                Fields[index + 1] = field;
                Fields[index] = tempField;
            }
        }

        public void SetID(int id)
        {
            m_intId = id;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            return null;
        }

        #endregion Public Methods 

        #region Properties (16) 

        public FieldCollection Fields
        {
            get { return m_fields; }
        }

        public string Name
        {
            get { return m_stringCategoryName; }
        }

        public string Label
        {
            // Looks up the translation of Name each time it is read; the setter discards the
            // value, so Label cannot be changed here.
            get { return TextManager.Current[Name]; }
            set { }
        }

        public int Id
        {
            get { return m_intId; }
        }

        public ModelingElementType ModelingElementType
        {
            get { return ModelingElementType.Unknown; }
        }

        public string Notes
        {
            get { return String.Empty; }
            set { }
        }

        /// <summary>
        /// Builds a new collection on each call; wrappers made here are not stored back into
        /// Fields, so changes to them do not persist.
        /// </summary>
        public ModelingElementCollection Children()
        {
            string productFilterName = null;
            // With no data set, productFilterName stays null and every converted field is returned
            // unfiltered.
            if (DomainDataSet != null)
            {
                productFilterName = DomainDataSet.DomainDataSetType().ActiveProductFilter;
            }
            ModelingElementCollection children = new ModelingElementCollection(Fields.Count);
            for (int j = 0; j < Fields.Count; j++)
            {
                IField field = Fields[j];
                IWorkspaceField workspaceField = null;
                string categoryName = null;

                if (field.Name == "HMIGeometryOpenNumberModified")
                    continue; //do not display in workspace list as column elements

                // A field that implements several of these interfaces takes only the first
                // matching branch. A workspace field is returned as the same object with its own
                // category name left as it is.
                if (field is IWorkspaceField)
                {
                    workspaceField = (IWorkspaceField)field;
                    categoryName = null;
                }
                else if (field is IResultField)
                {
                    // The casts to IResultField and IDomainField require the field to implement
                    // both; this category's Label goes in the fifth argument, whereas the
                    // domain-element branch below puts it sixth.
                    workspaceField = new WorkspaceField(Id, field.Id, field.Name, field.Label, Label, String.Empty, string.Empty, ((IResultField)field).ResultRecordType.Name,
                        ((IResultField)field).NumericalEngineType.Name, ((IDomainField)field).FieldType.Category, ((IDomainField)field).FieldType.OrderIndex, ((IDomainField)field).FieldType.GetFilteringByProduct());
                    
                    // Only non-standard field types get the field's own Category as category name;
                    // standard ones keep the category passed through FieldType.Category.
                    if (!((IDomainField)field).FieldType.IsStandardType)
                    {
                        categoryName = field.Category;
                    }
                }
                else if (field is IDomainElementField)
                {
                    workspaceField = new WorkspaceField(Id, field.Id, field.Name, field.Label, ((IDomainElementField)field).DomainElementType.Name, Label,
                        ((IDomainElementField)field).AlternativeType.Name, string.Empty, string.Empty, ((IDomainField)field).FieldType.Category, ((IDomainField)field).FieldType.OrderIndex,
                        ((IDomainField)field).FieldType.GetFilteringByProduct());
                    if (!((IDomainField)field).FieldType.IsStandardType)
                    {
                        categoryName = field.Category;
                    }
                }
                else if (field is IModelingElementField)
                {
                    workspaceField = new WorkspaceField(Id, field.Id, field.Name, field.Label, Label, String.Empty, string.Empty, string.Empty, string.Empty,
                        ((IDomainField)field).FieldType.Category, ((IDomainField)field).FieldType.OrderIndex, ((IDomainField)field).FieldType.GetFilteringByProduct());
                    if (!((IDomainField)field).FieldType.IsStandardType)
                    {
                        categoryName = field.Category;
                    }
                }
                // A field of none of the four kinds leaves workspaceField null and is not added.
                if (workspaceField != null)
                {
                    if (categoryName != null)
                    {
                        workspaceField.SetCategoryName(categoryName);
                    }

                    if (string.IsNullOrEmpty(productFilterName))
                    {
                        children.Add(workspaceField);
                    }
                    else
                    {
                        IList<string> filterProducts = workspaceField.GetFilteringByProduct();
                        // An empty product list means the field is shown under any product. With
                        // active filter "X", a field listing ["Y"] is left out and one listing
                        // ["X","Y"] is kept.
                        if (filterProducts.Count == 0 || filterProducts.Contains(productFilterName))
                        {
                            children.Add(workspaceField);
                        }
                    }
                }
            }
            return children;
        }

        /// <summary>
        /// Hands back the manager given to the constructor, typed as its base manager interface.
        /// </summary>
        public IModelingElementManager Manager
        {
            get { return m_categoryManager; }
        }

        public int ParentID
        {
            get { return m_intParentID; }
            set { m_intParentID = value; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        public bool On
        {
            get { return m_boolOn; }
            set { m_boolOn = value; }
        }

        #endregion Properties 

        #region Private Properties (1) 

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSetDelegate();
            }
        }

        #endregion Private Properties 
    }
    #endregion
}
