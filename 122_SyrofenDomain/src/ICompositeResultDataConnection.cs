/*
 * Returns the active result data connection for a given scenario ID.
 */
namespace Syrofen.Domain {
	public interface ICompositeResultDataConnection {
		IResultDataConnection GetActiveResultDataConnection(int scenarioID);
	}
}
