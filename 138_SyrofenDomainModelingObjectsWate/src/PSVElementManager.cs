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
    #region PressureSustainingValveElementManager
	/// <summary>
	/// Implementation of a <c>PressureSustainingValveElementManager</c>.
	/// </summary>
	public class PSVElementManager : DomainElementManagerBase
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
		/// Create a new <c>PressureSustainingValveElementManager</c>.
		/// </summary>
		/// <param name="domainDataSet">Holds data common to an instance of a data model.</param>
		/// <param name="domainElementTypeID">The type id of the <c>PressureSustainingValveElement</c>.</param>
		public PSVElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base (domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		/// <summary>
		/// Get all PressureSustainingValve settings in a synchronized dictionary.
		/// </summary>
		/// <returns>All PressureSustainingValve elements.</returns>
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
			return new PSVElement(aid,this,this.DomainElementManagerDataBroker);
		}

		#endregion
		#region Private Utility Functions
		/// <summary>
		/// Query the <c>DomainDataSet</c> to assign all of the <c>FieldBase</c> objects 
		/// that the <c>PressureSustainingValveElementManager</c> has.
		/// </summary>
		private void AssignFields()
		{
		}

		#endregion
	}
	#endregion

}
