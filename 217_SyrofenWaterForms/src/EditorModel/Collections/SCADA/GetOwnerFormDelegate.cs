/*
 * Declares a callback that returns a Windows Forms owner form.
 */
namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
	using System.Windows.Forms;

	public delegate Form GetOwnerFormDelegate();
}
