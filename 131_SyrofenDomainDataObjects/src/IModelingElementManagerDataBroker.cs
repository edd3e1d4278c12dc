/*
 * Adds lifecycle and collection data to the modeling element contract. Elements are created in a
 * data set, then copied, deleted and restored by ID with their element type, and collection fields
 * move in and out as DataTable.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IModelingElementManagerDataBroker : IModelingElementDataBroker
	{
		int Add(string label, int domainDataSetID, int elementTypeID);
        int Copy(int id, int elementTypeID);
        bool Delete(int id, int elementTypeID);
        bool Restore(int id, int elementTypeID);

        /// <summary>
        /// One call computes several statistics, listed in statTypes, and returns them as a double
        /// array.
        /// </summary>
        double[] GetStatisticValues(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes, FilterContextCollection filterContexts);

        /// <summary>
        /// Needs only the field type ID, so the empty table's shape depends on the field type and
        /// not on any element.
        /// </summary>
        DataTable GetEmptyCollectionTable(int fieldTypeID);
		DataTable GetCollectionValue(int elementID, int fieldTypeID);
		void SetCollectionValue(int elementID, int fieldTypeID, DataTable value);

        HmIDCollection ElementIDs(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection);
        void Validate (int domainDataSetID, FilterContextCollection filterContextCollection);
	}
}
