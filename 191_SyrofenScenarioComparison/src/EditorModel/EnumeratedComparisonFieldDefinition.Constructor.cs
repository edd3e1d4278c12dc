using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
	/// <summary>
	/// The constructor that the comparison tables call: like the plain comparison column, the name
	/// gets the alternative id appended so the two columns of one field do not collide, and the
	/// members are those the enumerated field offers.
	/// </summary>
	public partial class EnumeratedComparisonFieldDefinition
	{
		public EnumeratedComparisonFieldDefinition(IElementEditorModel editorModel, IField field, object defaultValue)
			: base(editorModel, field, field.Name + (field is IAlternativeField ? ((IAlternativeField)field).ActiveAlternativeID.ToString() : string.Empty), defaultValue, null, null)
		{
			enumMembers = field is IEnumeratedField ? ((IEnumeratedField)field).GetEnumeratedMembers() : new IEnumeratedMember[0];
		}
	}
}
