/*
 * Selects, by field name, the attribute IDs that a calibration snapshot collection accepts.
 * ObservedValueCollection gets seven and also sets the observed-value flag; ObsBoundaries gets
 * eleven.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsCalibrationSnapshotCollectionsDataTransformation.
	/// </summary>
	public class GemsCalibrationSnapshotCollectionsDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsCollectionDataTransformation	
	{
		private int[] m_validAttributeIDs;
		private bool m_isObservedValueCollection;

		public GemsCalibrationSnapshotCollectionsDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )
		{
			// Names are compared exactly. Any other field makes the constructor throw
			// IndexOutOfRangeException, so the class serves only these two fields.
			if( m_field.Name.Equals("ObservedValueCollection"))
			{
				m_validAttributeIDs = new Int32[7] {-44, -45, -46, -47, -48, -54, -53};
				m_isObservedValueCollection = true;
			}
			else if( m_field.Name.Equals("ObsBoundaries"))
			{
				m_validAttributeIDs = new int[11] {-51, -55, -57, -52, -58, -56, -50, -49, -53, 1, 2 };
				m_isObservedValueCollection = false;
			}
			else
				throw new IndexOutOfRangeException();
		}
	}
}
