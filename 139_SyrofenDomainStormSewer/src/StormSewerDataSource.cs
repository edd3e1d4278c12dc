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
			: this(new NullPresentationUnitsManager())
		{
		}

		/// <summary>
		/// As the water model's source (138): the data sets show their values in the units that the
		/// given manager (the program's, over its formatters) presents; without one, as stored.
		/// </summary>
		public StormSewerDataSource(IPresentationUnitsManager presentationUnitsManager)
		{
			SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			PresentationUnitsManager = presentationUnitsManager;
		}

		public IPresentationUnitsManager PresentationUnitsManager { get; private set; }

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
			EngineDataLoadQueries.Add(domainDataSetType, DataConnection);
		}

		private sealed class DataSetManager : StormSewerDomainDataSetManager
		{
			public DataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
				: base(dataBroker, dataSource)
			{
			}

			protected override IDomainDataSet NewDomainDataSet(int id)
			{
				return new DataSet(id, DomainDataSetDataBroker, this, ((StormSewerDataSource)DataSource).PresentationUnitsManager);
			}
		}

		private sealed class DataSet : StormSewerDomainDataSet
		{
			public DataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager, IPresentationUnitsManager presentationUnitsManager)
				: base(id, dataBroker, domainDataSetManager)
			{
				PresentationUnitManager = presentationUnitsManager;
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
