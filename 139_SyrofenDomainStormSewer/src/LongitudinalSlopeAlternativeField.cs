/*
 * Tracks which alternative is active for a longitudinal slope field and forwards each change to
 * its inlet location field, keeping both fields on the same alternative.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Longitudinal slope field whose values depend on the active alternative.
	/// </summary>
	public class LongitudinalSlopeAlternativeField : LongitudinalSlopeDomainField, IAlternativeField
	{
		#region Member Variables

		/// <summary>
		/// Backs ActiveAlternativeID and stays 0 until the setter runs.
		/// </summary>
		private int m_intActiveAlternativeID;

		#endregion

		#region Constructors

		public LongitudinalSlopeAlternativeField( IDomainDataSet domainDataSet, 
			IFieldType fieldType, IDomainElementType domainElementType, 
			IAlternativeRecordDataBroker alternativeRecordDataBroker, 
			IField inletLocationField )
			: base( domainDataSet, fieldType, domainElementType, 
				alternativeRecordDataBroker, inletLocationField )
		{
		}
		#endregion


		#region IAlternativeField implementation

		/// <summary>
		/// Gets or sets the active alternative ID.
		/// </summary>
		public int ActiveAlternativeID
		{
			get
			{
				return m_intActiveAlternativeID;
			}
			set
			{
				// The local value is stored first and then forwarded. The cast to
				// IAlternativeField throws if the inlet location field does not implement it, and
				// by then the local value has already changed.
				m_intActiveAlternativeID = value;
				((IAlternativeField) InletLocationField).ActiveAlternativeID = value;
			}
		}
		#endregion

	}
}
