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
    #region PressureBreakerValveElement	
    /// <summary>
	/// Implementation of a <c>PressureBreakerValveElement</c>.
	/// </summary>
	public class PBVElement : DomainElementBase
	{
		/// <summary>
		/// Create a new <c>PressureBreakerValveElement</c>.
		/// </summary>
		/// <param name="id">The id of the <c>PressureBreakerValveElement</c>.</param>
		/// <param name="manager">The manager of the <c>PressureBreakerValveElement</c>.</param>
		public PBVElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base (id, manager, domainElementDataBroker)
		{
		}
	}
	#endregion
}
