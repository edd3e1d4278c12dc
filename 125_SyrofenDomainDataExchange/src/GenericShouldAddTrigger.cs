/*
 * Decides whether a source element needs a new target by asking the data exchange for the ID
 * already assigned to it.
 */
using Syrofen.Support.Support ;

namespace Syrofen.Domain.DataExchange{
	#region class GenericShouldAddTrigger
	
	public partial class GenericShouldAddTrigger : ShouldAddTriggerBase{
		public GenericShouldAddTrigger( IDomainDataSet ds, DataExchangeBase dataExchange ) : base( ds, dataExchange ){}

		public override bool ShouldAdd( string managerType,
			System.Collections.IDictionary managerAttributes, int sourceElementID, ref int targetElementID ){
			int tempTargetElementID=m_dataExchange.GetAssignedIDForSourceID( sourceElementID );
			targetElementID=tempTargetElementID ;

			// Zero means nothing is assigned yet, so the element is added; any other ID comes back
			// through targetElementID.
			return tempTargetElementID==0 ? true : false;
		}

	}

	#endregion

}
