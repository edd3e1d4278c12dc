using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Information which defines a background layer folder.
	/// </summary>
	public class BackgroundLayerFolderData : BackgroundLayerBase
	{
		#region Data Members

		/// <summary>
		/// Without a ParentID, the getter returns -1 and this stored value is ignored.
		/// </summary>
		int m_folderID;
		bool m_expanded = true;

		int m_elementCount = 0;
		
		/// <summary>
		/// Set by whatever reads persisted folder data; this class only stores the flag.
		/// </summary>
		bool m_bIsPersistedDataCorrupted;

		#endregion

		#region Construction

		/// <summary>
		/// Create a background layer folder data object with id, defaultLabel.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="defaultLabel"></param>
		public BackgroundLayerFolderData(int id, string defaultLabel)
		{
			// The label is set before FolderID, but neither depends on the other.
			this.Label = defaultLabel;
			this.FolderID = id;
		}




		#endregion


		#region Properties

		/// <summary>
		/// Return the FolderID.
		/// 
		/// If this BackgroundLayer has a parent, its not the top folder, and the stored FolderID is returned.
		/// 
		/// If this BackgroundLayer does NOT have a parent, it is a top folder so FolderID will be -1.
		/// </summary>
		public int FolderID
		{
			// ParentID == -2 marks a top folder, so its FolderID always reads -1 whatever was
			// stored.
			get
			{
				// Top folder will not have a ParentId so FolderId will be -1.
				if (ParentID != -2)
					return m_folderID;
				else
					return -1;
			}
			set { m_folderID = value; }
		}


		public bool Expanded
		{
			get { return m_expanded; }
			set { m_expanded = value; }
		}


		/// <summary>
		/// Get the ElementCount of this folder.
		/// 
		/// This simple counter is used to eliminate an need to actually 'count' the elements.
		/// 
		/// </summary>
		public int ElementCount
		{
			// A maintained counter, not a count of elements; callers that add or remove elements
			// must keep it in step.
			get { return m_elementCount; }
			set { m_elementCount = value; }
		}


		/// <summary>
		/// IsPersistedDataCorrupted
		/// </summary>
		public bool IsPersistedDataCorrupted
		{
			get { return m_bIsPersistedDataCorrupted ; }
			set { m_bIsPersistedDataCorrupted = value; }
		}
		

		#endregion
	}
}
