/*
 * Generic alternative manager that builds GenericAlternative elements and
 * GenericSystemAlternativeRecord objects.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericAlternativeManager : AlternativeManagerBase
	{
		#region Constructors
		public GenericAlternativeManager(IDomainDataSet domainDataSet, int alternativeTypeID, IAlternativeManagerDataBroker dataBroker)
			: base(domainDataSet, alternativeTypeID, dataBroker)
		{
		}
		#endregion

		#region Primary methods and properties
		protected override IModelingElement NewModelingElement(int id)
		{
			// Each element is built with this manager and the manager's own data broker.
			return new GenericAlternative(id, this, AlternativeManagerDataBroker);
		}

		protected override ISystemAlternativeRecord NewSystemAlternativeRecord(int alternativeTypeID)
		{
			// The system record's broker comes from the data connection for the requested
			// alternative type.
			return new GenericSystemAlternativeRecord(alternativeTypeID, DataConnection.SystemAlternativeRecordDataBroker(alternativeTypeID));
		}
		#endregion
	}
}
