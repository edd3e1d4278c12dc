/*
 * Shows a dialog for editing a text primitive's text, horizontal and vertical justification, and
 * rotation. Each field control is bound by name to a field definition of the editor model held by
 * the form model. The controls are refreshed again whenever that editor model raises
 * FormatChanged. OK and Cancel only set the dialog result and close; they do not touch the model
 * themselves.
 */
using System;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    public partial class CanvasTextPrimitivePropertiesElementEditorForm : SyrofenForm
    {
        #region Constructors

        public CanvasTextPrimitivePropertiesElementEditorForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();
        }

        #endregion

        #region SyrofenForm Overrides

        protected override void InitializeBindings()
        {      
            // Names passed here must match field definitions that the editor model exposes, one
            // per control.
            fieldDefinitionControlText.FieldDefinition = TextPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed( "Text" );
            fieldDefinitionControlHorizontalJustification.FieldDefinition = TextPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed( "HorizontalJustification" );
            fieldDefinitionControlVerticalJustification.FieldDefinition = TextPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed( "VerticalJustification" );
            fieldDefinitionControlRotation.FieldDefinition = TextPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed( "Rotation" );
            
            InitializeHelpEx( buttonHelp, FormModel.HelpId );
        }

        protected override void InitializeEvents()
        {
            // Unhooked again in DisposeEvents, so the editor model does not keep raising events
            // into a disposed form.
            TextPropertiesFormModel.EditorModel.FormatChanged += EditorModel_FormatChanged;
        }

        protected override void DisposeEvents()
        {
            TextPropertiesFormModel.EditorModel.FormatChanged -= EditorModel_FormatChanged;
        }

        protected override void RefreshBoundControls( object sender, EventArgs e )
        {
            fieldDefinitionControlText.RefreshControls();
            fieldDefinitionControlHorizontalJustification.RefreshControls();
            fieldDefinitionControlVerticalJustification.RefreshControls();
            fieldDefinitionControlRotation.RefreshControls();
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Yields null when the form was built with any other model type, so every use below needs
        /// a CanvasTextPrimitivePropertiesElementEditorFormModel passed to the constructor.
        /// </summary>
        private CanvasTextPrimitivePropertiesElementEditorFormModel TextPropertiesFormModel
        {
            get { return FormModel as CanvasTextPrimitivePropertiesElementEditorFormModel; }
        }


        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Routes a format change, such as a change of units, through the same refresh as the base
        /// form's own binding refresh.
        /// </summary>
        private void EditorModel_FormatChanged( object sender, Syrofen.Framework.Support.FormatChangeEventArgs e )
        {
            RefreshBoundControls( this, EventArgs.Empty );
        }


        private void buttonOK_Click( object sender, EventArgs e )
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}
