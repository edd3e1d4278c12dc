/*
 * Delegates resolving data table names for field type or enumerated member rows per element type,
 * and field type names by ID.
 */
namespace Syrofen.Domain.DataObjects
{
	public delegate string FieldTypeDataTableNameHandler( MetaDataCache.FieldTypeRow fieldType, int elementTypeId );
	public delegate string EnumeratedMemberDataTableNameHandler( MetaDataCache.EnumeratedTypeMemberRow enumeratedMember, int elementTypeId );
	public delegate string FieldTypeNameHandler( int fieldTypeId );
}
