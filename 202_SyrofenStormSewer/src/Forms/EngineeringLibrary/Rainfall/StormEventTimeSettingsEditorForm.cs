/*
 * Dialog that edits a start, increment and end time through three field definition controls. The
 * controls are bound to definitions supplied by the caller, along with the domain element editor
 * model they belong to and a validation delegate. The controls are refreshed whenever the editor
 * model raises FormatChanged, which is subscribed in InitializeEvents and removed in
 * DisposeEvents. OK commits only after the delegate returns true, and Cancel discards the edits
 * and opens a new edit. A flag checked in the closing handler keeps the form open after a failed
 * validation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
    public partial class StormEventTimeSettingsEditorForm : SyrofenForm
    {
        public StormEventTimeSettingsEditorForm(IDomainElementEditorModel amodelDomainElement, IBindingFieldDefinition abfdStartTime, IBindingFieldDefinition abfdIncrement, IBindingFieldDefinition abfdEndTime, ValidateDelegate validateDelegate)
            : base(new PreInitializedSyrofenFormModel("Dummy"))
        {
            InitializeComponent();
            m_validateDelegate = validateDelegate;
            m_editormodelDomain = amodelDomainElement;
            m_bfdStartTime = abfdStartTime;
            m_bfdIncrement = abfdIncrement;
            m_bfdEndTime = abfdEndTime;
        }

        protected override void InitializeBindings()
        {
            fieldDefinitionControlStartTime.FieldDefinition = StartTimeFieldDefinition;
            fieldDefinitionControlIncrementTime.FieldDefinition = IncrementFieldDefinition;
            fieldDefinitionControlEndTime.FieldDefinition = EndTimeFieldDefinition;
            InitializeHelpEx(buttonHelp, "35064");
        }

        protected override void InitializeEvents()
        {
            DomainElementEditorModel.FormatChanged += new FormatChangeHandler(StormEventElementListViewEditorModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["StormEventTimeSettingsEditorForm"];

            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
        }

        protected override void InitializeVisually()
        {
        }

        protected override void DisposeEvents()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method. This undoes the subscription made in InitializeEvents.
            DomainElementEditorModel.FormatChanged -= new FormatChangeHandler(StormEventElementListViewEditorModel_FormatChanged);
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlIncrementTime.RefreshControls();
            fieldDefinitionControlEndTime.RefreshControls();
        }

        IBindingFieldDefinition StartTimeFieldDefinition
        {
            get { return m_bfdStartTime; }
        }

        IBindingFieldDefinition IncrementFieldDefinition
        {
            get { return m_bfdIncrement; }
        }

        IBindingFieldDefinition EndTimeFieldDefinition
        {
            get { return m_bfdEndTime; }
        }

        IDomainElementEditorModel DomainElementEditorModel
        {
            get { return m_editormodelDomain; }
        }

        ValidateDelegate ValidateMe
        {
            get { return m_validateDelegate; }
        }

        bool ValidationFailed
        {
            get { return m_boolValidationFailed; }
            set { m_boolValidationFailed = value; }
        }

        private void StormEventElementListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, afea);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The flag is set before the delegate runs because the designer gives buttonOk
            // DialogResult.OK, which starts closing a modally shown form after the click. If
            // ValidateMe returns false or throws, the closing handler sees true and cancels the
            // close.
            ValidationFailed = true;
            if (ValidateMe())
            {
                ValidationFailed = false;

                // Commit runs before DialogResult and Close, so the caller only sees OK for
                // committed values.
                m_editormodelDomain.Commit();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ValidationFailed = false;
            // CancelEdit discards the pending changes, and BeginEdit at once opens a new edit, so
            // the model is still in an open edit after the dialog closes.
            m_editormodelDomain.CancelEdit();
            m_editormodelDomain.BeginEdit();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // While the flag is true, every close is cancelled, including the title-bar button; it
            // stays true from a failed OK until OK succeeds or Cancel is clicked. Before any
            // button is clicked the flag is false, so the form closes without committing.
            e.Cancel = ValidationFailed;
            base.SyrofenForm_Closing(sender, e);
        }

        private IBindingFieldDefinition m_bfdStartTime;
        private IBindingFieldDefinition m_bfdIncrement;
        private IBindingFieldDefinition m_bfdEndTime;
        private IDomainElementEditorModel m_editormodelDomain;

        private ValidateDelegate m_validateDelegate;

        private bool m_boolValidationFailed;
    }
}
