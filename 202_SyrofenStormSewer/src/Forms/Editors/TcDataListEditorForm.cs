/*
 * Shows the Tc data list editor user control in a form titled with the list's label. Bindings load
 * the control from the form model and attach help topic 60005 to it. Closing always ends with
 * DialogResult.OK and a call to FormModel.Ok().
 */
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
namespace Syrofen.StormSewer.Forms.Editors
{
    public partial class TcDataListEditorForm : SyrofenForm
    {
        public TcDataListEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            tcDataListEditorUserControl.LoadUserControl(TcDataListEditorFormModel.UserControlModel);
            InitializeHelpEx(tcDataListEditorUserControl, "60005");
        }

        protected override void InitializeText()
        {
            Text = TcDataListEditorFormModel.UserControlModel.TcDataList.Label;
        }

        Application.Editors.TcDataListEditorFormModel TcDataListEditorFormModel
        {
            // The as cast yields null for any other model type, so InitializeBindings and
            // InitializeText would then throw a NullReferenceException.
            get { return FormModel as Application.Editors.TcDataListEditorFormModel; }
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Focus is moved to the form, then to the user control, then to buttonDummy. This
            // makes any control inside the editor give up focus and raise its leave and validation
            // events before FormModel.Ok() runs.
            Select();
            tcDataListEditorUserControl.Select();
            buttonDummy.Select();
            FormModel.Ok();

            base.SyrofenForm_Closing(sender, e);
        }
    }
}
