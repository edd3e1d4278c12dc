#region Imports

using System.Data.OleDb;

using Syrofen.Domain.DataObjects;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

#endregion //imports.

namespace Syrofen.Domain.ModelingObjects.Water
{
    #region PumpStationElement	
    /// <summary>
	/// Implementation of a <c>PumpStationElement</c>.
	/// </summary>
	public class PumpStationElement : DomainElementBase
	{
		
		/// <summary>
		/// Create a new <c>PumpStationElement</c>.
		/// </summary>
		/// <param name="id">The id of the <c>PumpStationElement</c>.</param>
		/// <param name="manager">The manager of the <c>PumpStationElement</c>.</param>
		public PumpStationElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base (id, manager, domainElementDataBroker)
		{
		}
		
	}
	#endregion

}
