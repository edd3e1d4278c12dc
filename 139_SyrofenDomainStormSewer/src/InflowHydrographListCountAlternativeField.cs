/*
 * Adds an active alternative ID to the hydrograph list count field so it can serve as an
 * IAlternativeField. All construction arguments pass unchanged to the base class, which still
 * produces the value as the count of the fixed element's hydrograph list.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowHydrographListCountAlternativeField.
	/// </summary>
	public class InflowHydrographListCountAlternativeField : InflowHydrographListCountField, IAlternativeField
	{
		#region Private Members
		/// <summary>
		/// m_intActiveAlternativeID
		/// </summary>
		private int m_intActiveAlternativeID;

		#endregion

		#region Constructors
		/// <summary>
		/// Takes no arguments of its own; the element ID and hydrograph collection field go to the
		/// base, which uses them for the count.
		/// </summary>
		public InflowHydrographListCountAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, 
			IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, int elementID,
			IInflowHydrographListCollectionField hydrographCollectionField) : 
			base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, hydrographCollectionField)
		{
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// property ActiveAlternativeID
		/// </summary>
		public int ActiveAlternativeID
		{
			// Stored and returned only; nothing in this class uses it to compute the count.
			get { return m_intActiveAlternativeID; }
			set	{ m_intActiveAlternativeID = value; }
		}

		#endregion

	}
}
