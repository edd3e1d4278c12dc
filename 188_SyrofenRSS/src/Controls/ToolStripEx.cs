using System.Windows.Forms;

namespace Syrofen.RSS.Controls
{
    /// <summary>
    /// The reader's tool strip; it adds nothing that the reader uses to ToolStrip.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
    }
}
