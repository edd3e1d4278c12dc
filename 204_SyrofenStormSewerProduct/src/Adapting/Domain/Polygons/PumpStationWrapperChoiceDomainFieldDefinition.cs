/*
 * Reads and writes a choice attribute on a different element. m_attributeId maps the given id to
 * that element's id, and the attribute is then accessed there.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;


namespace Syrofen.StormSewerProduct.Adapting.Domain.Polygons
{
	/// <summary>
	/// Class that allows to do a GetValue of a field by using the actual field of another field, used here in the pump stations.
	/// </summary>
	public class PumpStationWrapperChoiceDomainFieldDefinition : ChoiceDomainFieldDefinition
	{
		public PumpStationWrapperChoiceDomainFieldDefinition( IElementEditorModel aelementEditorModel, IField attribute1 , string aname, object adefaultValue, IField attributeId )
			: base( aelementEditorModel, attribute1, aname, adefaultValue )
		{
			m_attributeId = attributeId;
		}

		protected override object GetAttributeValue(int aid)
		{
			object ovalue = null;
			object oattributeValue = null;
			// The mapped value is parsed from its text, so it must print as an integer or
			// int.Parse throws.
			int intElementId = int.Parse( m_attributeId.GetValue(aid).ToString() );
			if( Attribute != null )
			{
				if( Attribute is IEnumeratedField )
				{
					if( Attribute.GetValue(intElementId) != null )
					{
						int intPump = (int)Attribute.GetValue(intElementId);
						// An enumerated field stores an index, so a stored 2 yields the third
						// enumerated member. A null stored value or a null Attribute ends in NaN.
						ovalue = ( ( IEnumeratedField )Attribute ).GetEnumeratedMembers()[intPump];
						return ovalue;
					}
				}
				else
				{
					oattributeValue = Attribute.GetValue(intElementId);
					return oattributeValue;
				}
			}
			return Double.NaN;
		}

		protected override void SetAttributeValue(int aid, object avalue)
		{
			int intElementId = int.Parse( m_attributeId.GetValue(aid).ToString() );
			( ( IEditField )Attribute ).SetValue(intElementId,avalue);
		}

		private IField m_attributeId;
	}
}
