/*
 * Names DAO field data types by integer code, listed high to low; codes 0x0d and 0x0e have no
 * member.
 */
namespace Syrofen.Domain.DaoInterop {
/// <summary>
/// Backed by int, so codes cast directly to and from members.
/// </summary>
public enum DaoType : int {
	dbTimeStamp = 0x17,
	dbTime = 0x16,
	dbFloat = 0x15,
	dbDecimal = 0x14,
	dbNumeric = 0x13,
	dbChar = 0x12,
	dbVarBinary = 0x11,
	dbBigInt = 0x10,
	dbGUID = 0x0f,
	dbMemo = 0x0c,
	dbLongBinary = 0x0b,
	dbText = 0x0a,
	dbBinary = 0x09,
	dbDate = 0x08,
	dbDouble = 0x07,
	dbSingle = 0x06,
	dbCurrency = 0x05,
	dbLong = 0x04,
	dbInteger = 0x03,
	dbByte = 0x02,
	dbBoolean = 0x01,
} // DaoType
} // namespace Syrofen.Domain.DaoInterop
