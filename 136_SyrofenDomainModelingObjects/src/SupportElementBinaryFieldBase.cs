using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementBinaryFieldBase

	/// <summary>
	/// Binary support element field; values pass through to the broker unchanged.
	/// </summary>
	public class SupportElementBinaryFieldBase : SupportElementFieldBase
	{
		public SupportElementBinaryFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, attributeType, supportElementManagerDataBroker)
		{
		}
	}

	#endregion
}
