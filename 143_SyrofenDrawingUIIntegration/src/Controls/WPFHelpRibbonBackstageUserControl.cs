using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    /// <summary>
    /// The backstage's Help page: a button for each command of its model.
    /// </summary>
    public class WPFHelpRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
    {
        public WPFHelpRibbonBackstageUserControl(IParentForm parentForm, IRibbonServices ribbonServices)
            : base(parentForm, ribbonServices)
        {
        }

        protected override void InitializeText()
        {
            Content = NewCommandButtons();
        }
    }
}
