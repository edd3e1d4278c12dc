/*
 * Proxies a unitized numeric attribute onto another element, whose id is read from m_attributeId
 * for the given id. Values are handled as double.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;


namespace Syrofen.StormSewerProduct.Adapting.Domain.Polygons
{
	public class PumpStationWrapperUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
	{
		public PumpStationWrapperUnitizedDomainFieldDefinition( IElementEditorModel aelementEditorModel, IField attribute1 , string aname, object adefaultValue, NumericFormatter aformatter, IField attributeId )
			: base( aelementEditorModel, attribute1, aname, adefaultValue, aformatter )
		{
			m_attributeId = attributeId;
		}

		protected override object GetAttributeValue(int aid)
		{
			int intElementId = int.Parse( m_attributeId.GetValue(aid).ToString() );
			return (double)Attribute.GetValue( intElementId );
		}

		protected override void SetAttributeValue(int aid, object avalue)
		{
			// The incoming value is unboxed as double, so it must already be a boxed double; an
			// int or a string would throw InvalidCastException.
			int intElementId = int.Parse( m_attributeId.GetValue(aid).ToString() );
			( ( IEditField ) Attribute ).SetValue( intElementId, ( double )avalue );
		}

		private IField m_attributeId;
	}
}
