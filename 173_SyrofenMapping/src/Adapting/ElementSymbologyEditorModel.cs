/*
 * Root editor model for symbology lists. The constructor stores position and collaborators, then
 * calls the virtual InitializeFieldDefinitions and InitializeEvents in that order, so subclass
 * overrides run before subclass constructor bodies and can rely only on what is set here. Field
 * lookups go through the list manager's supported fields, CurrentElementSymbology maps Position to
 * an element, and feature updates are handed to the feature annotation manager with the current
 * project.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Adapting
{
    public abstract class ElementSymbologyEditorModel : ListManagerEditorModelBase
    {
        #region Member Variables
        private IDomainApplicationModel m_domainApplicationModel;
        private ElementSymbologyManagerCollection m_ElementSymbologyManagerCollection;
        private IFeatureAnnotationManager m_FeatureManager;
        #endregion Member Variables

        #region Construction
        public ElementSymbologyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
            : base(listManager, name, domainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager)
        {
            // Position and the collaborators are assigned before the initialization calls because
            // overrides use them, for example FieldNameExists reads Position and the element-type
            // subclass checks FeatureAnnotationManager.
            Position = position;
            m_domainApplicationModel = domainApplicationModel;
            m_ElementSymbologyManagerCollection = amanagerCollection;
            m_FeatureManager = featureManager;
            InitializeFieldDefinitions();
            InitializeEvents();
        }

        #endregion Construction

        #region Public Properties
        /// <summary>
        /// Indicates whether or not Editing is permitted.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates whether or not New items are permitted.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates whether or not item Removal is permitted.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Indicates the IPropertyGridEditorModel, or null of none exists.
        /// </summary>
        public virtual IPropertyGridEditorModel PropertyEditorModel
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the supported field corresponding to the given field name.
        /// This is similar to ListManager.FieldNamed, except that only fields which
        /// are supported by this list manager will be returned, rather than all fields which
        /// are referenced in the list manager's internal structure.
        /// </summary>
        public IField SupportedFieldNamed(string name)
        {
            // The cast assumes the list manager is an ElementSymbologyManager; null is returned
            // when no supported field has the name.
            foreach (IField field in ((ElementSymbologyManager)ListManager).SupportedFields())
            {
                if (field.Name == name)
                {
                    return field;
                }
            }
            return null;
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Pairs with EndUpdateFeatures; both pass the same CurrentProject to the feature
        /// annotation manager.
        /// </summary>
        public void BeginUpdateFeatures()
        {
            FeatureAnnotationManager.BeginUpdateFeatures(CurrentProject);
        }

        public bool IsUpdateFeaturesActive()
        {
           return FeatureAnnotationManager.IsUpdateFeaturesActive();
        }

       public void EndUpdateFeatures(bool refresh)
        {
            FeatureAnnotationManager.EndUpdateFeatures(CurrentProject, refresh);
        }
        #endregion Public Methods

        #region Protected Methods
        protected override void InitializeFieldDefinitions()
        {
            // Starts from an empty list so the read-only Label definition is always first;
            // subclasses call this first and then append.
            FieldDefinitions.Clear();
            FieldDefinitions.Add(NewLabelFieldDefinition());
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected virtual void InitializeEvents()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        protected IField FieldNamed(string name)
        {
            FieldCollection fields = ListManager.SupportedFields();
            for (int c = 0; c < fields.Count; c++)
            {
                // Exact-match lookup; null is returned for a missing name, and the
                // New...FieldDefinition callers then throw on field.Name.
                if (fields[c].Name.CompareTo(name) == 0)
                {
                    return fields[c];
                }
            }
            return null;
        }

        protected virtual IDomainProject CurrentProject
        {
            get
            {
                IProject domainProject = m_domainApplicationModel.ProjectManager.CurrentProject;
                // Null when the project is not an IDomainProject, which makes DomainElementManager
                // and the feature calls fail.
                return (domainProject as IDomainProject);
            }
        }

        protected IDomainElementManager DomainElementManager(int elementTypeID)
        {
            IDomainDataSet dataset = CurrentProject.DomainDataSet;
            return dataset.DomainElementManager(elementTypeID);
        }

        /// <summary>
        /// Marks the whole current project dirty, not just this list.
        /// </summary>
        public override void MakeDirty()
        {
            ((ProjectBase)m_domainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        protected IFieldDefinition NewLabelFieldDefinition()
        {
            IField field = FieldNamed("Label");
            return new DomainFieldDefinition(this, field, field.Name, string.Empty);
        }

        protected override string LabelKey
        {
            get
            {
                return Name;
            }
        }
        #endregion Protected Methods

        #region Protected Properties

        protected IFeatureAnnotationManager FeatureAnnotationManager
        {
            get
            {
                return m_FeatureManager;
            }
        }

        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                return m_domainApplicationModel;
            }
        }

        protected ElementSymbologyManagerCollection ElementSymbologyManagerCollection
        {
            get
            {
                return m_ElementSymbologyManagerCollection;
            }
        }

        protected bool IsAutoCADObserving
        {
            get
            {
                // False when there is no context.
                return DomainApplicationModel.Context != null && DomainApplicationModel.Context.IsAutoCADObserving;
            }
        }


        protected ElementSymbology CurrentElementSymbology
        {
            get
            {
                // Null when the list is empty or Position is at or past the end; for example Count
                // 3 and Position 3 give null.
                if (ListManager.Count > 0 && Position < ListManager.Count)
                {
                    return (ElementSymbology)((ElementSymbologyManager)ListManager).ElementAt(Position);
                }
                return null;
            }
        }
        #endregion Protected Properties
    }
}
