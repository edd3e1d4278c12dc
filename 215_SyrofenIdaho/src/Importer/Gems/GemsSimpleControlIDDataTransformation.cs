/*
 * Picks, by exact field name, the kind of ID a simple control field carries: control condition,
 * control action or control set.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsSimpleControlIDDataTransformation : DataTransformationBase
	{
		private string m_idTransformation;

		public GemsSimpleControlIDDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			if( m_field.Name.Equals("IdahoControl_ControlCondition") )
			{
				m_idTransformation = "SimpleControlCondition";
			}
			if( m_field.Name.Equals("IdahoControl_ControlAction"))
			{
				m_idTransformation = "SimpleControlAction";
			}
			// The checks are independent, and a field that matches none leaves m_idTransformation
			// null.
			if( m_field.Name.Equals("Operational_IdahoControlSetID"))
			{
				m_idTransformation = "SimpleControlSet";
			}
		}
	}
}
