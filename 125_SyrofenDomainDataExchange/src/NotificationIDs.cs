namespace Syrofen.Domain.DataExchange
{
	/// <summary>
	/// The element type a notification of the exchange gives when it belongs to no element.
	/// </summary>
	internal enum ElementType
	{
		NotElementDependent = -1
	}

	/// <summary>
	/// The scenario slot of a notification of the exchange: none, as for any notification that
	/// belongs to no scenario.
	/// </summary>
	internal enum PropertyBagCollectionID
	{
		None = -1
	}
}
