/*
 * Declares data access for domain data sets, each addressed by an integer ID. It covers creating
 * and deleting data sets, reading and writing their scalar properties and field values, and
 * resolving labels, GIS IDs and external IDs to element IDs within one data set. Several lookups
 * run the other way, from an element ID back to its type or to the data set that holds it.
 * ExitBulkOperationState takes no argument, so callers cannot name the state they leave, and
 * CurrentBulkOperationState is the way to see which BulkOperationType is in effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IDomainDataSetDataBroker : IDataBroker
	{
		/// <summary>
		/// Takes the data set type ID and a name and returns an int ID, the kind of ID the
		/// single-ID getters and setters below are keyed by.
		/// </summary>
		int Add(int domainDataSetTypeID, string name);
		int GetDomainDataSetTypeID(int id);
		void SetDomainDataSetTypeID(int id, int domainDataSetTypeID);

        string GetName(int id);
        void SetName(int id, string name);

		string GetNotes(int id);
		void SetNotes(int id, string name);

	    /// <summary>
	    /// Takes a modeling element ID rather than a data set ID, as does GetDomainDataSetID
	    /// further down.
	    /// </summary>
	    bool GetExists(int modelingElementID);
		Guid GetGuid(int id);
		void SetGuid(int id, Guid guid);

		int GetActiveScenarioID(int id);
		void SetActiveScenarioID(int id, int scenarioID);

		void Delete(int id);

		/// <summary>
		/// Lists the data sets of one type, the type ID being the one passed to Add or
		/// SetDomainDataSetTypeID.
		/// </summary>
		HmIDCollection DomainDataSetIDs(int domainDataSetTypeID);

        /// <summary>
        /// Each of these takes an ID of some other kind of element and returns that element's type
        /// ID, except GetDomainElementTypeIDs, which covers a whole data set and returns a
        /// dictionary instead of a single int.
        /// </summary>
        int GetAlternativeTypeID(int alternativeID);
        int GetDomainElementTypeID(int domainElementID);
        int GetNumericalEngineTypeID(int calculationOptionsID);
        IHmIDToObjectDictionary GetDomainElementTypeIDs(int domainDataSetID);
        int GetSupportElementTypeID(int supportElementID);

        ModelingElementType GetModelingElementType(int elementID);
        void SetModelingElementType(int elementID, ModelingElementType type);

		int GetDomainDataSetID(int modelingElementID);

        void SetChangeTrackingEnabled(int id, bool value);
        bool GetChangeTrackingEnabled(int id);

        void SetChangeTrackingLocked(int id, bool value);
        bool GetChangeTrackingLocked(int id);

        void SetChangeTrackingPassword(int id, string value);
        string GetChangeTrackingPassword(int id);

        void SetChangeTrackingPromptOnOpen(int id, bool value);
        bool GetChangeTrackingPromptOnOpen(int id);

        /// <summary>
        /// This overload narrows the label search by ModelingElementType and element type ID, while
        /// GetDomainElementIDsForLabel searches domain elements only; both take a useWildcards flag
        /// that governs how label is matched.
        /// </summary>
        HmIDCollection GetElementIDsForLabel(int domainDataSetId, string label, ModelingElementType type, int elementTypeID, bool useWildcards);
	    HmIDCollection GetDomainElementIDsForLabel(int domainDataSetID, string label, bool useWildcards);
	    string GetLabel(int domainDataSetID, int elementID);
	    string GetLabelForDomainElementID(int domainDataSetID, int domainElementID);

	    /// <summary>
	    /// Both link queries take an alternative ID as well as the node, so the result is per
	    /// alternative, and a collection of domain element type IDs that restricts which links are
	    /// returned.
	    /// </summary>
	    HmIDCollection GetIncomingLinkIDsToNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs);
        HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs);
        /// <summary>
        /// elementTypeIDs is an array, so several element types are checked in one call;
        /// ignoreBlanks controls whether empty labels take part.
        /// </summary>
        HmIDCollection GetElementIDsWithDuplicateLabels(int domainDataSetID, ModelingElementType modelingElementType, int[] elementTypeIDs, bool ignoreBlanks);

        /// <summary>
        /// One element can carry several GIS IDs, hence the StringCollection, and the reverse
        /// lookups return collections because one GIS ID can map to several element IDs.
        /// </summary>
        StringCollection GetGISIDsForElementID(int domainDataSetID, int elementID);
        HmIDCollection GetElementIDsForGISID(int domainDataSetID, string gisID);
        HmIDCollection GetDeletedElementIDsForGISID(int domainDataSetID, string gisID);
        IDictionary GetDeletedGISIDToElementIDsMap(int domainDataSetID);

        IDictionary GetUniqueGISIDsSet(int domainDataSetID);
        /// <summary>
        /// The GIS ID writers take only the element ID, not a data set ID, unlike the lookups
        /// above.
        /// </summary>
        void AddGISIDToElementID(int elementID, string gisID);
        void AddGISIDsToElementID(int elementID, StringCollection gisIDs);
        void CopyGISIDsToElementID(int elementID, StringCollection gisIDs);
        void DeleteAllGISIDs(int elementID);
        bool IsElementAvailable(int domainDataSetID, int elementID);
        IEnumerable<GenericPair<int, string>> GetAllElementIdsWithGISIDs(int domainDataSetID);
        IEnumerable<int> GetAllNullGISIDs(int domainDataSetID);
        void SetGISIDs(int domainDataSetID, int elementID, string value);

        /// <summary>
        /// The nullable int return leaves room for a no-match result without a sentinel ID.
        /// </summary>
        int? GetElementIDForExternalID(int domainDataSetID, ExternalIDType idType, string externalID);
        IList<string> GetExternalIDs(int elementID, ExternalIDType idType);
        void AddExternalIDs(int elementID, ExternalIDType idType, IList<string> externalIDs);
        void ClearExternalIDs(int elementID, ExternalIDType idType);
        /// <summary>
        /// Clears one ID type across a whole data set, while ClearExternalIDs touches a single
        /// element.
        /// </summary>
        void ClearAllExternalIDs(int domainDataSetID, ExternalIDType idType);

        BulkOperationType CurrentBulkOperationState { get; }
        void EnterBulkOperationState(BulkOperationType type);
        void ExitBulkOperationState();

        /// <summary>
        /// Values travel as object keyed by a data set field type ID, so callers cast to the
        /// FieldDataType that field type was added with.
        /// </summary>
        object GetValue(int dataSetID, int fieldTypeID);
        void SetValue(int dataSetID, int fieldTypeID, object value);
	}
}
