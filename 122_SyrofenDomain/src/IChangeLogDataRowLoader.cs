/*
 * Callback that receives one change-log row as an object array; the ReadChangeLog methods take it
 * as a parameter.
 */
namespace Syrofen.Domain {
	public interface IChangeLogDataRowLoader {
		void LoadDataRow(object[] values);
	}
}
