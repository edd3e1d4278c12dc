using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// A representation of IAlternative
    /// </summary>
    public interface IAlternative : ITreeElement, IModelingElement, IEditLabeled
    {
        /// <summary>
        /// ID of the type of this ElementManager
        /// </summary>
        int AlternativeTypeID
        {
            // Identifier of this alternative's type, matching the type returned by
            // AlternativeType.
            get;
        }

        /// <summary>
        /// Gets the AlertiveType associated with this IAlternative.
        /// </summary>
        /// <returns>Returns the IAlternativeType associated with this IAlternative</returns>
        IAlternativeType AlternativeType();

        /// <summary>
        /// Gets the AlertiveRecord associated with this IAlternative.
        /// </summary>
        /// <param name="domainElementTypeID">Sent a valid DomainElementType.  Passing a 0 will cause an ArgumentException to be thrown.</param>
        /// <returns>Returns the IAlternativeRecord associated with this IAlternative</returns>
        IAlternativeRecord AlternativeRecord(int domainElementTypeID);

        /// <summary>
        /// Gets a field based off of its specific name for a specific record.
        /// </summary>
        /// <param name="name">The name of the field to retrieve from the AlternativeType's field manager.</param>
        /// <param name="domainElementTypeID">Passing a -1 will return the global Alternative level store CustomRecords.  A valid ModelingElementType will return the AlternativeRecord store's specific to each element type associated with this AlternativeType.  A 0 or invalid ModelingElementType will cause a ArgumentException to be thrown.</param>
        /// <returns>Returns a field that doesn't have a method defined on IAlternative.</returns>
        IField AlternativeField(string name, int domainElementTypeID);

        /// <summary>
        /// Gets a system record field based off of its specific name.
        /// </summary>
        /// <param name="name">The name of the field to retrieve from the AlternativeType's field manager.</param>
        /// <returns>Returns a field that doesn't have a method defined on IAlternative.</returns>
        ISystemRecordField SystemRecordField(string name);

		/// <summary>
		/// Gets all Fields for associated DomainElementType
		/// </summary>
		/// <param name="domainElementTypeID">DomainElementType ID</param>
		/// <returns>Collection of Fields</returns>
		FieldCollection AlternativeFields(int domainElementTypeID);

		/// <summary>
		/// Get all the HMIDs of all Scenarios that have this IAlternative modeled into them.
		/// </summary>
		/// <returns>HmIDCollection of scenario IDs.</returns>
		HmIDCollection ReferencedScenarios();
    }
}
