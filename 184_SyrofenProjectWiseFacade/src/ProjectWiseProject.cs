/*
 * Holds a ProjectWise project as an ordered document list whose element at index 0 is the master,
 * with a separate list of shared members, and derives owned members by removing the shared ones
 * from the full list. Construction runs Initialize, which resets all collections and appends an
 * empty master, so the master-based properties always have an element to read. Documents come in
 * either through Add, which refuses any document already present, or through
 * AddAndCreateDocuments, which creates new ones from local paths in the master's folder. Owned
 * additions also wait in a pending list.
 */
namespace Syrofen.ProjectWiseFacade
{
   using System;
   using System.Collections;
   using System.Runtime.CompilerServices;
   using System.Runtime.InteropServices;


   public partial class ProjectWiseProject
   {
      /// <summary>
      /// Returned by ProjectGuid and, as text, by ProjectGUID.
      /// </summary>
      private Guid m_ProjectGuid;
      private int m_longFolderId;
      private string m_FolderNamePath;

      #region Public Methods

      internal ProjectWiseProject( ProjectWiseManager apmanager, Datasource apdatasource )
      {
         m_pprojectwisemanager = apmanager;
         m_pdatasource = apdatasource;
         Initialize();
      }

      /// <summary>
      /// Index 0 is the master document; an out-of-range index makes ArrayList throw
      /// ArgumentOutOfRangeException.
      /// </summary>
      [IndexerName("Documents")]
      public Document this[ int aintIndex ]
      {
         get 
         {
            return ( Document ) m_parraylistDocument[aintIndex];
         }
      }

      public int Count
      {
         get 
         {
            return ( m_parraylistDocument.Count );
         }
      }

      /// <summary>
      /// Each access returns a new copy of all documents minus the first equal entry of each shared
      /// one, so the master appears here unless it is shared.
      /// </summary>
      public IList OwnedDocuments
      {
         get
         {
            ArrayList arrayList         = null;
            int       lintOwnedDocument = 0;

            arrayList = new ArrayList( m_parraylistDocument );

            for ( lintOwnedDocument = 0; lintOwnedDocument < m_parraylistDocumentShared.Count; lintOwnedDocument++ )
            {
               arrayList.Remove( m_parraylistDocumentShared[lintOwnedDocument] );
            }

            return ( arrayList );
         }
      }

      /// <summary>
      /// The internal list is returned directly, so edits to it change what OwnedDocuments
      /// excludes.
      /// </summary>
      public IList SharedDocuments
      {
         get 
         {
            return ( m_parraylistDocumentShared );
         }
      }

      public string FolderNamePath
      {
         get
         {
            return( MasterDocument.FolderNamePath );
         }
      }

      public Document MasterDocument
      {
         get 
         {
            return ( ( Document ) m_parraylistDocument[0] );
         }
      }

      public string Name
      {
         get 
         {
            return ( MasterDocument.Name );
         }
      }

      public string ProjectGUID
      {
          // Formats the Guid in its default hyphenated form.
          get { return m_ProjectGuid.ToString(); }
      }

      public Guid ProjectGuid
      {
          get { return m_ProjectGuid; }
      }

      public Document Add( ProjectWiseFileProxy file, DocumentReferenceType aDocumentReferenceType )
      {
         // The file is refreshed before its document is added; the result is null if a document
         // with the same FolderId and Id is already a member.
         file.EnsureFileIsUpToDate();
         return ( AddDocument( file.PWDocument, aDocumentReferenceType ) );
      }

      public bool CheckOutInteractive( string apstringApplicationName, bool showReadonlyOption )
      {
         return ( CheckOutInteractive( apstringApplicationName, showReadonlyOption, null ) );
      }

      public bool CheckOutInteractive( string apstringApplicationName )
      {
         return ( CheckOutInteractive( apstringApplicationName, false ) );
      }

      public bool CheckOutInteractive() 
      {
         return ( CheckOutInteractive( null ) );
      }

