using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This is a basic field with no cross element policy
	/// </summary>
	internal sealed class GenericDomainDataSetEditField : DomainDataSetEditFieldBase
	{
		#region Construction

		/// <summary>
		/// Constructor for generic field
		/// </summary>
		public GenericDomainDataSetEditField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainDataSetDataBroker dataSetDataBroker)
			: base(domainDataSet, fieldType, dataSetDataBroker) { }

		#endregion
	}
}
