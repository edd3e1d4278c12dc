/*
 * Links element IDs and GIS ID strings in both directions. One element can return several GIS IDs,
 * and one GIS ID can return several element IDs, deleted ones included. SetGISIDs takes a single
 * string, while AddGISIDsToElementID takes a StringCollection.
 */
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Syrofen.Domain {
	public interface IDomainDataSetGISIDLinks {
		void DeleteAllGISIDs(int elementID);

		StringCollection GetGISIDsForElementID(int elementID);

		HmIDCollection GetElementIDsForGISID(string gisID);

		HmIDCollection GetDeletedElementIDsForGISID(string gisID);

		IDictionary GetDeletedGISIDToElementIDsMap();

		IDictionary GetUniqueGISIDsSet();

		void AddGISIDToElementID(int elementID, string gisID);

		void AddGISIDsToElementID(int elementID, StringCollection gisIDs);

		bool IsElementAvailable(int elementID);

		IEnumerable<GenericPair<int, string>> GetAllElementIdsWithGISIDs();

		void SetGISIDs(int elementID, string value);
	}
}
