/*
 * Names two shift directions; Up is 0, so an unset value means Up.
 */
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Adapting
{
	public enum ShiftType
	{
		Up,
		Down
	}
}
