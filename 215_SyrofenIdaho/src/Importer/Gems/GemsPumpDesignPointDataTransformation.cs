/*
 * Selects the pump curve point that a field reads. Each variant states how many points it expects,
 * and its constructor sets m_rowIndexToReturn from the field name.
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsPumpDesignPointDataTransformation : DataTransformationBase
	{
		// Data Members
		protected GemsImporterDataSource m_importerDataSource;
		protected virtual int ExpectedArraySize => 1;

		protected Unit m_flowFromUnit, m_headFromUnit;
		protected Unit m_fromUnit, m_ToUnit;
		/// <summary>
		/// The zero-based row of the point the field takes.
		/// </summary>
		protected int m_rowIndexToReturn;
	}


	public class GemsPumpStandard3PointDataTransformation : GemsPumpDesignPointDataTransformation
	{
		protected override int ExpectedArraySize => 3;

		public GemsPumpStandard3PointDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			// Names are tested in turn and compared exactly: ShutoffHead takes row 0, the design
			// point takes row 1 and the maximum operating point takes row 2.
			if( m_field.Name.Equals("ShutoffHead"))
				m_rowIndexToReturn = 0;
			if( m_field.Name.Equals("DesignDischarge") || m_field.Name.Equals("DesignHead"))
				m_rowIndexToReturn = 1;
			if( m_field.Name.Equals("MaxOperatingDischarge") || m_field.Name.Equals("MaxOperatingHead"))
				m_rowIndexToReturn = 2;
		}
	}



	public class GemsPumpCustomExtendedDataTransformation : GemsPumpStandard3PointDataTransformation
	{		
		protected override int ExpectedArraySize => 4;

		public GemsPumpCustomExtendedDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			// The maximum extended discharge takes row 3 only if the index still holds -1 after
			// the three-point constructor has run.
			if( m_rowIndexToReturn == -1 && m_field.Name.Equals("CustomExtendedType_MaxExtendedDischarge"))
				m_rowIndexToReturn = 3;
		}
	}
}
