/*
 * Names DAO recordset open types by integer code, each a distinct single bit.
 */
namespace Syrofen.Domain.DaoInterop {
public enum RecordsetType : int {
	OpenForwardOnly = 0x08,
	OpenSnapshot = 0x04,
	OpenDynaset = 0x02,
} // RecordsetType
} // namespace Syrofen.Domain.DaoInterop
