/*
 * Identifies a document either by its local path or by its ProjectWise location, wrapping it in a
 * SyrofenDocumentSpecification of the matching kind. Instances backed by ProjectWise also keep the
 * Document object. LocalFileName uses that object to find the working copy, and
 * ProjectWiseDocument hands it back. IsProjectWiseFile tells the two kinds apart by the
 * specification's runtime type.
 */
using System;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.ProjectWiseFacade
{
   /// <summary>
   /// Specifies a file belonging to a Syrofen application's document lineage
   /// </summary>
   public class SyrofenFileSpecification
   {
      #region Constructors

      public SyrofenFileSpecification(IFileProxy fileProxy)
      {
         ProjectWiseFileProxy pwFileProxy = null;
         // Any proxy that is not a ProjectWiseFileProxy, including a LocalFileProxy, is treated as
         // local and identified only by its LocalFileName.
         pwFileProxy = fileProxy as ProjectWiseFileProxy;
         if(pwFileProxy != null)
         {
            Guid pwDocumentGUID = pwFileProxy.GUID;
            m_DocumentSpecification = new ProjectWiseDocumentSpecification(pwFileProxy.DataSourceName, pwFileProxy.Folder, pwFileProxy.DocumentName, pwDocumentGUID);
            m_PWDocument = pwFileProxy.PWDocument;
         }
         else
         {
            m_DocumentSpecification = new LocalFileDocumentSpecification(fileProxy.LocalFileName);
         }
      }

      /// <summary>
      /// m_PWDocument stays null and IsProjectWiseFile is false, so reading ProjectWiseDocument
      /// would trip its debug assertions.
      /// </summary>
      public SyrofenFileSpecification(String localFilename)
      {
         m_DocumentSpecification = new LocalFileDocumentSpecification(localFilename);
      }

      public SyrofenFileSpecification(Document pwDocument)
      {
         System.Diagnostics.Debug.Assert(pwDocument != null);
         // In release builds a null document leaves both fields null. LocalFileName then returns
         // an empty string, and IsProjectWiseFile is false.
         if(pwDocument == null)
            return;

         Guid pwDocumentGUID = new Guid(pwDocument.DocumentGUID);
         m_DocumentSpecification = new ProjectWiseDocumentSpecification(pwDocument.OwningDatasource.Name, pwDocument.FolderNamePath, pwDocument.Name, pwDocumentGUID);
         m_PWDocument = pwDocument;
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Returns the local filename
      /// </summary>
      public String LocalFileName
      {
         get
         {
            string localFilename = null;
            LocalFileDocumentSpecification localFileDocumentSpecification = null;

            localFilename = string.Empty;

            // Local specifications answer from their own FileName, and ProjectWise ones fall back
            // to the document's LocalPath. Any null result becomes empty, so callers always get a
            // non-null string.
            localFileDocumentSpecification = m_DocumentSpecification as LocalFileDocumentSpecification;
            if(localFileDocumentSpecification != null)
            {
               localFilename = localFileDocumentSpecification.FileName;
            }
            else
            {
               System.Diagnostics.Debug.Assert(m_PWDocument != null);
               if(m_PWDocument != null)
               {
                  localFilename = m_PWDocument.LocalPath;
               }
            }

            if (localFilename == null)
               localFilename = String.Empty;

            return localFilename;
         }
      }

      public SyrofenDocumentSpecification DocumentSpecification
      {
         get{return m_DocumentSpecification;}
      }

      /// <summary>
      /// True if this file can be found in ProjectWise
      /// </summary>
      public bool IsProjectWiseFile
      {
         get
         {
            bool isProjectWiseFile = (m_DocumentSpecification is ProjectWiseDocumentSpecification);
            return isProjectWiseFile;
         }
      }

      /// <summary>
      /// Retrieves the underlying COM object member.
      /// </summary>
      public Document ProjectWiseDocument
      {
         get
         {
            System.Diagnostics.Debug.Assert(this.IsProjectWiseFile);
            System.Diagnostics.Debug.Assert(m_PWDocument != null);
            Document pwDocument = m_PWDocument;

            return pwDocument;
         }
      }

      #endregion Properties

      #region Member Variables

      private SyrofenDocumentSpecification m_DocumentSpecification;
      private Document m_PWDocument;

      #endregion Member Variables
   }
}
