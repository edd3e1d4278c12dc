using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The combo box of the property grid's search field.
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
	}
}
