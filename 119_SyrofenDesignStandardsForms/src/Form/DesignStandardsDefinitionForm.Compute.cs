using System;

namespace Syrofen.DesignStandards.Forms.Form
{
    /// <summary>
    /// The compute button: the edited definitions are checked first, the invalid ones are shown in
    /// the status bar, and only a valid set is run against the project's model.
    /// </summary>
    public partial class DesignStandardsDefinitionForm
    {
        private void toolStripButtonCompute_Click(object sender, EventArgs e)
        {
            flexGridControlDesignStandards.GridEndEdit();
            FormModel.Ok();

            badStandards = DesignStandardsFormModel.DesignStandardsEditorModel.Validate(ref computable);
            areThereInvalids = badStandards.Count > 0;
            shouldAlertUser = areThereInvalids;
            RefreshStatusBar();

            if (computable)
            {
                DesignStandardsFormModel.DesignStandardsEditorModel.ProgressIndicatorDelegate = GetProgressIndicator;
                DesignStandardsFormModel.DesignStandardsEditorModel.Compute();
            }
        }
    }
}
