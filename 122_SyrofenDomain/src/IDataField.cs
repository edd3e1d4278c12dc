/*
 * Field that also exposes the name of its backing table.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDataField : IField {
		string TableName { get; }
	}
}
