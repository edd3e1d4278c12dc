using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region StoredQueryBase

	/// <summary>
	/// A query (view or stored procedure) kept in the data set type; its text and kind are read
	/// from and written to the broker by name.
	/// </summary>
	public abstract class StoredQueryBase : ElementTypeBase, IStoredQuery
	{
		protected StoredQueryBase(int id, ITypeDataBroker dataBroker)
			: base(id, dataBroker)
		{
		}

		public string QueryText
		{
			get { return StoredQueryDataBroker.GetQueryText(Name); }
			set { StoredQueryDataBroker.SetQueryText(Name, value); }
		}

		public StoredQueryType QueryType
		{
			get { return StoredQueryDataBroker.GetQueryType(Name); }
		}

		protected virtual IStoredQueryDataBroker StoredQueryDataBroker
		{
			get { return (IStoredQueryDataBroker)TypeDataBroker; }
		}
	}

	#endregion
}
