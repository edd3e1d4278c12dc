/*
 * Declares a query-driven data reader whose rows come back as accessors in a disposable
 * enumerable.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public interface ISelectableManagerEx
	{
		/// <summary>
		/// Because the result is disposable, callers dispose it after enumerating.
		/// </summary>
		IDisposableEnumerable<IEnumeratorDataAccessor> GetDataReader(string queryName,
																	 FieldTypeCollection fields,
																	 IDictionary parametersMap);
	}
}
