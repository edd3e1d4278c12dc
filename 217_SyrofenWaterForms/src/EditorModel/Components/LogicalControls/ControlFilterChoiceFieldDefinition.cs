using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// The choice field definition of a logical-control list's filter (control set, type,
	/// priority, condition or action element) over a ControlFilterField. A filter is not a value
	/// of the listed elements: it holds one value whatever row is current, also while the list is
	/// empty, and a choice is kept at once rather than buffered for the row's commit.
	/// </summary>
	public class ControlFilterChoiceFieldDefinition : ChoiceDomainFieldDefinition
	{
		public ControlFilterChoiceFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
		}

		public override object GetValue(int aid)
		{
			return GetAttribute().GetValue(0);
		}

		public override void SetValue(int aid, object value)
		{
			((IEditField)GetAttribute()).SetValue(0, value);
		}

		public override bool GetReadOnly(int aid)
		{
			// The filter's own setting, not the row's (ReadOnly asks this again for the current row).
			if (m_objectReadOnly is ReadOnlyDelegate)
				return ((ReadOnlyDelegate)m_objectReadOnly)(this, 0);
			return (bool)m_objectReadOnly;
		}
	}
}
