/*
 * The read side of an import. The source is opened on a file and supplies the map driver stream.
 * It lists the IDs of scenarios, alternatives and domain, modeling and support elements, and it
 * answers field values keyed by source IDs and field-attribute dictionaries. Alternative and
 * system-record values come in pairs of calls: an IsLocal test and a getter that take the same
 * arguments.
 */
using System.Collections;
using System.IO;

using Syrofen.Support.Support;


namespace Syrofen.Domain.DataExchange
{
	public interface IImporterDataSource
	{
        Stream GetImportMapDriverStream();
        /// <summary>
        /// Takes the same alternative type names as GetAlternativeID and AlternativeIDs.
        /// </summary>
        bool SupportsAlternativeType(string alternativeType);

        HmIDCollection GetAlternativeChildrenIDs(int baseID);
        HmIDCollection GetScenarioChildrenIDs(int baseID);

        int GetAlternativeID(int sourceScenarioID, string alternativeType);
        int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName);

        int ActiveScenarioID { get; }

        HmIDCollection AlternativeIDs(string alternativeType);

        HmIDCollection BaseAlternativeIDs(string alternativeType);

        HmIDCollection DomainElementIDs(DomainElementType domainElementType);

        HmIDCollection BaseScenarioIDs();

        /// <summary>
        /// subTypeID picks a kind within a modeling element type.
        /// </summary>
        HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID);

        HmIDCollection SupportElementIDs(IDictionary managerAttributes);

		/// <summary>
		/// Pairs with GetAlternativeFieldValueFor, which takes the same three arguments.
		/// </summary>
		bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, 
            IDictionary fieldAttributes);
		object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, 
            IDictionary fieldAttributes);

		object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes);

        object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes);

        bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes);

        object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes);

		void Close();

		void Open(string fileName);
	}
}
