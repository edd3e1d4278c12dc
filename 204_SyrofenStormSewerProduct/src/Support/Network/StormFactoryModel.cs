using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.Drawing;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// The storm product's factory model: its network factory builds storm networks and its
	/// predefined queries are the storm queries.
	/// </summary>
	public class StormFactoryModel : FactoryModel
	{
		public StormFactoryModel(IDomainApplicationModel applicationModel)
		{
			m_networkFactory = new StormNetworkFactory(applicationModel);
		}

		public override INetworkFactory NetworkFactory
		{
			get { return m_networkFactory; }
		}

		protected override IPredefinedQueries NewPredefinedQueryWrapper()
		{
			return new StormPredefinedQueries();
		}

		private readonly INetworkFactory m_networkFactory;
	}

	/// <summary>
	/// The sewer products' factory model. The sewer products build their networks and run their
	/// queries with the same storm network factory and queries (no sewer-only ones exist).
	/// </summary>
	public class SewerFactoryModel : StormFactoryModel
	{
		public SewerFactoryModel(IDomainApplicationModel applicationModel)
			: base(applicationModel)
		{
		}
	}
}
