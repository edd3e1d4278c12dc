/*
 * A domain field definition whose label comes from a translation key supplied by the caller
 * instead of from its name. The constructor sets Label from that key, and DefaultLabel translates
 * the same key.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class DomainLabelFieldDefinition : DomainFieldDefinition
    {
        public DomainLabelFieldDefinition(IElementEditorModel aeditormodel, 
        IField anattribute, String aname, Object adefaultValue, String astringLabelKey) : 
        base(aeditormodel, anattribute, aname, adefaultValue)
        {
			// Must be stored before the next line, which reads it through LabelKey.
			m_stringLabelKey = astringLabelKey;
            Label = TextManager.Current[LabelKey];
        }

		protected override String DefaultLabel
		{
			get
			{
				return TextManager.Current[LabelKey];
			}
		}

		private String LabelKey{get{return m_stringLabelKey;}}

        private String m_stringLabelKey = String.Empty;
    }
}
