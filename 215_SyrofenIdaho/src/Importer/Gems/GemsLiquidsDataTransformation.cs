/*
 * Maps the liquid viscosity and specific gravity engine fields to the column names
 * KinematicViscosity and SpecificGravity. The name is held in m_tableFieldName beside the
 * inherited unitized conversion.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Diagnostics;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsLiquidsDataTransformation.
	/// </summary>
	public class GemsLiquidsDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
		private string m_tableFieldName;

		public GemsLiquidsDataTransformation ( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base(field, fieldAttributes, importer)
		{
			// Any other field name fails the assertion in debug builds and leaves m_tableFieldName
			// null.
			if( m_field.Name.Equals("EpaNetEngine_LiquidKinematicViscosity"))
				m_tableFieldName = "KinematicViscosity";
			else if( m_field.Name.Equals("EpaNetEngine_LiquidSpecificGravity"))
				m_tableFieldName = "SpecificGravity";
			else
				Debug.Assert( false );
		}
	}
}