      /// <summary>
      /// Identity here is the FolderId and Id pair, so two Document objects for the same stored
      /// document are treated as one.
      /// </summary>
      public bool Contains( Document apdocument )
      {
         int lintIndex    = 0;
         Document docCur  = null;

         for ( lintIndex = 0; lintIndex < m_parraylistDocument.Count; lintIndex++ )
         {
            docCur = (Document)m_parraylistDocument[lintIndex];

            if ( ( docCur.FolderId == apdocument.FolderId ) && ( docCur.Id == apdocument.Id ) )
            {
               return ( true );
            }
         }
         return ( false );
      }

      #endregion

      #region Private Methods
      public void ClearLocation()
      {
         int lintIndex   = 0;
         IList ownedDocs = OwnedDocuments;

         // The loop bound rebuilds the owned list on every pass, while elements are read from the
         // snapshot taken above.
         for( lintIndex = 0; lintIndex < OwnedDocuments.Count; lintIndex++ )
         {
            ((Document)ownedDocs[lintIndex]).ClearSpatialLocation();
         }
      }

      /// <summary>
      /// IsCheckedOutToMe - checks to see if this set is checked out to the currently
      /// logged in ProjectWise User
      /// </summary>
      /// <param name="considerAllDocuments">
      /// When true, the owned documents are checked as well as the master document.
      /// </param>
      /// <returns>bool</returns>
      public bool IsCheckedOutToMe( bool considerAllDocuments )
      {
         int lintIndex   = 0;
         Document docCur = null;           
      
	   if( MasterDocument.IsCheckedOut )
	   {
		  return( true );   
	   }
	   else
	   {
		  if( considerAllDocuments )
		  {
		      // Reached only when the master is not checked out; the master is checked a second
		      // time here unless it is shared.
		      for( lintIndex = 0; lintIndex < OwnedDocuments.Count; lintIndex++ )
		      {
    	         docCur = (Document)OwnedDocuments[lintIndex];
			     
			     if( docCur.IsCheckedOut )
			     {
				    return( true );
				 }
		      }
		  }
	   }
      
	   return( false );
      }

      private ProjectWiseManager Manager
      {
         get 
         {
            return ( m_pprojectwisemanager );
         }
      }

      private Datasource OwningDatasource
      {
         get 
         {
            return ( m_pdatasource ); 
         }
      }

      private Document AddAndCreateDocument( DocumentCreationProperties adocumentproperties )
      {
         Document document = null;

         document = AddDocument();
         document.Create( adocumentproperties );

         return( document );
      }

      /// <summary>
      /// Creates one document for each local path in the master's folder, without checking it out,
      /// and uses the matching entry of the name array as both file name and document name. A null
      /// path array does nothing, and a null or empty name array leaves both names null.
      /// </summary>
      private void AddAndCreateDocuments( Array aparrayLocalPath, Array aparrayNewFileName )
      {
         DocumentCreationProperties dcp;
         int lintIndex;
         string lintLocalPath;
         string lintNewFileName;

         lintLocalPath = null;
         lintNewFileName = null;
         dcp = null;
         if (aparrayLocalPath == null)
         {
            return;
         }
         for (lintIndex = 0; lintIndex < aparrayLocalPath.Length; lintIndex++)
         {
            lintLocalPath = (string)aparrayLocalPath.GetValue(lintIndex);
            lintNewFileName = null;
            if ((aparrayNewFileName != null) && (aparrayNewFileName.Length > 0))
            {
               // The name array is indexed in step with the path array, so when it is non-empty it
               // must be at least as long, or GetValue throws IndexOutOfRangeException.
               lintNewFileName = (string)aparrayNewFileName.GetValue(lintIndex);
            }
            dcp = new DocumentCreationProperties();
            dcp.FolderNamePath = MasterDocument.FolderNamePath;
            dcp.LocalDocumentPath = lintLocalPath;
            dcp.CheckOut = false;
            dcp.FileName = lintNewFileName;
            dcp.Name = lintNewFileName;
            AddAndCreateDocument(dcp);
         }
      }

      /// <summary>
      /// The new Document is bound to the owning datasource and appended to the list before any
      /// caller fills it in.
      /// </summary>
      private Document AddDocument()
      {
         Document document = null;

         document = new Document( OwningDatasource );
         m_parraylistDocument.Add( document );

         return( document );
      }

