/*
 * Represents a collection field on a result record type. It adds an ICollectionField factory for
 * empty list managers on top of the result field base, which holds the data set, scenario manager,
 * engine type and result record broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
	/// Summary description for GenericNonResultTimeVariantCollectionField.
	/// </summary>
	internal sealed class GenericNonResultTimeVariantCollectionField : ResultNonTimeVariantFieldBase, ICollectionField
	{
		#region Base Class Member Overrides

		/// <summary>
		/// Casts the result record broker to ResultRecordDataBrokerBase and the field type to
		/// IResultFieldType. Either cast throws if the instance is of another type. NullFilterID is
		/// passed as the filter id, and the DataTable returned through the out parameter is
		/// discarded.
		/// </summary>
		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			System.Data.DataTable records;
			return ( ( ResultRecordDataBrokerBase ) ResultRecordDataBroker ).NewEmptyCollectionFieldListManager(
				( IResultFieldType ) FieldType, CollectionFieldListManagerBase.NullFilterID, out records );
		}

		#endregion

		#region Constructors

		public GenericNonResultTimeVariantCollectionField( IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
			IResultRecordType resultRecordType,	IResultRecordDataBroker resultRecordDataBroker )
			: base( domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker )
		{
		}


		#endregion
	}
}
