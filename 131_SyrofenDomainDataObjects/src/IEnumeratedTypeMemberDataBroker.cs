/*
 * Declares storage for enumerated type members, each with a name, an integer value and an owning
 * attribute type, plus per-member lists of the products and numerical engine types that filter it.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IEnumeratedTypeMemberDataBroker : ITypeDataBroker
	{
		int GetId(string name);
        int Add(string name, int memberValue, int attributeTypeId);
        /// <summary>
        /// Takes names and values as two arrays paired by position under one attribute type, and
        /// returns the new member IDs as one collection.
        /// </summary>
        HmIDCollection AddRange(string[] names, int[] values, int attributeTypeId);

		bool Exists(int enumeratedTypeMemberId);
        bool Exists(int attributeTypeId, int value);

		int GetFieldTypeID(int enumeratedTypeMemberId);
		int GetMemberValue(int enumeratedTypeMemberId);

		/// <summary>
		/// Exposes the member ID that stands for the null member.
		/// </summary>
		int NullEnumeratedTypeMemberID { get; }

        HmIDCollection SupportedFieldTypeIDs(int enumeratedTypeMemberId);

        string[] GetFilteringByProduct (int id);
        void SetFilteringByProduct (int id, string[] products);

        string[] GetFilteringByNumericalEngineType (int id);
        void SetFilteringByNumericalEngineType (int id, string[] numericalEngineTypes);
	}
}
