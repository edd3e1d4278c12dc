/*
 * Holds the bindings for a logical control's description and summary controls. These are three
 * field definitions, an edit field and an editor model, all supplied after construction through
 * SetFieldDefinitions. HasFieldDefinitions reports whether all five were non-null at the last
 * call. ElementId and IsComposite read through the stored editor model, and IsControlDescription
 * keeps the constructor flag unchanged.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class LogicalControlsDescriptionSummaryUserControlModel:ControlUserControlModelBase
    {
        private IBindingFieldDefinition m_bfdDefineDescription = null;
        private IBindingFieldDefinition m_bfdDescription = null;
        private IBindingFieldDefinition m_bfdSummary = null;
        private IEditField m_fieldDescription = null;
        private bool m_boolHasFieldDefinitions = false;
        private IDomainElementEditorModel m_editorModelListView = null;
        private bool m_boolIsControlDescription = true;

        public LogicalControlsDescriptionSummaryUserControlModel(IApplicationModel aapplicationModel, bool isControlDescription, IProject assignedProject)
            : base("LogicalControlsDescriptionSummaryUserControlModel", aapplicationModel, assignedProject)
        {
            // Overrides the field's default of true with the caller's value, which then holds for
            // the model's lifetime.
            m_boolIsControlDescription = isControlDescription;
        }

        #region ISyrofenControlModel Members

        public override void Dispose()
        {
            // Clears the stored bindings and resets HasFieldDefinitions to false.
            m_bfdDefineDescription = null;
            m_bfdDescription = null;
            m_bfdSummary = null;
            m_boolHasFieldDefinitions = false;
            m_fieldDescription = null;
            m_fieldDescription = null;
            base.Dispose();
        }

        #endregion
        public void SetFieldDefinitions(IBindingFieldDefinition abfdDefineDescription, IBindingFieldDefinition abfdDescription, 
                            IBindingFieldDefinition abfdSummary, IEditField afieldDescription, IDomainElementEditorModel aeditorModel)
        {
            m_bfdDefineDescription = abfdDefineDescription;
            m_bfdDescription = abfdDescription;
            m_bfdSummary = abfdSummary;
            m_fieldDescription = afieldDescription;
            m_editorModelListView = aeditorModel;

            // Recomputed on every call, so passing any null argument after a complete set turns
            // HasFieldDefinitions back to false.
            m_boolHasFieldDefinitions = m_bfdDefineDescription != null
                                    && m_bfdDescription != null
                                    && m_bfdSummary != null
                                    && m_fieldDescription != null
                                    && m_editorModelListView != null;
        }
        public bool IsControlDescription
        {
            get
            {
                return m_boolIsControlDescription;
            }
        }
        public bool HasFieldDefinitions
        {
            get
            {
                return m_boolHasFieldDefinitions;
            }
        }
        public IBindingFieldDefinition DefineDescriptionFieldDefinition
        {
            get
            {
                return m_bfdDefineDescription;
            }
        }
        public IBindingFieldDefinition DescriptionFieldDefinition
        {
            get
            {
                return m_bfdDescription;
            }
        }
        public IBindingFieldDefinition SummaryFieldDefinition
        {
            get
            {
                return m_bfdSummary;
            }
        }
        public IEditField DescriptionField
        {
            get
            {
                return m_fieldDescription;
            }
        }
        public int ElementId
        {
            get
            {
                // Throws NullReferenceException if SetFieldDefinitions has not yet supplied an
                // editor model.
                return m_editorModelListView.ElementId;
            }
        }
        public bool IsComposite
        {
            get
            {
                // The editor model must derive from LogicalControlsEditorModelBase; any other type
                // throws InvalidCastException here.
                return ((EditorModel.Components.LogicalControls.LogicalControlsEditorModelBase)m_editorModelListView).IsComposite();
            }
        }

        protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
        {
            // Returns null, so this control supplies no filter toolbar model.
            return null;
        }
    }
}
