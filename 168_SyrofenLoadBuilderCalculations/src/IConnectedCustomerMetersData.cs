namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// A customer meter that is already connected in the model, so the nearest-link search leaves
	/// it as it is.
	/// </summary>
	public interface IConnectedCustomerMetersData
	{
		int CustomerId { get; }
	}

	/// <summary>
	/// A customer connected through a tap on a pipe.
	/// </summary>
	public interface IConnectedCustomerMetersDataWithTap : IConnectedCustomerMetersData
	{
		int PipeId { get; }
		int TapId { get; }
	}

	/// <summary>
	/// A customer connected directly to a demand node.
	/// </summary>
	public interface IConnectedCustomerMetersDataWithDemandNode : IConnectedCustomerMetersData
	{
		int DemandNodeId { get; }
	}
}
