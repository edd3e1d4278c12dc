using System;

using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// SymbologyGroupManager
	/// </summary>
	internal class SymbologyGroupManager : ISymbologyGroupManager, IDisposable
	{
		#region members

		private Hashtable m_groupIdToSymbologyManagerMap = null;

		#endregion members

		/// <summary>
		/// Constructor for SymbologyGroupManager.
		/// </summary>
		public SymbologyGroupManager()
		{
			this.m_groupIdToSymbologyManagerMap = new Hashtable();
		}

		#region ISymbologyGroupManager Members

		/// <summary>
		/// Adds another group and an associated SymbologyManager.
		/// If the group already exists its SymbologyManager is returned.
		/// </summary>
		/// <param name="groupId">id of the newly created symbology group</param>
		/// <returns>new SymbologyManager</returns>
		public virtual ISymbologyManager AddSymbologyGroup( int groupId )
		{
			SymbologyManager symbologyManager = null;
			// If the id already exists, the existing manager is returned and the call does not
			// replace or reset it. Without this check, Hashtable.Add would throw on the duplicate
			// key.
			if( this.SymbologyGroupExists( groupId ) )
			{
				return this.m_groupIdToSymbologyManagerMap[ groupId ] 
					as ISymbologyManager;
			}

			symbologyManager = new SymbologyManager();

			this.m_groupIdToSymbologyManagerMap.Add(
				groupId, symbologyManager );

			return symbologyManager as ISymbologyManager;
		}

		/// <summary>
		/// Returns a given group of SymbologyManager, if available.
		/// If the id is not valid will return null.
		/// </summary>
		/// <param name="groupId">id of the symbology group</param>
		/// <returns>SymbologyManager in the group with the given id
		/// \nullOK</returns>
		public virtual ISymbologyManager GetSymbologyGroup( int groupId )
		{
			// The Hashtable indexer returns null for a missing key instead of throwing, so an
			// unknown id gives null.
			ISymbologyManager symbologyManager
				= this.m_groupIdToSymbologyManagerMap[ groupId ] 
					as ISymbologyManager;

			return symbologyManager;
		}

		/// <summary>
		/// Deletes the group given by id, if such a group exists. 
		/// </summary>
		/// <param name="groupId">id of the symbology group</param>
		public virtual void DeleteSymbologyGroup( int groupId )
		{
			ISymbologyManager symbologyManager = null;

			symbologyManager = this.m_groupIdToSymbologyManagerMap[ groupId ] 
						as ISymbologyManager;
			
			// The symbols are cleared before the entry is removed. Removing a missing id does
			// nothing.
			if ( symbologyManager != null )
			{
				symbologyManager.DeleteAllElementSymbols();
			}

		    this.m_groupIdToSymbologyManagerMap.Remove( groupId );
		}

		/// <summary>
		/// Deletes all symbology groups and releases the memory that 
		/// was previously used to store the groups.
		/// </summary>
		public virtual void DeleteAllSymbologyGroups()
		{
			IDictionaryEnumerator dictionaryEnumerator = null;

			ISymbologyManager symbologyManager = null;
			dictionaryEnumerator = this.m_groupIdToSymbologyManagerMap.GetEnumerator();

			while ( dictionaryEnumerator.MoveNext() )
			{
				// This loop assumes every value is an ISymbologyManager; a null value would throw
				// here. The map is cleared only after every manager has been emptied.
				symbologyManager = dictionaryEnumerator.Value 
						as ISymbologyManager;

				symbologyManager.DeleteAllElementSymbols();
			}
			
			this.m_groupIdToSymbologyManagerMap.Clear();
		}

		/// <summary>
		/// Checks if a group with the given id exists.
		/// </summary>
		/// <param name="groupId">id of the symbology group</param>
		/// <returns>true - if such a group exists, false otherwise</returns>
		[return : MarshalAs( UnmanagedType.U1 )]
		public virtual bool SymbologyGroupExists( int groupId )
		{
		    // The key is a boxed int, so lookups must also use int keys to match.
		    bool groupExists = this.m_groupIdToSymbologyManagerMap.ContainsKey( groupId );
			return groupExists;
		}

		#endregion ISymbologyGroupManager
		#region IDisposable 

		/// <summary>Releases all resources used by this <see
		/// cref="SymbologyGroupManager" />.</summary>
		public virtual void Dispose()
		{
			// ReleaseResources does nothing here, so Dispose leaves the groups in place;
			// DeleteAllSymbologyGroups empties them.
			this.ReleaseResources();
			GC.SuppressFinalize( this );
		}

		#endregion IDisposable 
		#region Support Methods
		
		/// <summary>
		/// Release this instance's resources.  
		/// </summary>
		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Suppresses finalization and runs the finalizer immediately.
		/// </summary>
		public void ReleaseUnmanagedGroupManager()
		{
			GC.SuppressFinalize( this );
			typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic )
				.Invoke( this, null );
		}

		#endregion
	}
}
