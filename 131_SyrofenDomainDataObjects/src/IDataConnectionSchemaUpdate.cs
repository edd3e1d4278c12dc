/*
 * Hook called before a schema update with the current and expected versions.
 */
namespace Syrofen.Domain.DataObjects
{
    public interface IDataConnectionSchemaUpdate
	{
		void BeforeSchemaUpdate( SchemaVersion currentSchema, SchemaVersion expectedSchema );
	}
}
