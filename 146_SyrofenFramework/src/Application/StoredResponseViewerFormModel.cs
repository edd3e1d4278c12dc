/*
 * Takes a snapshot of the stored-response keys when the form model is built and marks each one as
 * checked, so a viewer can show entries by position and let the user uncheck some.
 * GetStoredResponse and SetCheck take positions in that snapshot. CommitChanges then clears every
 * unchecked key from the shared StoredResponseManager.Current.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
	public class StoredResponseViewerFormModel : SyrofenFormModel
	{
		// Constructors
		public StoredResponseViewerFormModel (IApplicationModel appModel)
			: base( "StoredResponseViewerFormModel", appModel )
		{
			InitializeData();

		}

		/// <summary>
		/// Looks the key up by snapshot position, then fetches its result from the live manager's
		/// table, so index must lie inside the key list built at construction.
		/// </summary>
		public void GetStoredResponse( int index, out PromptKey key, out MessageHandlerResult result )
		{
			key = (PromptKey)m_Keys[index];
			result = (MessageHandlerResult)StoredResponseManager.Current.StoredResponses[key];
		}

		public void SetCheck( int index, bool checkState )
		{
			m_Checked[index] = checkState;
		}

		public void CommitChanges()
		{
			// Entries still checked are left alone, so committing without any SetCheck call
			// removes nothing.
			for( int i = 0; i < m_Checked.Count; i++ )
			{
				if( !(bool)m_Checked[i] )
				{
					PromptKey key = (PromptKey)m_Keys[i];
					StoredResponseManager.Current.ClearStoredResponse( key );
				}
			}
		}

		#region Properties

		public int Count
		{
			get
			{
				return StoredResponseManager.Current.Count;
			}
		}

		public override string HelpId
		{
			get { return "9040"; }
		}

		#endregion

		private void InitializeData()
		{
			// Both lists are sized to the manager's count, and entries are added in the same pass,
			// so position i in m_Checked always matches position i in m_Keys.
			m_Checked = new ArrayList( Count );
			m_Keys = new ArrayList( Count );

			int currentIndex = 0;
			foreach( DictionaryEntry entry in StoredResponseManager.Current.StoredResponses )
			{
				m_Keys.Add( entry.Key );
				// Every entry starts checked, meaning kept.
				m_Checked.Add( true );
				currentIndex++;
			}

		}

		private ArrayList m_Checked;
		
		private ArrayList m_Keys;
	}
}
