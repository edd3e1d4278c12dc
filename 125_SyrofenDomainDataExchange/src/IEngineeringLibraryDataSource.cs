/*
 * Gives read access to engineering libraries. Libraries are found by type name, and their items
 * are then reached through the library ID plus an item or folder ID. Field values are picked by
 * the same kind of field-attribute dictionary used elsewhere in the exchange, and a library's file
 * name comes without path or extension.
 */
using System.Collections;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	public interface IEngineeringLibraryDataSource
	{
		HmIDCollection GetEngineeringLibraryIDs(string engineeringLibraryTypeName);

		string GetEngineeringLibraryFileNameNoPathOrExtension(int engineeringLibraryId,
			string targetPath);

		HmIDCollection GetEngineeringLibraryBaseElementIDs(int engineeringLibraryId, 
			IDictionary managerAttributes);

		HmIDCollection GetEngineeringLibraryChildrenIDs(int engineeringLibraryId, 
			int engineeringLibraryFolderId);

		LibraryElementType GetEngineeringLibraryElementType(int engineeringLibraryId, 
			int engineeringLibraryItemId);

		object GetEngineeringLibraryFieldValueFor(int engineeringLibraryId, 
			int engineeringLibraryElementId, IDictionary fieldAttributes);	
	}
}
