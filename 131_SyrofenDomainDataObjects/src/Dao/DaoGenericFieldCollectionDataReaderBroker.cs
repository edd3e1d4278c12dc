/*
 * Field collection reader broker that hands the connection, type, data set, query name, expected
 * field types and parameter map unchanged to its base class.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoGenericFieldCollectionDataReaderBroker : DaoFieldCollectionDataReaderBrokerBase
	{
		#region Constructors (1) 

		public DaoGenericFieldCollectionDataReaderBroker(IDaoDataConnection dataConnection, int domainElementTypeID, int domainDataSetID, string queryName, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap) :
			base(dataConnection, domainElementTypeID, domainDataSetID, queryName, expectedFieldTypes, parametersMap)
		{
		}

		#endregion Constructors 
	}
}
