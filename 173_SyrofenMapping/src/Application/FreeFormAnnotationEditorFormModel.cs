/*
 * Holds the data that a free-form annotation editor form binds to: the field definition for the
 * annotation text and the model of the quick attribute selection control. Both are supplied by the
 * caller and exposed read-only. The base form model is registered with the application model under
 * a fixed name.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Mapping.Application
{
    public class FreeFormAnnotationEditorFormModel : SyrofenFormModel
    {
        private IBindingFieldDefinition m_bfdFreeFormText;
        private QuickAttributeSelectionUserControlModel m_controlModelQuickAttributeSelector;

        /// <summary>
        /// Constructor
        /// </summary>
        public FreeFormAnnotationEditorFormModel(IApplicationModel aapplicationModel, IBindingFieldDefinition freeFormTextFieldDefintion, QuickAttributeSelectionUserControlModel quickAttributeSelectorControlModel)
            : base("FreeFormAnnotationEditorFormModel", aapplicationModel)
        {
            m_bfdFreeFormText = freeFormTextFieldDefintion;
            m_controlModelQuickAttributeSelector = quickAttributeSelectorControlModel;
        }

        public IBindingFieldDefinition FreeFormTextFieldDefinition
        {
            get
            { 
                return m_bfdFreeFormText;
            }
        }

        /// <summary>
        /// Overrides the base value with a constant string, so every instance of this form model
        /// reports the same help id.
        /// </summary>
        public override string HelpId
        {
            get
            {
                return "9061";
            }
        }

        public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
        {
            get
            {
                return m_controlModelQuickAttributeSelector;
            }
        }
    }
}
