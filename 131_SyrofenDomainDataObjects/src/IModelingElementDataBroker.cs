/*
 * Declares per-element reads and writes shared by the modeling element brokers: label, notes and
 * field values by element ID, plus data-set-wide counts, ID lists and value maps keyed by field
 * type. Values travel as object, with a double shortcut and a bulk SetValues driven by filters.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IModelingElementDataBroker : IDataBroker
	{
        /// <summary>
        /// Label and Notes use overloads, one argument to read and two to write, instead of Get and
        /// Set names.
        /// </summary>
        void Label(int id, string val);
        string Label(int id);

        ModelingElementType ModelingElementType(int id);

        void Notes(int id, string val);
        string Notes(int id);

        int Count(int domainDataSetID);
        /// <summary>
        /// CachedCount takes an element type ID that Count does not, and RefreshCachedCount also
        /// returns an int count.
        /// </summary>
        int CachedCount(int domainDataSetID, int elementTypeID);
        bool Exists(int id);

        HmIDCollection ElementIDs(int domainDataSetID);

        object GetValue(int elementID, int fieldTypeID);
        double GetDoubleValue(int elementID, int fieldTypeID);

        IDictionary GetValues(int domainDataSetID, int fieldTypeID);
        IDictionary GetValues(int domainDataSetID, string fieldTypeName);

        Array GetUniqueValues(int domainDataSetID, int fieldTypeID);

        int RefreshCachedCount(int domainDataSetID, int elemenType, int typeID);
        void SetValue(int elementID, int fieldTypeID, object newVal);

        /// <summary>
        /// Applies one SetValuesOperation with one value to a field across the data set, narrowed
        /// by filterContexts.
        /// </summary>
        void SetValues(int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContexts);
	}
}
