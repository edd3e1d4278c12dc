/*
 * A fixed-size dialog for editing annotation properties and applying them to the annotation editor
 * model. The constructor hands the form model to the base form, builds the controls, then gives
 * the embedded properties control its list view editor model and its own control model. Apply
 * checks the control, copies the selected field name into the "Label" binding field, and rebuilds
 * the annotation by removing it and adding it again. OK runs that same Apply path and closes with
 * DialogResult.OK. When the form closes without OK and without a successful Apply,
 * RemoveAnnotation is called on the model.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Forms
{
    public class AnnotationCreationForm : SyrofenForm
    {
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonApply;
        private AnnotationPropertiesUserControl annotationPropertiesUserControl;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set to true at the end of a successful Apply and never cleared. AnnotationApplied
        /// exposes it, and the Closed handler reads it to decide whether to remove the annotation.
        /// </summary>
        private bool m_applied;

        public AnnotationCreationForm(AnnotationPropertiesFormModel aModel)
            :base(aModel)
        {
            InitializeComponent();
            InitializeHelpEx(buttonHelp, AnnotationPropertiesFormModel.HelpId);

            // The cast throws InvalidCastException if the editor model's ListViewEditorModel is
            // any other type.
            annotationPropertiesUserControl.SetListViewEditorModel((ElementSymbologyAnnotationDefinitionListViewEditorModel)AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel.ListViewEditorModel);
            annotationPropertiesUserControl.LoadUserControl(AnnotationPropertiesFormModel.AnnotationPropertiesUserControlModel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationCreationForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.annotationPropertiesUserControl = new AnnotationPropertiesUserControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
            // 
            // annotationPropertiesUserControl
            // 
            this.annotationPropertiesUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.annotationPropertiesUserControl, "annotationPropertiesUserControl");
            this.annotationPropertiesUserControl.Name = "annotationPropertiesUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.annotationPropertiesUserControl, ((bool)(resources.GetObject("annotationPropertiesUserControl.ShowHelp"))));
            // 
            // AnnotationCreationForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.annotationPropertiesUserControl);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnnotationCreationForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        public bool AnnotationApplied
        {
            get { return m_applied; }
        }

        #region Overridden SyrofenForm abstract methods

        /// <summary>
        /// Cancel gets no Click handler because its DialogResult is Cancel and it is the form's
        /// CancelButton, so clicking it closes the dialog directly.
        /// </summary>
        protected override void InitializeEvents()
        {
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonApply.Click += new EventHandler(buttonApply_Click);

            this.Closed += new EventHandler(AnnotationCreationForm_Closed);
        }

        /// <summary>
        /// Each removal mirrors a subscription in InitializeEvents. A new delegate for the same
        /// instance method compares equal to the one added, so it unsubscribes correctly.
        /// </summary>
        protected override void DisposeEvents()
        {
            buttonOK.Click -= new EventHandler(buttonOK_Click);
            buttonApply.Click -= new EventHandler(buttonApply_Click);
            this.Closed -= new EventHandler(AnnotationCreationForm_Closed);
        }

        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["annotation"];
        }

        #endregion

        private void ShowFreeFormAnnotationUI(bool show)
        {
        }

        #region Properties

        /// <summary>
        /// The cast relies on FormModel being the AnnotationPropertiesFormModel that the
        /// constructor passed to the base form.
        /// </summary>
        private AnnotationPropertiesFormModel AnnotationPropertiesFormModel
        {
            get { return (AnnotationPropertiesFormModel)FormModel; }
        }
        #endregion Properties

        #region Event handlers

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The check runs before Apply, so invalid input shows the warning and keeps the dialog
            // open. While a test unit is running, validation is skipped.
            if (TestUnitPermission.IsTestUnitRunning() || annotationPropertiesUserControl.IsValid())
            {
                // Apply repeats the same check, which passes here. Setting DialogResult to OK
                // afterwards makes the Closed handler keep the annotation.
                buttonApply_Click(sender, e);

                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                ShowWarning(TextManager.Current["MustSpecifyFieldForAnnotation"]);
            }
        }

        private void buttonApply_Click(object sender, System.EventArgs e)
        {
            if (TestUnitPermission.IsTestUnitRunning() || annotationPropertiesUserControl.IsValid())
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                AnimationFormManager.Current.StartAnimation(TextManager.Current["ApplyingAnnotations"], this);

                ElementSymbologyAnnotationDefinitionEditorModel annotationModel
                    = AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel;

                // The chosen field name is copied before the rebuild, so the annotation added next
                // is labelled from that field.
                annotationModel.BindingFieldDefinitionNamed("Label").Value = annotationModel.SelectedDomainElementFieldName;
                // Removing first means each Apply rebuilds the annotation from the current
                // settings.
                annotationModel.RemoveAnnotation();
                annotationModel.AddAnnotation();

                AnimationFormManager.Current.StopAnimation();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // After this line, a later Cancel or close box no longer removes the annotation.
                m_applied = true;
            }
        }

        private void ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged(
            object aobject,
            FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, afea);
        }

        private void AnnotationCreationForm_Closed(object sender, EventArgs e)
        {
            // Both conditions must hold for removal. A dialog closed with OK, or one where Apply
            // succeeded before Cancel, keeps its annotation.
            if (DialogResult != DialogResult.OK
                && !m_applied)
            {
                ElementSymbologyAnnotationDefinitionEditorModel annotationModel
                    = AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel;
                annotationModel.RemoveAnnotation();
            }
        }

        #endregion Event handlers
    }
}
