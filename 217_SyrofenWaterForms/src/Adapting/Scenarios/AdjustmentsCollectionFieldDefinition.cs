/*
 * Collection field definition for scenario adjustments that creates the table editor model for a
 * collection by reflection and passes it the project and an edit-allowed flag. The flag starts
 * true. The edit status is held in one field that both SetStatus and the EditStatus property
 * reach.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Scenarios;
using System;

namespace Syrofen.Water.Forms.Adapting.Scenarios
{
    public class AdjustmentsCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        #region Private Members

        private IDomainProject m_project;
        private EditStatus m_status;
        private Boolean m_boolAllowEdit = true;

        #endregion

        #region Constructors

        public AdjustmentsCollectionFieldDefinition(String acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, String aname, Object aobjectDefaultValue, IDomainProject project)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue)
        {
            m_project = project;
        }

        #endregion
        #region Public Methods

        public void SetAllowEdit(Boolean allowEdit)
        {
            m_boolAllowEdit = allowEdit;
        }

        public void SetStatus(EditStatus status)
        {
            m_status = status;
        }

        #endregion

        #region Protected Methods

        protected override EditStatus EditStatus
        {
            get
            {
                return m_status;
            }

            set
            {
                m_status = value;
            }
        }

        protected override ITableEditorModel NewTableEditorModelFor(Object acollection)
        {
            Object result = null;

            // The editor type must have a public constructor taking exactly these four parameter
            // types in this order. If none exists, GetConstructor returns null and the Invoke
            // below throws.
            var constructorInfo = CollectionEditorModelType.GetConstructor(new Type[] { typeof(ICollectionFieldListManager), typeof(String), typeof(NumericPresentationManager), typeof(IDomainProject) });

            try
            {
                result = constructorInfo.Invoke(new Object[] { (ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, DomainProject });
            }
            catch
            {
                throw new InvalidOperationException("Invalid number or type of constructor arguments");
            }
            ((AdjustmentsCollectionTableEditorModelBase)result).SetAllowEdit(AllowEdit);
            return (ITableEditorModel)result;
        }

        #endregion

        #region Properties
        private IDomainProject DomainProject
        {
            get { return m_project; }
        }

        private Boolean AllowEdit
        {
            get { return m_boolAllowEdit; }
        }

        #endregion
    }
}
