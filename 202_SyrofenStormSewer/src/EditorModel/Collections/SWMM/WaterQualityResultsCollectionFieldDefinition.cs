/*
 * Defines a collection field that presents water-quality results. For the collection value it
 * builds a WaterQualityResultsTableEditorModel, handing it the domain data set stored on this
 * definition and the project given at construction. Writing values back and caching old edit
 * values are empty overrides, and reading a value returns the table editor model itself. The table
 * model defines no fields or columns while its data set is null, so DomainDataSet needs to be
 * assigned before a table model is built.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library;


namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class WaterQualityResultsCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        /// <summary>
        /// The constructors never set this; it is assigned only through the DomainDataSet property.
        /// </summary>
        private IDomainDataSet m_domaindataset;

        private IProject m_project;

        /// <summary>
        /// This constructor passes a name and null for the base's next parameter, while the second
        /// constructor uses the base overload without them. Both keep the project for the table
        /// model.
        /// </summary>
        public WaterQualityResultsCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, IProject currentProject, CollectionEventArgs arguments)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, null, arguments)
        {
            m_project = currentProject;
        }

        public WaterQualityResultsCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, IProject currentProject, CollectionEventArgs arguments)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, arguments)
        {
            m_project = currentProject;
        }

        public IDomainDataSet DomainDataSet
        {
            get { return m_domaindataset; }
            set { m_domaindataset = value; }
        }

        public IProject CurrentProject
        {
            get { return m_project; }
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // Any value that is not a list manager, null included, falls back to an empty list
            // manager from the collection field. A table model is therefore always returned.
            if (acollection != null && acollection is ICollectionFieldListManager)
            {
                return new WaterQualityResultsTableEditorModel((ICollectionFieldListManager)acollection, base.CollectionEditorModelName, base.NumericPresentationManager, DomainDataSet, CurrentProject, base.CollectionArguments);
            }
            else
            {
                // Attribute must be an ICollectionField, or this cast throws.
                ICollectionField cf = (ICollectionField)Attribute;
                return new WaterQualityResultsTableEditorModel(cf.GetEmptyCollectionFieldListManager(), base.CollectionEditorModelName, base.NumericPresentationManager, DomainDataSet, CurrentProject, base.CollectionArguments);
            }
        }

        /// <summary>
        /// The body is empty, so edits are not written back to the collection through this
        /// definition.
        /// </summary>
        protected override void WriteCollection(ICollectionFieldListManager aicflm, ArrayList avalues)
        {
        }

        /// <summary>
        /// The body is empty, so no old value is cached for the element.
        /// </summary>
        protected override void CacheEditValueOld(int aid)
        {
        }

        /// <summary>
        /// Returns the current table editor model instead of the base value, and also records it as
        /// the old model, so old and current refer to the same object.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            object value = base.GetAttributeValue(aid);
            this.CollectionTableEditorModelOld = this.CollectionTableEditorModel;
            return this.CollectionTableEditorModel;
        }
    }
}
