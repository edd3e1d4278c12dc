/*
 * Read-only field reporting the size of a hydrograph list. It holds an element id and the
 * collection field given at construction; GetValue reads that collection for the stored id, casts
 * it to ICollectionFieldListManager and returns its Count boxed as object.
 */
using System.Data.OleDb;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowHydrographListCountField : DomainElementReadOnlyFieldBase
	{
		private int m_intElementID;
		private IInflowHydrographListCollectionField m_collectionHydrograph;

		public InflowHydrographListCountField(
			Syrofen.Domain.IDomainDataSet domainDataSet, 
			Syrofen.Domain.IFieldType fieldType, 
			Syrofen.Domain.IDomainElementType domainElementType, 
			Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker,
			int elementID,
			IInflowHydrographListCollectionField hydrographCollectionField
			)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_collectionHydrograph = hydrographCollectionField;
			m_intElementID = elementID;
		}
		/// <summary>
		/// The elementID argument is not used: the count comes from the id given to the
		/// constructor, so GetValue(5) and GetValue(9) return the same number at the same moment.
		/// </summary>
		public override object GetValue(int elementID)
		{
			return ((ICollectionFieldListManager)HydrographCollectionField.GetValue(ElementID)).Count;
		}
		private int ElementID 
		{
			get
			{
				return m_intElementID;
			}
		}
		private IInflowHydrographListCollectionField HydrographCollectionField 
		{
			get
			{
				return m_collectionHydrograph;
			}
		}
	}
}
