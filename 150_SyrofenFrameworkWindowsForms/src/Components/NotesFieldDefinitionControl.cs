namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The notes control that the forms place: a <see cref="NotesRTFFieldDefinitionControl"/>, a
	/// label over a text box bound to a notes field definition.
	/// </summary>
	public class NotesFieldDefinitionControl : NotesRTFFieldDefinitionControl
	{
	}
}
