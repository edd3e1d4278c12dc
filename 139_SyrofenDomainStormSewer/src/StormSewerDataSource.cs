using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Data source of a storm-sewer model, on SQLite through the generic data connection: its data
	/// sets are storm-sewer data sets, managed by a storm-sewer data set manager, whose fields come
	/// from the storm-sewer field manager. A new data set type gets the storm-sewer types
	/// (StormSewerSchema.txt, read by 136's DomainDataSetTypeSchema).
	/// </summary>
	public class StormSewerDataSource : GenericDataSource
	{
		public const string DataSetTypeName = "StormSewerDataSet";

		public StormSewerDataSource()
		{
			SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
		}

		public override string ExpectedDomainDataSetTypeName
		{
			get { return DataSetTypeName; }
		}

		/// <summary>
		/// The model of the store: its first storm-sewer data set, made (with a base scenario, base
		/// alternatives and calculation options) when the store has none. Null while the source is
		/// closed.
		/// </summary>
		public StormSewerDomainDataSet StormSewerDomainDataSet
		{
			get { return (StormSewerDomainDataSet)InitializedDataSet; }
		}

		protected override IDomainDataSetManager NewDomainDataSetManager()
		{
			return new DataSetManager(DataConnection.DomainDataSetDataBroker, this);
		}

		protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
		{
			base.AddStandardTypesImpl(domainDataSetType);
			DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(StormSewerDataSource).Assembly, "Syrofen.Domain.StormSewer.StormSewerSchema.txt",
				DataConnection.SupportElementFieldTypeDataBroker);
		}

		private sealed class DataSetManager : StormSewerDomainDataSetManager
		{
			public DataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
				: base(dataBroker, dataSource)
			{
			}

			protected override IDomainDataSet NewDomainDataSet(int id)
			{
				return new DataSet(id, DomainDataSetDataBroker, this);
			}
		}

		private sealed class DataSet : StormSewerDomainDataSet
		{
			public DataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
				: base(id, dataBroker, domainDataSetManager)
			{
			}

			protected override IFieldManager NewFieldManager()
			{
				return new FieldManager(this, DataConnection);
			}
		}

		private sealed class FieldManager : StormSewerFieldManager
		{
			public FieldManager(IDomainDataSet domainDataSet, IDataConnection dataConnection)
				: base(domainDataSet, dataConnection)
			{
			}
		}
	}
}
