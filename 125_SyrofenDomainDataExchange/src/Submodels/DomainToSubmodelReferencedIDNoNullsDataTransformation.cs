using System.Collections;

namespace Syrofen.Domain.DataExchange.Submodels
{
	/// <summary>
	/// Like <see cref="DomainToSubmodelReferencedIDDataTransformation"/> except it will remove from the submodel collection fields 
	/// records that have references that will not appear in the submodel.  
	/// </summary>
	public class DomainToSubmodelReferencedIDNoNullsDataTransformation : DataTransformationBase
	{
		public DomainToSubmodelReferencedIDNoNullsDataTransformation(Support.Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			return DomainToSubmodelReferencedIDDataTransformation.TransformReferences(m_importer, m_field, sourceValue, false);
		}
	}
}
