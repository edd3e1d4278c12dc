/*
 * Generic alternative record whose only specialization is the data reader it creates. That reader
 * is a GenericAlternativeRecordDataReader built from the given reader broker and this record.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericAlternativeRecord : AlternativeRecordBase
	{
		#region Constructors
		public GenericAlternativeRecord(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
			: base(alternative, dataBroker, domainElementTypeID)
		{
		}
		#endregion

		#region Primary methods and properties
		protected override IAlternativeRecordDataReader NewAlternativeRecordDataReader(IAlternativeRecordDataReaderBroker dataReaderBroker)
		{
			return new GenericAlternativeRecordDataReader(dataReaderBroker, this);
		}
		#endregion
	}
}
