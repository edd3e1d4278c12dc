/*
 * Gives access to a data set's change log and to the database behind it.
 */
namespace Syrofen.Domain {
	public interface IDomainDataSetLog {
		IChangeLogDatabase ChangeLogDatabase { get; }

		IChangeLog ChangeLog { get; }
	}
}
