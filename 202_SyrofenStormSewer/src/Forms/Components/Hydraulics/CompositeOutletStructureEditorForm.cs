/*
 * Hosts a composite outlet structure user control in a form with no minimize or maximize box, a
 * size grip and no taskbar entry. Layout and help flags come from resources, and the title from
 * the form model's label. Binding loads the control from the form model and then selects an outlet
 * structure if the model names one. On closing, the control's edits are committed before the base
 * closing handling runs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.Components.Hydraulics;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.Components.Hydraulics
{
    public class CompositeOutletStructureEditorForm : SyrofenForm
    {
        #region Fields

        private CompositeOutletStructureUserControl compositeOutletStructureUserControl;
        private System.ComponentModel.Container components;

        #endregion Fields

        #region Constructors

        public CompositeOutletStructureEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, not from a finalizer;
        /// the base then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            } 

            base.Dispose(disposing);   
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Layout is suspended while resources set the control's and form's layout, and
        /// ResumeLayout(false) skips an immediate relayout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeOutletStructureEditorForm));
            this.compositeOutletStructureUserControl = new CompositeOutletStructureUserControl();
            this.SuspendLayout();
            // 
            // compositeOutletStructureUserControl
            // 
            resources.ApplyResources(this.compositeOutletStructureUserControl, "compositeOutletStructureUserControl");
            this.compositeOutletStructureUserControl.SyrofenContainerControlModel = null;
            this.compositeOutletStructureUserControl.Name = "compositeOutletStructureUserControl";
            // 
            // CompositeOutletStructureEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.compositeOutletStructureUserControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompositeOutletStructureEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);
        }

        protected override void InitializeBindings()
        {
            // Help
            InitializeHelpEx(this, "60017");
            
            compositeOutletStructureUserControl.LoadUserControl(CompositeStructureFormModel.CompositeOutletStructureUserControlModel);

            // A selected id of zero or below means no selection, so the control is left as loading
            // set it.
            if (CompositeStructureFormModel.SelectedOutletStructureId > 0)
            {
                compositeOutletStructureUserControl.SelectCompositeOutletStructure(CompositeStructureFormModel.SelectedOutletStructureId);
            }
        }

        protected override void InitializeVisually()
        {
            Icon = (Icon)(Syrofen.Support.Support.GraphicResourceManager.Current["compositeoutletstructure"]);
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
        }

        #endregion Private methods

        #region Private properties

        /// <summary>
        /// The form must be built with a model of this type, because the cast yields null
        /// otherwise.
        /// </summary>
        private CompositeOutletStructureEditorFormModelBase CompositeStructureFormModel
        {
            get { return FormModel as CompositeOutletStructureEditorFormModelBase; }
        }

        #endregion Private properties

        #region Overriden event handlers

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // The commit runs first, so edits are pushed even if base handling cancels the close.
            compositeOutletStructureUserControl.Commit(); 

            base.SyrofenForm_Closing(sender, e);
        }
        #endregion Overriden event handlers
    }
}
