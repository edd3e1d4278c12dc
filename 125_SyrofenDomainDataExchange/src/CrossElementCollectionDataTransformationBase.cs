using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataExchange{
	public abstract class CrossElementCollectionDataTransformationBase : DataTransformationBase {
			#region Fields
		/// <summary>
		/// Caps how many alternatives are kept in the FIFO cache.
		/// </summary>
		private const int MAXCACHEDALTERNATIVECOUNT=10;
		private IDictionary m_crossElementFieldListManagerDic;
		private IDictionary m_fieldsDic;
		private IDictionary m_transfDic;							//we are having more than one track at target.
		private Queue       m_alternativesCached;
		private bool		m_displayUnitsAssigned=false;

		#endregion

		/// <summary>
		/// The per-alternative list managers, fields and transforms are kept in hashtables and
		/// reused across calls.
		/// </summary>
		public CrossElementCollectionDataTransformationBase ( IField field, IDictionary fieldAttributes, DataExchangeBase importer )
			: base( field, fieldAttributes, importer ) {
			//Remember all alternatives
			this.m_crossElementFieldListManagerDic=new Hashtable();
			this.m_fieldsDic=new Hashtable();
			this.m_transfDic=new Hashtable();
			this.m_alternativesCached=new Queue();
		}
	}

}
