using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Epanet
{
	public class EpanetControlSettingStatusDataTransformation : DataTransformationBase
	{
		IField m_elementField;

		/// <summary>
		/// Looks up the element field of simple actions once so each value converted reuses it.
		/// </summary>
		public EpanetControlSettingStatusDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base(field, fieldAttributes, importer)
		{
			m_elementField = m_importer.DomainDataSet.FieldManager.SupportElementField( "SimpleActionType_Element", 55 );
		}

		/// <summary>
		/// The attribute that a control's status or setting word (the word after the link's label)
		/// sets on the action's element: OPEN, CLOSED or ACTIVE sets its status, a number its
		/// setting. Pressure valves and flow control valves list their setting first, the other
		/// links their status.
		/// </summary>
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			string word = ((string)sourceValue).ToUpperInvariant();
			bool isStatus = word.Equals( "OPEN" ) || word.Equals( "CLOSED" ) || word.Equals( "ACTIVE" );
			object elementID = m_elementField.GetValue( context.ElementID );
			int elementTypeID = elementID == null ? 0 : m_importer.DomainDataSet.DomainElementTypeID( (int)elementID );
			bool settingFirst = elementTypeID == (int)DomainElementType.FCVElementManager ||
				( elementTypeID >= (int)DomainElementType.PressureValveElementManager && elementTypeID <= (int)DomainElementType.PBVElementManager );
			return isStatus == settingFirst ? 1 : 0;
		}
	}
}
