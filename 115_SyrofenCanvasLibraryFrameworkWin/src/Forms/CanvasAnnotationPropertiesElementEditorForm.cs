using System;
using System.Linq;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;



namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
  {
  public partial class CanvasAnnotationPropertiesElementEditorForm : SyrofenForm
    {
    #region Construction and Initialization

    /// <summary>
    /// Initializes a new instance of the <see cref="SyrofenForm"/>, 
    /// which will also invoke the <see cref="InitializeText"/>
    /// and <see cref="InitializeBindings"/> methods where the text 
    /// for the form and controls are initialized using the 
    /// text from <see cref="TextManager"/> and the form model is 
    /// bound to the controls on the form, respectively. 
    /// <see cref="InitializeText"/> and <see cref="InitializeBindings"/> 
    /// can also be invoked manually at a later time, 
    /// when necessary.
    /// </summary>
    /// <param name="formModel">
    /// The form model that will be bound to the controls 
    /// on the form in <see cref="InitializeBindings"/>
    /// and refreshed automatically in the 
    /// <see cref="SyrofenForm.RefreshBoundControls"/> method 
    /// on the form.</param>
    public CanvasAnnotationPropertiesElementEditorForm(SyrofenFormModel formModel) : base(formModel)
      {
      InitializeComponent( );
      } // CanvasAnnotationPropertiesElementEditorForm( )

    #region Bindings
    /// <summary>
    /// Initializes bindings between the form model 
    /// and the controls on the form.
    /// </summary>
    /// <remarks>
    /// Generally, 
    /// the form model's <see cref="FormModel.Bind"/> 
    /// and <see cref="FormModel.BindList"/> methods 
    /// should be invoked for all data entry controls on the 
    /// form, as well as <see cref="SyrofenContainerControlModel.InitializeHelp"/> 
    /// for the help button, and 
    /// <see cref="SyrofenBaseModel.SetInitializedBindings"/> 
    /// to indicate that the bindings had been initialized, 
    /// and the model is not dirty. 
    /// </remarks>
    protected override void InitializeBindings()
      {
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
      fieldDefinitionControlHorizontalJustification.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("HorizontalJustification");
      fieldDefinitionControlVerticalJustification.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("VerticalJustification");
      fieldDefinitionControlRotation.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("Rotation");
      fieldDefinitionControlShowLeaderLine.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("ShowLeaderLine");
      ((FieldDefinition)fieldDefinitionControlShowLeaderLine.FieldDefinition).ValueSet += new EventHandler(CanvasAnnotationPropertiesElementEditorForm_ValueSet);
      // Binding order matters: the ValueSet handler on ShowLeaderLine refreshes the
      // ShowLeaderArrow control, and that control has its definition assigned on this line, just
      // after the handler is attached.
      fieldDefinitionControlShowLeaderArrow.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("ShowLeaderArrow");
      fieldDefinitionControlSetAsDefaults.FieldDefinition = AnnotationPropertiesFormModel.EditorModel.BindingFieldDefinitionNamed("SetAsDefaults");
      } // InitializeBindings( )


    /// <summary>
    /// Initializes the text on the form based on the values 
    /// available in <see cref="TextManager"/>.
    /// </summary>
    protected override void InitializeText()
      {
      Text = TextManager.Current[Name];
      buttonOK.Text = TextManager.Current["buttonOK"];
      buttonCancel.Text = TextManager.Current["buttonCancel"];
      buttonHelp.Text = TextManager.Current["buttonHelp"];
      } // InitializeText( )

    #endregion

    /// <summary>
    /// Initializes the events of the the form model.
    /// </summary>
    protected override void InitializeEvents()
      {
      AnnotationPropertiesFormModel.EditorModel.FormatChanged += new FormatChangeHandler(EditorModel_FormatChanged);
      } // InitializeEvents( )


    /// <summary>
    /// Disposes the events of the the form model.
    /// </summary>
    protected override void DisposeEvents()
      {
      // Removing a new delegate works because delegate equality compares the target and method, so
      // the handler added in InitializeEvents is the one removed.
      AnnotationPropertiesFormModel.EditorModel.FormatChanged -= new FormatChangeHandler(EditorModel_FormatChanged);
      } // DisposeEvents( )

    #endregion

    #region Form Model

    private CanvasAnnotationPropertiesElementEditorFormModel AnnotationPropertiesFormModel
      {
      get
        {
        // Is null if the form was built with another model type; every member that uses it depends
        // on that type being passed to the constructor.
        return FormModel as CanvasAnnotationPropertiesElementEditorFormModel;
        } // get
      } // AnnotationPropertiesFormModel

    #endregion

    #region Events

    /// <summary>
    /// The refreshes the controls of the form bound to the 
    /// form model.
    /// </summary>
    /// <param name="aoSender">The sender of the event.</param>
    /// <param name="aea">The event arguments passed.</param>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
      // Only these three controls are refreshed here. Any other control that depends on another
      // field or on the format must be added to this list, or it will go stale after FormatChanged
      // or a change to ShowLeaderLine.
      fieldDefinitionControlRotation.RefreshControls();
      fieldDefinitionControlShowLeaderArrow.RefreshControls();
      fieldDefinitionControlSetAsDefaults.RefreshControls();
      } // RefreshBoundControls( )

    /// <summary>
    /// Bubbles up the EditorModel FormatChanged event. Refreshes
    /// the bound controls.
    /// </summary>
    /// <param name="aobject"></param>
    /// <param name="afea"></param>
    private void EditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
      {
      RefreshBoundControls(this, EventArgs.Empty);
      }

    /// <summary>
    /// Raised when the ShowLeaderLine value is set, so that dependent controls such as
    /// ShowLeaderArrow refresh as soon as the checkbox changes.
    /// </summary>
    private void CanvasAnnotationPropertiesElementEditorForm_ValueSet(object sender, EventArgs e)
      {
      RefreshBoundControls(this, EventArgs.Empty);
      }

    #endregion

    #region Event Handlers

    private void buttonOK_Click(object sender, EventArgs e)
      {

      // Ask to apply defaults
      if (AnnotationPropertiesFormModel.Element.SetAsDefaults)
        {
        // Runs only when SetAsDefaults is checked; otherwise OK closes without asking and no
        // defaults are written. The question asks whether the new defaults should also be applied
        // to every existing node annotation.
        DialogResult lResult = MessageBoxLibrary.ShowQuestionWithCancel(this, TextManager.Current["capeef_applyDefaultsToAllNodeAnnotation"], AnnotationPropertiesFormModel.ApplicationDescription.Label);

        // Cancel from the question returns before DialogResult is set, so the dialog stays open
        // with the user's edits intact and nothing has been saved as defaults.
        if (lResult == DialogResult.Cancel)
          {
          return;
          }
        else if (lResult == DialogResult.Yes)
          {
          // Yes saves the defaults and passes true to apply them to existing node annotations; No
          // saves them but passes false, so only the stored defaults change.
          AnnotationPropertiesFormModel.UpdateDefaults(true);
          }
        else
          {
          AnnotationPropertiesFormModel.UpdateDefaults(false);
          }
        }

      // DialogResult is set only after any UpdateDefaults call has returned, so the caller sees OK
      // only once the defaults step has finished.
      DialogResult = DialogResult.OK;
      Close();
      }

    private void buttonCancel_Click(object sender, EventArgs e)
      {
      // buttonCancel also has DialogResult set in the designer and is the form's CancelButton, so
      // Escape closes the dialog in the same way.
      DialogResult = DialogResult.Cancel;
      Close();
      }

    #endregion

    }
}
