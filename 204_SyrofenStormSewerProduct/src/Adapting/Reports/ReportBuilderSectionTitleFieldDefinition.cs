/*
 * Shows a stored text key as its translated text. GetAttributeValue passes the base value through
 * TextManager.Current, and GetLocalEditValue returns the same translated text for editing.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Reports
{
	public class ReportBuilderSectionTitleFieldDefinition : DomainFieldDefinition
	{
		public ReportBuilderSectionTitleFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue) 
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
		}

		protected override object GetAttributeValue(int aid)
		{
			var key = (string)(base.GetAttributeValue(aid));
			return TextManager.Current[key];
		}

		protected override object GetLocalEditValue(int aid)
		{
			return GetAttributeValue(aid);
		}
	}
}
