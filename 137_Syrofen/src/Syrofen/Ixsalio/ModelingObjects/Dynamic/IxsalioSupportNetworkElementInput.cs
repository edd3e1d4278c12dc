using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// The support element readers of the storm and sewer product's data set, which the product's
	/// engines and validation hand on where the shared readers are taken.
	/// </summary>
	public class IxsalioSupportNetworkElementInput : SupportElementElementInput
	{
		public IxsalioSupportNetworkElementInput(Syrofen.Domain.IDomainDataSet dataset)
			: base(dataset)
		{
		}
	}
}
