/*
 * Predicate that decides, by field name, whether a change-log entry is written for that field.
 */
namespace Syrofen.Domain {
	public interface IChangeLogFieldEntryVerifier {
		bool ShouldLogEntryFor(string fieldName);
	}
}
