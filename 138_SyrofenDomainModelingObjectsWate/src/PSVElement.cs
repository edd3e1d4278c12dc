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
    #region PressureSustainingValveElement	
    /// <summary>
	/// Implementation of a <c>PressureSustainingValveElement</c>.
	/// </summary>
	public class PSVElement : DomainElementBase
	{

		/// <summary>
		/// Create a new <c>PressureSustainingValveElement</c>.
		/// </summary>
		/// <param name="id">The id of the <c>PressureSustainingValveElement</c>.</param>
		/// <param name="manager">The manager of the <c>PressureSustainingValveElement</c>.</param>
		public PSVElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base (id, manager, domainElementDataBroker)
		{
		}
	}
	#endregion
}
