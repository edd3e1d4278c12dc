#region Imports

using System.Data.OleDb;

using Syrofen.Domain;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

#endregion imports

namespace Syrofen.Domain.ModelingObjects.Water
{
    #region PumpStationElementManager
	/// <summary>
	/// Implementation of a <c>PumpStationElementManager</c>.
	/// </summary>
	public class PumpStationElementManager : DomainElementManagerBase
	{
		#region Fields
		#endregion

		/// <summary>
		/// Create a new <c>PumpStationElementManager</c>.
		/// </summary>
		/// <param name="domainDataSet">Holds data common to an instance of a data model.</param>
		/// <param name="domainElementTypeID">The type id of the <c>PumpStationElement</c>.</param>
		public PumpStationElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base (domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		#region Overrides

		/// <summary>
		/// Every ID this manager hands out becomes a PumpStationElement. Each element gets this
		/// manager's data broker, so element data goes through the same broker as the manager's
		/// own.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new PumpStationElement(aid,this,this.DomainElementManagerDataBroker);
		}

		#endregion
		#region Private Utility Functions
		/// <summary>
		/// Query the <c>DomainDataSet</c> to assign all of the <c>FieldBase</c> objects 
		/// that the <c>PumpStationElementManager</c> has.
		/// </summary>
		private void AssignFields()
		{
		}

		#endregion
	}
	#endregion

}
