/*
 * Field that exposes its field type and an array of its unique values.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDomainField:IField {

		IFieldType FieldType { get; }

		System.Array GetUniqueValues();
	}
}
