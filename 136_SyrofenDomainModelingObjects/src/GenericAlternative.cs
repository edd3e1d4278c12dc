/*
 * Generic alternative whose only specialized step is record creation: for each domain element type
 * it builds a GenericAlternativeRecord. That record uses the data connection's broker for this
 * alternative's type and that element type.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericAlternative : AlternativeBase
	{
		#region Constructors
		public GenericAlternative(int id, IAlternativeManager manager, IAlternativeManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{
		}
		#endregion

		#region Primary methods and properties
		protected override IAlternativeRecord NewAlternativeRecord(int domainElementTypeID)
		{
			return new GenericAlternativeRecord(this, DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, domainElementTypeID), domainElementTypeID);
		}
		#endregion
	}
}
