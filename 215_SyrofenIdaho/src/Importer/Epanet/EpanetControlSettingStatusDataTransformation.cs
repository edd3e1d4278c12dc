using System.Collections;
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
	}
}
