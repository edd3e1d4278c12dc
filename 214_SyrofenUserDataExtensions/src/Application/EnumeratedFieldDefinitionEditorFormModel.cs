/*
 * Form model for editing the enumeration rows of one element. Begin collects the element's current
 * rows into a separate UDXEnumeratedElementManager owned by this form model. The table editor
 * model is built on first access with the current project's numeric presentation, and it works on
 * the element's own manager. Cancel puts the collected manager back on the element, so rows added
 * or removed while editing are dropped; Begin must therefore run before Cancel. Validate defers to
 * the table editor model.
 */
using Syrofen.Framework.Application;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
	public class EnumeratedFieldDefinitionEditorFormModel : SyrofenFormModel
	{
        private UDXElement m_elementUDX;
		private EnumeratedFieldDefinitionTableEditorModel m_editorModelEnumeratedField = null;
        private UDXEnumeratedElementManager m_managerEnumerations;

		public EnumeratedFieldDefinitionEditorFormModel(IApplicationModel aapplicationModel, UDXElement aelementUDX) : base("EnumeratedFieldDefinitionEditorFormModel", aapplicationModel)
		{
			m_elementUDX = aelementUDX;
		}

        /// <summary>
        /// Performs Disposal operations on the FormModel
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModelEnumeratedField != null)
            {
                m_editorModelEnumeratedField.Dispose();
            }
            base.Dispose();
        }

		#region Overrides
        public override void Begin()
        {
            // The rows present at Begin are gathered into a new manager, kept apart from the one
            // the editor changes.
            m_managerEnumerations = new UDXEnumeratedElementManager(UDXElement);
            foreach(UDXEnumeratedElement element in UDXElement.EnumeratedElementManager.Elements())
            {
                UDXEnumeratedElementManager.Add(element);
            }

            base.Begin();
        }

		public override void Ok()
		{			
            base.Ok();
		}

		public override void Cancel()
		{
            // Without a prior Begin the snapshot field is still null, and null would be assigned
            // to the element.
            UDXElement.EnumeratedElementManager = UDXEnumeratedElementManager;

			base.Cancel();
		}
		#endregion

        /// <summary>
        /// Validate
        /// </summary>
        /// <remarks>Validate the table</remarks>
        public bool Validate()
        {
            // Validation runs first so that IsValid reflects the current table contents rather
            // than an earlier check.
            EnumeratedFieldDefinitionTableEditorModel.Validate();

            return EnumeratedFieldDefinitionTableEditorModel.IsValid;
        }

        /// <summary>
        /// EnumeratedFieldDefinitionTableEditorModel
        /// </summary> 
        /// <remarks>This read only property returns a EnumeratedFieldDefinitionTableEditorModel
        /// for use with binding the view (Control or Form) to the FormModel.</remarks>
        public EnumeratedFieldDefinitionTableEditorModel EnumeratedFieldDefinitionTableEditorModel
        {
            get
            {
                if (m_editorModelEnumeratedField == null)
                {
                    Syrofen.Framework.Manager.NumericPresentationManager npm = null;
    
                    IProject project = ProjectApplicationModel.ProjectManager.CurrentProject;
                    npm = project.NumericPresentationManager;

                    // Binds to whichever manager the element holds at first access; when Cancel
                    // later replaces the element's manager, this editor model is not rebound.
                    m_editorModelEnumeratedField = new EnumeratedFieldDefinitionTableEditorModel(UDXElement.EnumeratedElementManager, npm);
                }

                return m_editorModelEnumeratedField;
            }
        } 

        #region private methods and parameters
        private UDXElement UDXElement
        {
            get
            {
                return m_elementUDX;
            }
        }

        private UDXEnumeratedElementManager UDXEnumeratedElementManager
        {
            get
            {
                return m_managerEnumerations;
            }
        }
        #endregion private methods and parameters
	}
}
