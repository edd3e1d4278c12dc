/*
 * Keeps the enummembers dictionary from the field attributes beside the inherited element ID
 * lookup. A missing dictionary fails the assertion in debug builds and leaves m_enumMembersDic
 * null.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataExchange;
using System.Diagnostics;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsSimpleControlElementTypeDataTransformation: GemsSimpleControlElementIDDataTransformation
	{
		private IDictionary m_enumMembersDic;
        
		public GemsSimpleControlElementTypeDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			// The cast throws if the attribute is present but is not an IDictionary.
			IDictionary memberDic = (IDictionary)fieldAttributes["enummembers"];			
            m_enumMembersDic = memberDic;
			bool hasEnumDictionary = (memberDic == null) ? false : true;
			bool initialized = hasEnumDictionary;
			Debug.Assert( initialized == true );
		}
	}
}
