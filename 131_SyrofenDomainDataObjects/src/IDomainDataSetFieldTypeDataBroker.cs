/*
 * Declares how data set field types are added by name and data type, checked, looked up by name
 * and listed by ID.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects
{
	public interface IDomainDataSetFieldTypeDataBroker : IFieldTypeDataBroker
	{
		int Add(string name, FieldDataType type);

		bool Exists(int fieldTypeID);
		int GetId(string name);

		HmIDCollection FieldTypeIDs();
	}
}
