using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementReferenceFieldBase

	/// <summary>
	/// Support element field holding the id of another element; the manager of the referenced
	/// element type is found from the field type.
	/// </summary>
	public abstract class SupportElementReferenceFieldBase : SupportElementFieldBase, IReferenceField
	{
		private IModelingElementManager referencedElementManager;

		protected SupportElementReferenceFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, attributeType, supportElementManagerDataBroker)
		{
		}

		/// <summary>
		/// Looked up on first use: the support element manager for a support element type, the
		/// domain element manager for any other.
		/// </summary>
		public IModelingElementManager ReferencedElementManager
		{
			get
			{
				if (referencedElementManager == null)
				{
					IElementType elementType = FieldType.GetReferenceElementType();
					if (elementType is ISupportElementType)
						referencedElementManager = DomainDataSet.SupportElementManager(elementType.Id);
					else
						referencedElementManager = DomainDataSet.DomainElementManager(elementType.Id);
				}
				return referencedElementManager;
			}
		}
	}

	#endregion
}
