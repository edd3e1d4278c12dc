using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Components;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Forms
{
    /// <summary>
    /// The items of one collection field in both scenarios, side by side, with the differing
    /// cells tinted (CollectionComparisonUserControl).
    /// </summary>
    public class CollectionComparisonForm : SyrofenForm
    {
        private readonly CollectionComparisonUserControl collectionComparisonUserControl = new CollectionComparisonUserControl();
        private readonly Button buttonClose = new Button();

        public CollectionComparisonForm(CollectionComparisonFormModel formModel)
            : base(formModel)
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(560, 360);

            collectionComparisonUserControl.SetBounds(8, 8, 544, 308);
            collectionComparisonUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonClose.SetBounds(477, 326, 75, 24);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            Controls.Add(collectionComparisonUserControl);
            Controls.Add(buttonClose);
            CancelButton = buttonClose;
        }

        protected override void InitializeBindings()
        {
            collectionComparisonUserControl.LoadUserControl(((CollectionComparisonFormModel)FormModel).CollectionComparisonUserControlModel);
        }

        protected override void InitializeText()
        {
            Text = ((CollectionComparisonFormModel)FormModel).CollectionComparisonUserControlModel.Label;
            buttonClose.Text = TextManager.Current["buttonClose"];
        }
    }
}
