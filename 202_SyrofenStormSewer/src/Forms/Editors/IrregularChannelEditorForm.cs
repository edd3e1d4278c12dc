/*
 * Hosts the irregular channel editor user control in a form. InitializeBindings loads the control
 * with the form model's nested user-control model, and the title is taken from that same model. On
 * load, saved form settings are restored before the base load runs, and the graph and validation
 * display are refreshed afterwards. On closing, settings are saved, the control's HandleLeave
 * runs, and the domain element editor model is committed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.Editors
{
    public partial class IrregularChannelEditorForm : SyrofenForm
    {
        public IrregularChannelEditorForm(SyrofenFormModel asyrofenFormModel)
            : base(asyrofenFormModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();

            irregularChannelEditorUserControl.LoadUserControl(IrregularChannelEditorFormModel.IrregularChannelEditorUserControlModel);
        }

        protected override void InitializeVisually()
        {
            Icon = (Icon)GraphicResourceManager.Current["irregularworksheet"];
        }

        protected override void InitializeText()
        {
            Text = IrregularChannelEditorFormModel.IrregularChannelEditorUserControlModel.GetTitle();
        }

        private Application.Editors.IrregularChannelEditorFormModel IrregularChannelEditorFormModel
        {
            // Casting through object compiles whatever FormModel's static type is. If the model is
            // of another type, an InvalidCastException is thrown at run time.
            get { return (Application.Editors.IrregularChannelEditorFormModel)(object)FormModel; }
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // HandleLeave runs before Commit, so whatever the control does on leaving has already
            // happened when the domain element editor model is committed.
            SaveFormSettings();
            irregularChannelEditorUserControl.HandleLeave();
            IrregularChannelEditorFormModel.IrregularChannelEditorUserControlModel.DomainElementEditorModel.Commit();
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Settings are restored before the base load and the refreshes run.
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            irregularChannelEditorUserControl.RefreshGraph();
            irregularChannelEditorUserControl.RefreshValidations();
        }
    }
}
