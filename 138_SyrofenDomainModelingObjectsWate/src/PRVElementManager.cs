#region Imports

using System.Collections;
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
    #region PressureReducingValveElementManager
	/// <summary>
	/// Implementation of a <c>PressureReducingValveElementManager</c>.
	/// </summary>
	public class PRVElementManager : DomainElementManagerBase
	{
		#region Fields
		/// <summary>
		/// Looked up from "PressureValveSetting" in "InitialSettings" on the first get. A field
		/// assigned through the setter is used instead. Assigning null makes the next get look it
		/// up again.
		/// </summary>
		public IEditField PressureValveSettingField
		{
			get
			{
				if (pressurevalvesettingfield==null)
					pressurevalvesettingfield=(IEditField)base.DomainElementField("PressureValveSetting","InitialSettings");
				return pressurevalvesettingfield;
			}
			set
			{
				pressurevalvesettingfield=value;
			}
		}
		IEditField pressurevalvesettingfield=null;

		#endregion

		/// <summary>
		/// Create a new <c>PressureReducingValveElementManager</c>.
		/// </summary>
		/// <param name="domainDataSet">Holds data common to an instance of a data model.</param>
		/// <param name="domainElementTypeID">The type id of the <c>PressureReducingValveElement</c>.</param>
		public PRVElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base (domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		/// <summary>
		/// Get all PressureReducingValve settings in a synchronized dictionary.
		/// </summary>
		/// <returns>All PressureReducingValve elements.</returns>
		public IDictionary PressureValveSettings()
		{
			// The first call triggers the field lookup if it has not happened yet.
			return PressureValveSettingField.GetValues();
		}

		#region Overrides

		protected override IModelingElement NewModelingElement(int aid)
		{
			// Each element gets this manager's data broker, so it reads and writes through the
			// same broker as the manager.
			return new PRVElement(aid,this,this.DomainElementManagerDataBroker);
		}

		#endregion
		#region Private Utility Functions
		/// <summary>
		/// Query the <c>DomainDataSet</c> to assign all of the <c>FieldBase</c> objects 
		/// that the <c>PressureReducingValveElementManager</c> has.
		/// </summary>
		private void AssignFields()
		{
		}

		#endregion
	}
	#endregion

}
