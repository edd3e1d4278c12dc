/*
 * Geometry alternative broker. Whenever OnSetValue is called for HMIGeometry, it also writes the
 * database's current HMITotalNumberOfOpens property into HMIGeometryOpenNumberModified on the same
 * record. Any other attribute name changes nothing here.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoGeometryAlternativeRecordDataBroker : DaoGenericAlternativeRecordDataBroker
	{
		#region Constructors (1) 

		public DaoGeometryAlternativeRecordDataBroker(IDaoDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID)
			: base(dataConnection, alternativeTypeID, domainElementTypeID)
		{
		}

		#endregion Constructors 

		#region Methods (1) 

		protected override void OnSetValue(DaoRecordset table, string attributeName)
		{
			if (attributeName == "HMIGeometry")
			{
				table.SetFieldValue("HMIGeometryOpenNumberModified", Database.GetPropertyValue("HMITotalNumberOfOpens"));
			}
		}

		#endregion Methods 
	}
}
