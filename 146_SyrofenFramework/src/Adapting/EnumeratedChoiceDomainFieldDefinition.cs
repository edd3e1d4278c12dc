/*
 * Shows an integer field as localized text derived from an enum type. GetValue reads the stored
 * integer, looks up its enum name, and returns the TextManager entry for "<prefix>_<name>" in
 * lower case, or an empty string when the value has no name.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class EnumeratedChoiceDomainFieldDefinition : ChoiceDomainFieldDefinition
	{
		private Type m_typeEnum;
		private string m_stringNamePrefix;

		public EnumeratedChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, Syrofen.Support.Support.IField anattribute, string aname, object adefaultValue, Type atypeEnum, string astringNamePrefix) : base(aeditormodel, anattribute, aname, adefaultValue)
		{
			m_typeEnum = atypeEnum;
			m_stringNamePrefix = astringNamePrefix;
		}

		public EnumeratedChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate fieldDelegate, string aname, Type atypeEnum, string astringNamePrefix) : base(aeditormodel, fieldDelegate, aname)
		{
			m_typeEnum = atypeEnum;
			m_stringNamePrefix = astringNamePrefix;
		}

		public override object GetValue(int aid)
		{
			// The base value must be a boxed int; for example, prefix "Mode" with value 1 named
			// Fast gives the key "mode_fast".
			int value = (int)base.GetValue(aid);
	
			string name = System.Enum.GetName(EnumType,value);

			if(name != null)
				return Syrofen.Support.Support.TextManager.Current[Prefix.ToLowerInvariant() + "_" + name.ToLowerInvariant()];
			
			return string.Empty;
		}

		private Type EnumType
		{
			get
			{
				return m_typeEnum;
			}
		}

		private string Prefix
		{
			get
			{
				return m_stringNamePrefix;
			}
		}
	}
}
