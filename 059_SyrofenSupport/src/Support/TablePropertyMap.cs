/*
 * Snapshots the same named properties from every element exposed by an indexer, keyed by element
 * position, and later writes them back by position. Get captures once and ignores further calls
 * until Restore or Reset clears the snapshot.
 */
using System.Collections;
using Syrofen.Support.Support;


namespace Syrofen.Support.Support
{
	public class TablePropertyMap
	{
        private IElementIndexer m_ielementindexer;
        public TablePropertyMap(string[] aarrayField, IElementIndexer aindexer)
        {
            m_arrayField = aarrayField;
            m_ielementindexer = aindexer;
        }

        /// <summary>
        /// Returns at once when a snapshot exists, so the first capture is kept across repeated
        /// calls.
        /// </summary>
        public void Get()
        {
            if (m_hashtable != null)
                return;
            m_hashtable = new Hashtable();

            for (int i = 0; i < m_ielementindexer.Count; i++)
            {
                PropertyMap propertymap = new PropertyMap(m_arrayField);
                propertymap.GetFrom(m_ielementindexer.ElementAt(i));
                m_hashtable[i] = propertymap;
            }
        }

		public void Reset()
		{
			m_hashtable = null;
		}

		/// <summary>
		/// Elements are fetched again by their stored index, so values go to whatever element sits
		/// at that position now. The snapshot is dropped afterward, which makes a second Restore do
		/// nothing.
		/// </summary>
		public void Restore()
		{
			if( m_hashtable != null )
			{
				IDictionaryEnumerator enumerator = m_hashtable.GetEnumerator();

				while( enumerator.MoveNext() )
				{
					( ( PropertyMap )enumerator.Value ).RestoreTo( m_ielementindexer.ElementAt( ( int )enumerator.Key ) );
				}
				m_hashtable = null;
			}
		}

		string[] m_arrayField;

		private Hashtable m_hashtable;
    }
}
