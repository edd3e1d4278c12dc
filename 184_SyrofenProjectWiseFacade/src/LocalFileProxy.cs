/*
 * Implements IFileProxy for a plain file on disk on top of LocalFileDocumentSpecification, which
 * supplies FileName. The operations for managed documents do nothing and report success:
 * refreshing, flushing, unlocking and making writable. IsWritable and the name properties read the
 * real path.
 */
using System;
using System.IO;

namespace Syrofen.ProjectWiseFacade
{
   public class LocalFileProxy : Syrofen.Support.Support.LocalFileDocumentSpecification, IFileProxy
   {
      #region Constructors

      /// <summary>
      /// Leaves m_HandleAndShowErrors at its default of false, unlike the other constructor, which
      /// sets it to true.
      /// </summary>
      public LocalFileProxy()
      {
      }

      public LocalFileProxy(String absoluteFilename, bool acceptLocalFilenameVerbatim) : base(absoluteFilename, acceptLocalFilenameVerbatim)
      {
         m_HandleAndShowErrors = true;
      }

      #endregion Constructors

      #region IFileStateDispatcher Members

      public virtual void Dispose(){}

      public virtual bool EnsureFileIsUpToDate()
      {
         bool isUpToDate = true;
         return isUpToDate;
      }

      public virtual bool FlushFileChanges(bool silentlyCheckin)
      {
         bool bSuccess = true;
         return bSuccess;
      }

      public virtual bool FlushFileChanges()
      {
         // Delegates with silentlyCheckin false, so an override of the two-argument form is also
         // reached through this one unless this one is overridden too.
         bool bSuccess = FlushFileChanges(false);
         return bSuccess;
      }

      public virtual string LocalFileName
      {
         get
         {
            string localFileName = this.FileName;
            return localFileName;
         }
      }

      public virtual string FilenameWithoutExtension
      {
         get
         {
            // Drops the directory and only the last extension, e.g. "C:\work\plan.v2.dgn" gives
            // "plan.v2".
            string filenameWithoutExtensionAndDirectory = System.IO.Path.GetFileNameWithoutExtension(this.FileName);
            return filenameWithoutExtensionAndDirectory;
         }
      }

      public virtual bool SilentlyUnlock()
      {
         bool isSuccessful = true;
         return isSuccessful;
      }

      public virtual bool MakeWritable()
      {
         bool isSuccessful = true;
         return isSuccessful;
      }

      public virtual bool IsWritable
      {
         get
         {
            // Only the ReadOnly attribute is checked, and File.GetAttributes throws if the file or
            // its directory cannot be found.
            bool isWritable = ((File.GetAttributes(this.FileName) & FileAttributes.ReadOnly) == 0);
            return isWritable;
         }
      }

      public virtual bool ShouldHandleAndShowErrors
      {
         get
         {
            bool shouldHandleAndShowErrors = m_HandleAndShowErrors;
            return shouldHandleAndShowErrors;
         }

         set
         {
            m_HandleAndShowErrors = value;
         }
      }

      #endregion IFileStateDispatcher Members

      #region Member Variables

      private bool m_HandleAndShowErrors;

      #endregion Member Variables
   }
}
