using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The combo box that FieldDefinitionControl shows for a choice field.
	/// </summary>
	public class ComboBoxHfwf : ComboBox
	{
	}
}
