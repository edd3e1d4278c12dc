/*
 * Gives the current domain data set and its DbConnection, with a Flush call.
 */
using System.Data.Common;

namespace Syrofen.Domain {
	public interface IDomainDatabaseContext {
		IDomainDataSet CurrentDomainDataSet();
		DbConnection CurrentDbConnection();
		void Flush();
	}
}
