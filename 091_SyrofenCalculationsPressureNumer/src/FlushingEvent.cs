/*
 * Holds one flushing event. Its ID and order index are fixed at construction, and callers set its
 * type and field-list collection afterwards through the property setters.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class FlushingEvent
	{

		#region Constructors

		public FlushingEvent(int flushingEventID, int orderIndex)
		{
			m_flushingEventID = flushingEventID;
			m_orderIndex = orderIndex;

			m_flushingType = 0;
			// FlushingType starts at 0 and this collection starts at null until a caller assigns
			// them, so readers must allow for a null collection.
			m_flushingEventsCollection = null;

		}

		#endregion

		#region Properties

		public int FlushingEventID
		{
			get { return m_flushingEventID; }
		}

		public int OrderIndex
		{
			get { return m_orderIndex; }
		}

		public int FlushingType
		{
			get { return m_flushingType; }
			set { m_flushingType = value; }
		}

		public ICollectionFieldListManager FlushingEventsCollection
		{
			get { return m_flushingEventsCollection; }
			set { m_flushingEventsCollection = value; }
		}

		#endregion

		#region Fields

		private	int		m_flushingEventID;
		private	int		m_orderIndex;
		
		private int		m_flushingType;
		private ICollectionFieldListManager m_flushingEventsCollection;
		
		#endregion

	}
}
