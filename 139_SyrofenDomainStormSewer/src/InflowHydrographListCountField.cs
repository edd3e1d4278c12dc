/*
 * Read-only domain element field whose value is the number of entries in one element's inflow
 * hydrograph list. The element ID and the hydrograph collection field are fixed at construction.
 * GetValue asks that field for the element's list manager and returns its Count.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowHydrographListCountField.
	/// </summary>
	public class InflowHydrographListCountField : DomainElementReadOnlyFieldBase
	{
		#region Private Data Members
		/// <summary>
		/// m_intElementID
		/// </summary>
		private int m_intElementID;
		private IInflowHydrographListCollectionField m_collectionHydrograph;

		#endregion

		#region Constructors
		public InflowHydrographListCountField(IDomainDataSet domainDataSet, IFieldType fieldType, 
				IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker,
				int elementID, IInflowHydrographListCollectionField hydrographCollectionField) :
					base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// Kept as given; GetValue casts its values to ICollectionFieldListManager.
			m_collectionHydrograph = hydrographCollectionField;
			m_intElementID = elementID;
		}
		#endregion

		#region IReadOnlyField Members

		/// <summary>
		/// The elementID argument is not used; the count always refers to the element ID given to
		/// the constructor. For example, a field built for element 42 returns the size of element
		/// 42's list for any argument.
		/// </summary>
		public override object GetValue(int elementID)
		{
			IField field = HydrographCollectionField;
			return ((ICollectionFieldListManager)field.GetValue(ElementID)).Count;
		}



		#endregion

		#region Private Properties

		/// <summary>
		/// property ElementID
		/// </summary>
		private int ElementID
		{
			get { return m_intElementID; }
		}
		/// <summary>
		/// property HydrographCollectionField
		/// </summary>
		private IInflowHydrographListCollectionField HydrographCollectionField
		{
			get { return m_collectionHydrograph; }
		}


		#endregion
	}
}
