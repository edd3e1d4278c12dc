/*
 * Contract with one method that returns a Windows Forms UserControl.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control
{
    public interface IUserControlFactory
    {
        UserControl GetOrCreateUserControl();
    }
}
