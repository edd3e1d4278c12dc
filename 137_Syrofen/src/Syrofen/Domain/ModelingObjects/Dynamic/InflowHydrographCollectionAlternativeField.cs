/*
 * Adds IAlternativeField to the inflow hydrograph collection field by holding an
 * ActiveAlternativeID. All data handling is inherited. The ID is only stored and returned here,
 * and it is 0 until set.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowHydrographCollectionAlternativeField : InflowHydrographCollectionField,IAlternativeField
	{
		#region Constructors

		public InflowHydrographCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, int elementID, int itemID) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, itemID)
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
