/*
 * Binds the enumerated member broker to ModelingElementType.All and uses ElementID as the key
 * column of member tables. Reading its ElementTypeDataBroker throws NotSupportedException instead
 * of returning a broker.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects.Dao 
{
	internal sealed class DaoModelingElementEnumeratedTypeMemberDataBroker : DaoModelingElementEnumeratedTypeMemberDataBrokerBase
	{
		#region Constructor		
		public DaoModelingElementEnumeratedTypeMemberDataBroker(IDaoDataConnection dataConnection) : base(dataConnection)
		{}
		#endregion
		#region Types		
		protected override string PrimaryKeyFieldName { get { return "ElementID"; }}
		protected override ITypeDataBroker ElementTypeDataBroker { get { throw new System.NotSupportedException(); } }
		protected override ModelingElementType ModelingElementType { get { return ModelingElementType.All; } }
		#endregion		
	}
}
