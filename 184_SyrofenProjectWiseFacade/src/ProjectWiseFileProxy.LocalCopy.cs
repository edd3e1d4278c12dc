namespace Syrofen.ProjectWiseFacade
{
	public partial class ProjectWiseFileProxy
	{
		/// <summary>The local copy of the document, brought up to date first if the document
		/// was never looked up.</summary>
		public virtual string LocalFileName
		{
			get
			{
				if (m_PWDocument.IsInitialized == false)
				{
					EnsureFileIsUpToDate();
				}
				return m_PWDocument.LocalPath;
			}
		} // LocalFileName

		/// <summary>Looks the document up on first use; later calls copy it out again when the
		/// local copy is out of date.</summary>
		public virtual bool EnsureFileIsUpToDate()
		{
			try
			{
				TestForProjectWise();

				bool wasRefreshed;
				bool result = EnsureInitialized(out wasRefreshed);
				if (result && !wasRefreshed)
				{
					result = m_PWDocument.RefreshLocalFile();
				}
				return result;
			}
			catch (ProjectWiseException pwEx)
			{
				HandleProjectWiseError(pwEx);
				return false;
			}
		} // EnsureFileIsUpToDate()

		/// <summary>Checks the document out, unless it already is, so that its local copy is the
		/// user's to change.</summary>
		public virtual bool MakeWritable()
		{
			try
			{
				TestForProjectWise();

				bool wasRefreshed;
				if (EnsureInitialized(out wasRefreshed) == false)
				{
					return false;
				}
				return m_PWDocument.IsCheckedOut || m_PWDocument.CheckOut();
			}
			catch (ProjectWiseException pwEx)
			{
				HandleProjectWiseError(pwEx);
				return false;
			}
		} // MakeWritable()

		/// <summary>Throws when the document server is not available.</summary>
		private void TestForProjectWise()
		{
			if (ProjectWiseManager.Current == null || ProjectWiseManager.Current.IsProjectWiseAvailable == false)
			{
				throw ProjectWiseLibrary.NewNotAvailableException();
			}
		} // TestForProjectWise()

		/// <summary>If the document is the master of a set, copies out (or, when asked, checks
		/// out) the other members, so that the files it refers to are beside it.</summary>
		private void GetChildFilesIfMasterDocument(bool checkOut)
		{
			ClientProject set = new ClientProject(ProjectWiseManager.Current, m_PWDocument.OwningDatasource);
			set.OpenSet(m_PWDocument, checkOut);
		} // GetChildFilesIfMasterDocument(..)
	}
}