      private Document AddDocument( Document apdocument, DocumentReferenceType aDocumentReferenceType )
      {
         Document document = null;

         // Unlike the ClientProject version, a document that is already a member always gives
         // null, whatever reference type is requested.
         if ( Contains( apdocument ) )
         {
            document = null;
         }
         else
         {
            m_parraylistDocument.Add( apdocument );

            AddAndIndexSetMember( apdocument, aDocumentReferenceType );

            if( aDocumentReferenceType == DocumentReferenceType.Owned )
            {
               // Only owned members are queued as pending; shared ones go only through
               // AddAndIndexSetMember.
               m_parraylistPendingOwnedSetMembers.Add( apdocument );
            }

            document = apdocument;
         }

         return( document );
      }

      private void HandleCreateError( ProjectWiseException appwexception )
      {
         int lintDocument = 0;

         // Deletes indexes 0 through Count-2, so the last document survives; with Count 1 nothing
         // is deleted and the exception is rethrown at once.
         for ( lintDocument = 0; lintDocument <= Count - 2; lintDocument++ ) // Count - 2: Avoids deleting the due to delete failure due to the shared reference constraint on sharable masters.
         {
            this[lintDocument].Delete();
         }

         throw appwexception;
      }

      private void IndexMemberId( Document apdocument, int alMemberId )
      {
         m_phashtableMemberId[apdocument] = alMemberId;
      }

      private void Initialize( bool createEmptyMasterDocument )
      {
         // Fresh collections replace the old ones, so a list handed out earlier is no longer
         // connected to this project.
         m_parraylistDocument              = new ArrayList();
         m_parraylistDocumentShared        = new ArrayList();
         m_parraylistPendingOwnedSetMembers = new ArrayList();
         m_phashtableMemberId              = new Hashtable();
         m_longSetId                       = 0;

         // Without this empty master, MasterDocument and every property built on it would throw on
         // index 0.
         if( createEmptyMasterDocument )
         { 
            AddDocument();
         }
      }

      private void Initialize()
      {
         Initialize( true );
      }

      private void PurgeSharedDocumentLocalCopies()
      {
         int lintCurrentSharedDocument = 0;

         for ( lintCurrentSharedDocument = 0; lintCurrentSharedDocument < m_parraylistDocumentShared.Count; lintCurrentSharedDocument++ )
         {
            ((Document)m_parraylistDocumentShared[lintCurrentSharedDocument]).DeleteLocalCopy();
         }
      }

      unsafe private int GetPropertyIDByName( string wcAttributeNameP )
      {
         int lint                = 0;
         void* lpAttributePtr    = null;

         // The managed name is converted to an unmanaged string so its pointer can be passed to
         // the native lookup.
         UnmanagedString wcAttributeName = new UnmanagedString( wcAttributeNameP );
         lpAttributePtr = Module1.aaOApi_FindAttributePtrByName( wcAttributeName.ToLPCTSTR() );

         // A missing attribute yields 0 rather than an error.
         if ( lpAttributePtr ==  null )
         {
            lint = 0;
         }
         else
         {
            lint = Module1.aaOApi_GetAttributeId( lpAttributePtr );
         }
         return ( lint );
      }
      #endregion

      #region Private Constants
      /// <summary>
      /// Position of the master document in the document list.
      /// </summary>
      const int Master     = 0;
      const int FirstChild = 1;
      #endregion Private Constants

      #region Private Fields
      /// <summary>
      /// Every member in insertion order, with the master at index 0.
      /// </summary>
      private ArrayList               m_parraylistDocument;
      private ArrayList               m_parraylistDocumentShared;
      private ArrayList               m_parraylistPendingOwnedSetMembers;
      private Datasource              m_pdatasource;
      /// <summary>
      /// Member id for each Document, written by IndexMemberId; a later write for the same document
      /// replaces the earlier id.
      /// </summary>
      private Hashtable               m_phashtableMemberId;
      private int                     m_longSetId;
      private ProjectWiseManager      m_pprojectwisemanager;
      #endregion Private Fields
   }
}
