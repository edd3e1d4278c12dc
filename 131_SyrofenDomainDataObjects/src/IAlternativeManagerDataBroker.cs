using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// Alternatives form a tree; alternativeParentId names the parent.
    /// </summary>
    public interface IAlternativeManagerDataBroker : ITreeElementManagerDataBroker
	{
		//------
		// Add()
		//------
		/// <summary>
		/// Adds a new alternative to the database.
		/// </summary>
		/// <param name="domainDataSetID">Identifier of the parent domain data set.</param>
		int Add( string label, int domainDataSetID, int type, int alternativeParentId );
		void SetAlternativeTypeID( int alternativeID, int alternativeTypeID );
		int GetAlternativeTypeID( int alternativeID );
		/// <summary>
		/// Returns the scenarios that refer to the given alternative.
		/// </summary>
		HmIDCollection GetReferencedScenarioIDs( int alternativeID );
	}
}
