/*
 * Wraps a ProjectWise Document as a file proxy. Dispose flushes pending changes once and then
 * drops the document reference. FlushFileChanges and SilentlyUnlock act only on a document that is
 * initialized and checked out, either checking it in, unlocking it, or asking the user through the
 * manager's question handler. Any ProjectWiseException goes to HandleProjectWiseError, where
 * ShouldHandleAndShowErrors picks between showing the error and rethrowing it. EnsureInitialized
 * initializes the document on first need, by GUID or by folder and name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.ProjectWiseFacade
{
	public partial class ProjectWiseFileProxy : ProjectWiseDocumentSpecification, IFileProxy
	{
		/// <summary>This member will be set to NULL by Dispose.</summary>
		private Document m_PWDocument; // PW document

		private bool m_HandleAndShowErrors;

		#region Construction, Destruction, Initialization

		/// <summary>Initialize via a ProjectWise document.</summary>
		///<param name="pwDocument">The PWDocument that this proxy wraps.</param>
		///<param name="dataSourceName">Name of the datasource.</param>
		///<param name="folder">ProjectWise folder.</param>
		///<param name="documentName">Document name.</param>
		///<param name="guid">Document GUID.</param>
		public ProjectWiseFileProxy(Document pwDocument, string dataSourceName, string folder, string documentName, Guid guid) : 
			base(dataSourceName, folder, documentName, guid)
		{
			m_PWDocument = pwDocument;
			m_HandleAndShowErrors = true;
		}

		public virtual void Dispose()
		{
			// A null document marks an already disposed proxy, so repeated Dispose calls do
			// nothing.
			if (m_PWDocument == null)
			{
				return;
			}
			// This is the non-silent flush, so a checked-out document may prompt the user before
			// the reference is dropped.
			FlushFileChanges();
			m_PWDocument = null;
		}

		#endregion

		public virtual bool FlushFileChanges(bool silentlyCheckin)
		{

			try
			{
				TestForProjectWise();

				if (m_PWDocument.IsInitialized && m_PWDocument.IsCheckedOut)
				{
					if (silentlyCheckin)
					{
						m_PWDocument.CheckIn();
					}
					else
					{
						// With no question handler registered, a checked-out document stays
						// checked out and the method still returns true.
						if (ProjectWiseManager.Current.ProjectCloseQuestionHandler != null)
						{
							ProjectCloseResult pwResult = ProjectWiseManager.Current.ProjectCloseQuestionHandler.ShowQuestion(ToString());

							// Any answer other than CheckIn or Unlock leaves the document checked
							// out.
							switch (pwResult)
							{
								case ProjectCloseResult.CheckIn:
									m_PWDocument.CheckIn();
									break;
								case ProjectCloseResult.Unlock:
									m_PWDocument.Unlock();
									break;
							}
						}
					}
				}

				return true;

			}
			catch (ProjectWiseException pwEx)
			{
				HandleProjectWiseError(pwEx);
				// Reached only when errors are shown, because otherwise HandleProjectWiseError
				// rethrows and this return is skipped.
				return false;
			}

		}

		public virtual bool FlushFileChanges()
		{
			return FlushFileChanges (false);
		}

		public virtual bool SilentlyUnlock()
		{
			try
			{
				TestForProjectWise();

				if (m_PWDocument.IsInitialized && m_PWDocument.IsCheckedOut)
				{
					m_PWDocument.Unlock();
				}

				return true;

			}
			catch (ProjectWiseException pwEx)
			{
				HandleProjectWiseError(pwEx);
				return false;
			}
		}

		public virtual string FilenameWithoutExtension
		{
			get
			{

				return Path.GetFileNameWithoutExtension(DocumentName);
			}
		} // FilenameWithoutExtension

		public virtual bool IsWritable
		{
			get
			{

				return m_PWDocument.IsCheckedOut;

			} // get

		} // IsWritable(..)

		public virtual bool ShouldHandleAndShowErrors
		{
			get
			{
				return m_HandleAndShowErrors;
			}
			set
			{
				m_HandleAndShowErrors = value;
			} // set
		} // ShouldHandleAndShowErrors

		/// <summary>Return the underlying PW Document.</summary>
		internal Document PWDocument
		{
			get { return m_PWDocument; }
		}
		private bool EnsureInitialized(out bool wasRefreshed)
		{
			bool result = true;
			wasRefreshed = false;

			if (m_PWDocument.IsInitialized == false)
			{
				// An empty GUID means only the folder and name are known, so the lookup goes by
				// path instead of by GUID.
				if (GUID == Guid.Empty)
				{
					result = m_PWDocument.InitializeAndRefreshFile(Folder, DocumentName);
				}
				else
				{
					Guid pwDocGuid = GUID;
					result = m_PWDocument.InitializeAndRefreshFileFromGuid(pwDocGuid);
				}

				GetChildFilesIfMasterDocument(false);

				// Set even when initialization returned false, so callers must check the result as
				// well as this flag.
				wasRefreshed = true;
			}

			return result;

		} // EnsureInitialized(..)

		private void HandleProjectWiseError(ProjectWiseException ex)
		{
			if (m_HandleAndShowErrors)
			{
				ProjectWiseLibrary.ShowException(ex);
			}
			else
			{
				throw ex;
			}


		}

	} // ProjectWiseProxy

}
