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
    #region PressureReducingValveElement	
    /// <summary>
	/// Implementation of a <c>PressureReducingValveElement</c>.
	/// </summary>
	public class PRVElement : DomainElementBase
	{

		/// <summary>
		/// Create a new <c>PressureReducingValveElement</c>.
		/// </summary>
		/// <param name="id">The id of the <c>PressureReducingValveElement</c>.</param>
		/// <param name="manager">The manager of the <c>PressureReducingValveElement</c>.</param>
		public PRVElement(int id, IDomainElementManager manager,IDomainElementManagerDataBroker domainElementDataBroker)
			: base (id, manager, domainElementDataBroker)
		{
		}
	}
	#endregion
}
