#region Using Statements

using System.ComponentModel;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Class for displaying colors in theme cells (flex grid cells).
	/// </summary>
    public class ContourColorFieldDefinition : FieldDefinition, IStringColorFieldDefinition
	{
		/// <summary>
		/// Create a new ContourColorFieldDefinition.
		/// </summary>
		/// <param name="editorModel">The <see cref="IElementEditorModel"/> that is associated with this field definition.</param>
		/// <param name="field">The <see cref="IField"/> that is definied with this field definition.</param>
		/// <param name="name">The name for this ContourColorFieldDefinition.</param>
		public ContourColorFieldDefinition(
			IElementEditorModel editorModel, IField field, string name)
			: base(editorModel, field, name)
		{

		}

		/// <summary>
		/// Create a new ContourColorFieldDefinition.
		/// </summary>
		/// <param name="colorDisplayFormat">The <see cref="ColorDisplayFormat"/> of this ContourColorFieldDefinition.</param>
		/// <param name="editorModel">The <see cref="IElementEditorModel"/> that is associated with this field definition.</param>
		/// <param name="field">The <see cref="IField"/> that is definied with this field definition.</param>
		/// <param name="name">The name for this ContourColorFieldDefinition.</param>
		public ContourColorFieldDefinition(
			ColorDisplayFormat colorDisplayFormat, IElementEditorModel editorModel, IField field, string name)
			: base(editorModel, field, name)
		{

		}

		/// <summary>
		/// Set the value of the Color based on a string containing the color's name (case insensitive).
		/// </summary>
		/// <param name="aposition">Integer position.</param>
		/// <param name="avalue">Name of color to set.</param>
		public override void SetValueAt(int aposition, object avalue)
		{
			// The value must be a string the Color converter accepts. An unknown name or a
			// non-string value throws. The colour is stored as its ARGB integer.
			Color color = (Color) TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString((string)avalue);
			int intColor = color.ToArgb();
			((IEditField)AttributeModel).SetValue(aposition, intColor);
		}

		/// <summary>
		/// Get the Color name based on an integer valule stored in the AttributeModel.
		/// </summary>
		/// <param name="aposition">Integer position.</param>
		/// <returns>The name of a Color.</returns>
		public override object GetValueAt(int aposition)
		{
			// The stored value must be a boxed int. A colour with no known name converts to a
			// component string rather than a name.
			int intColor = (int)AttributeModel.GetValue(aposition);
			Color color = System.Drawing.Color.FromArgb(intColor);
			string name = TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(color);
			return name;
		}
	}
}
