/*
 * An optional extra for a data target that also takes result field values for each source element.
 */
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	public interface IExporterDataTargetResults
	{
		void SetResultFieldValue(int sourceElementID, object value, IDictionary fieldAttributes);
	}
}
