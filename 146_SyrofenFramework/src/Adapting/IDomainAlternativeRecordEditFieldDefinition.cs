/*
 * Internal alternative-record field that is also an edit field and can mark its local edit status
 * as modified.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	internal interface IDomainAlternativeRecordEditFieldDefinition : IDomainAlternativeRecordFieldDefinition, IEditFieldDefinition
	{
		void MakeLocalEditStatusModified();
	}
}
