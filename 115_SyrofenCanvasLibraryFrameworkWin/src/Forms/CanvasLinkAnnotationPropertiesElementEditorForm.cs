/*
 * A properties dialog for link annotations. It binds seven field controls to field definitions
 * looked up by name from the form model's editor model. It keeps those controls current by
 * refreshing all of them whenever two particular values are set or the editor model reports a
 * format change. On OK, if the element is flagged to set defaults, the user picks Yes, No or
 * Cancel, and that choice decides which UpdateDefaults call runs or whether the dialog stays open.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
   public partial class CanvasLinkAnnotationPropertiesElementEditorForm : SyrofenForm
   {
      public CanvasLinkAnnotationPropertiesElementEditorForm(SyrofenFormModel formModel) : base(formModel) 
      {
         // The designer leaves every FieldDefinition null, so the controls stay unbound until
         // InitializeBindings assigns them.
         InitializeComponent();
      }

      #region Base/Inherited Members

      protected override void InitializeBindings()
      {
         InitializeHelpEx(buttonHelp, FormModel.HelpId);
         // The cast requires the bound object to be the Adapting FieldDefinition type, or it
         // throws InvalidCastException. Only this control and ShowLeaderLine subscribe to
         // ValueSet, and setting either value refreshes all seven controls.
         fieldDefinitionControlAlignTextWithPipes.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("AlignTextWithPipes");
         ((Syrofen.Framework.Adapting.FieldDefinition)fieldDefinitionControlAlignTextWithPipes.FieldDefinition).ValueSet += new EventHandler(CanvasLinkAnnotationPropertiesElementEditorForm_ValueSet);
         fieldDefinitionControlHorizontalJustification.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("HorizontalJustification");
         fieldDefinitionControlVerticalJustification.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("VerticalJustification");
         fieldDefinitionControlRotation.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("Rotation");
         fieldDefinitionControlShowLeaderLine.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("ShowLeaderLine");
         ((Syrofen.Framework.Adapting.FieldDefinition)fieldDefinitionControlShowLeaderLine.FieldDefinition).ValueSet += new EventHandler(CanvasAnnotationPropertiesElementEditorForm_ValueSet);
         fieldDefinitionControlShowLeaderArrow.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("ShowLeaderArrow");
         fieldDefinitionControlSetAsDefaults.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("SetAsDefaults");
      }


      protected override void InitializeText()
      {
         // The designer sets Name to the class name, so the title is looked up under that key.
         Text = TextManager.Current[Name];
         buttonOK.Text = TextManager.Current["buttonOK"];
         buttonCancel.Text = TextManager.Current["buttonCancel"];
         buttonHelp.Text = TextManager.Current["buttonHelp"];
      }


      protected override void InitializeEvents()
      {
         AnnotationPropertiesFormModel.EditorModel.FormatChanged += new FormatChangeHandler(EditorModel_FormatChanged);
      }


      protected override void DisposeEvents()
      {
         // Removal works with a new delegate instance because delegates compare equal by target
         // and method.
         AnnotationPropertiesFormModel.EditorModel.FormatChanged -= new FormatChangeHandler(EditorModel_FormatChanged);
      }


      private CanvasLinkAnnotationPropertiesElementEditorFormModel AnnotationPropertiesFormModel
      {
         // The as cast gives null for any other model type, and every member that goes through
         // this property would then throw NullReferenceException.
         get { return FormModel as CanvasLinkAnnotationPropertiesElementEditorFormModel; }
      }


      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         fieldDefinitionControlAlignTextWithPipes.RefreshControls();
         fieldDefinitionControlHorizontalJustification.RefreshControls();
         fieldDefinitionControlRotation.RefreshControls();
         fieldDefinitionControlShowLeaderArrow.RefreshControls();
         fieldDefinitionControlShowLeaderLine.RefreshControls();
         fieldDefinitionControlVerticalJustification.RefreshControls();
         fieldDefinitionControlSetAsDefaults.RefreshControls();
      }

      #endregion Base/Inherited Members

      #region Event Handlers

      private void CanvasLinkAnnotationPropertiesElementEditorForm_ValueSet(object sender, EventArgs e)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }


      private void EditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }


      private void CanvasAnnotationPropertiesElementEditorForm_ValueSet(object sender, EventArgs e)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }


      private void buttonOK_Click(object sender, EventArgs e)
      {
         // When this is false, OK closes at once and no defaults are touched.
         if(AnnotationPropertiesFormModel.Element.SetAsDefaults == true)
         {
            DialogResult dialogResult;

            // The three-way answer decides the path: Cancel stops here, Yes passes true to
            // UpdateDefaults, and any other answer passes false.
            dialogResult = MessageBoxLibrary.ShowQuestionWithCancel(
               this,
               TextManager.Current["capeef_applyDefaultsToAllLinkAnnotation"],
               AnnotationPropertiesFormModel.ApplicationDescription.Label);

            if (dialogResult == DialogResult.Cancel)
            {
               // Returning before DialogResult is set keeps the dialog open with the user's edits
               // intact.
               return;
            }
            else if (dialogResult == DialogResult.Yes)
            {
               AnnotationPropertiesFormModel.UpdateDefaults(true);
            }
            else
            {
               AnnotationPropertiesFormModel.UpdateDefaults(false);
            }
         }


         // The designer gives buttonOK no DialogResult of its own, so the OK result is set here,
         // after any defaults prompt has finished.
         DialogResult = DialogResult.OK;
         Close();
      }

      private void buttonCancel_Click(object sender, EventArgs e)
      {
         // The designer already gives buttonCancel DialogResult.Cancel and makes it the form's
         // CancelButton, so this sets the same result explicitly.
         DialogResult = DialogResult.Cancel;
         Close();
      }

      #endregion Event Handlers
   }
}
