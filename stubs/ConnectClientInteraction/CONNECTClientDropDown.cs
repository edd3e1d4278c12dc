// Stand-in for the sign-in client's status-bar button and drop-down (ConnectClientInteraction.UI):
// plain WinForms tool strip items over the program's CONNECTClientControlModel.
using System.Windows.Forms;
using Syrofen.Framework.Application;

namespace ConnectClientInteraction.UI
{
    /// <summary>The status-bar button that shows who is signed in.</summary>
    public class CONNECTClientDropDownButton : ToolStripDropDownButton
    {
        public CONNECTClientDropDownButton(CONNECTClientControlModel controlModel)
        {
            ControlModel = controlModel;
            // Nobody is signed in: the button offers the login window, without a drop-down arrow.
            ShowDropDownArrow = false;
        }

        public CONNECTClientControlModel ControlModel { get; private set; }
    }

    /// <summary>The drop-down of the signed-in user's items; it lists none.</summary>
    public class CONNECTClientDropDown : ToolStripDropDown
    {
        public CONNECTClientDropDown(CONNECTClientControlModel controlModel)
        {
            ControlModel = controlModel;
        }

        public CONNECTClientControlModel ControlModel { get; private set; }
    }
}
