using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This manages a basic field without any special behavior.
	/// </summary>
	public class GenericFieldManager : FieldManagerBase
	{
		/// <summary>
		/// Generic field manager
		/// </summary>
		public GenericFieldManager(IDomainDataSet domainDataSet, IDataConnection dataConnection)
			: base(domainDataSet, dataConnection) { }
	}
}
