/*
 * Adds IAlternativeField to the inflow hydrograph list count field by keeping an
 * ActiveAlternativeID. Everything else is inherited. The ID is simply stored and returned, and it
 * reads 0 until something sets it.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowHydrographListCountAlternativeField : InflowHydrographListCountField,IAlternativeField
	{
		#region Constructors

		public InflowHydrographListCountAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, int elementID, IInflowHydrographListCollectionField hydrographCollectionField) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, hydrographCollectionField)
		{
		}

		#endregion

		#region Properties

		public int ActiveAlternativeID
		{
			get
			{
				return m_intActiveAlternativeID;
			}
			set
			{
				m_intActiveAlternativeID = value;
			}
		}
		private int m_intActiveAlternativeID;

		#endregion
	}
}
