/*
 * A domain element data field that also holds a settable active alternative ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public interface IAlternativeField : IDomainElementField, IDataField
	{
		int ActiveAlternativeID { get; set; }
	}
}
