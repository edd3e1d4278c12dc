using System.Windows.Forms;

namespace Syrofen.Drawing.UI.Integration.Forms
{
  /// <summary>
  /// The WinForms area under the ribbon: the drawing window's docking containers, its drawing
  /// panel and status bar are placed in it, and the ribbon host lays it out below the ribbon.
  /// </summary>
  public class ApplicationUIContainer : UserControl
  {
    public ApplicationUIContainer()
    {
      Dock = DockStyle.Fill;
    }
  }
}
