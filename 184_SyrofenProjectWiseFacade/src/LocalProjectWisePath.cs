/*
 * Reads ProjectWise details from the trailing segments of a local file path: the file name is the
 * last segment, the folder id comes from its parent, and the datasource name from the segment
 * above that.
 */
using System.IO;

namespace Syrofen.ProjectWiseFacade
{
	public class LocalProjectWisePath
	{
		#region Constructor
		public LocalProjectWisePath(string apstringPath)
		{
			m_pstringPath = apstringPath;
		}
		#endregion

		#region Public methods
		public string DatasourceName
		{
			get	
			{
				string lstringDatasource = PathToken(m_pstringPath, 2);
				return lstringDatasource;
			}
		}

		public string FileName
		{
			get	
			{
				string lstringFileName = Path.GetFileName(m_pstringPath);
				return lstringFileName;
			}
		}

		public int FolderId
		{
			get
			{
				string lstringFolderID = null;
				lstringFolderID = PathToken(m_pstringPath, 1);
				// Skips three leading characters, parses the rest as a long and truncates it to
				// int unchecked.
				int liFolderID = unchecked((int) long.Parse(lstringFolderID.Substring(3)));
				return liFolderID;
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		///  From the right end of the string, what token do you want - 0 is the last - 1 is the second to last...
		/// </summary>
		private string PathToken(string apsPath, int aiOffsetFromEnd)
		{
			// Each pass drops one trailing segment; for C:\a\b\c.txt and offset 1 this leaves
			// C:\a\b, giving the token b.
			for(int liStep=0; liStep < aiOffsetFromEnd; liStep++)
			{
				apsPath = Path.GetDirectoryName(apsPath);
			}
			string lstrToken = Path.GetFileName(apsPath);
			return (lstrToken);
		}
		#endregion		
		#region Private variables
		private string m_pstringPath;
		#endregion		
	}
}
