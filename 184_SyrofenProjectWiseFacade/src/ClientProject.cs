/*
 * Keeps an ordered set of ProjectWise documents whose element at index 0 is the master document,
 * while a separate list marks which members are shared rather than owned. Construction and every
 * Create call run Initialize, which resets all collections and appends an empty master, so
 * MasterDocument, Name and FolderNamePath always have an element to read. Members added through
 * Add or AddDocument go into the full list, and owned ones also wait in a pending list. The many
 * Create, CreateInteractive and CheckOutInteractive overloads only fill in default arguments and
 * forward to fuller overloads.
 */
namespace Syrofen.ProjectWiseFacade
{
   using System;
   using System.Collections;
   using System.Runtime.CompilerServices;


   public partial class ClientProject
   {
      #region Public Methods

      /// <summary>
      /// Initialize runs last, so it can build the master Document from the datasource that was
      /// just stored.
      /// </summary>
      internal ClientProject( ProjectWiseManager apmanager, Datasource apdatasource )
      {
         m_pprojectwisemanager = apmanager;
         m_pdatasource = apdatasource;
         Initialize();
      }

      /// <summary>
      /// The attribute gives the indexer the name Documents for languages without indexer syntax;
      /// an index outside 0..Count-1 makes ArrayList throw ArgumentOutOfRangeException.
      /// </summary>
      [IndexerName("Documents")]
      public Document this[ int aintIndex ]
      {
         get 
         {
            return ( Document ) m_parraylistDocument[aintIndex];
         }
      }

      /// <summary>
      /// Includes the master and every member, shared ones as well, so it is at least 1 after
      /// Initialize.
      /// </summary>
      public int Count
      {
         get 
         {
            return ( m_parraylistDocument.Count );
         }
      }

      /// <summary>
      /// Builds a new list on every access: a copy of all documents with the first equal entry of
      /// each shared document removed, so the master counts as owned unless it is shared; editing
      /// the returned list does not change the project.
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
      /// Returns the internal list itself, so a caller who edits it also changes what
      /// OwnedDocuments leaves out.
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
            // Reads index 0 directly; it would throw if the document list were ever empty.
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

      public Document Add( ProjectWiseFileProxy file, ReferenceType areferencetype )
      {
         // The file is brought up to date before its PWDocument is handed to AddDocument, which
         // returns null when the document is already present with the other reference type.
         file.EnsureFileIsUpToDate();
         return( AddDocument( file.PWDocument, areferencetype ) );
      }

      public bool CheckOutInteractive( string apstringApplicationName, bool showReadonlyOption )
      {
         // Each shorter CheckOutInteractive overload passes null or false for the missing
         // arguments down to this one.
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
      /// Matching uses the FolderId and Id pair, not object identity, so a second Document object
      /// for the same stored document counts as contained, while the same Id in another folder does
      /// not.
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

      public bool ContainsAsOwned( Document apdocumentFind )
      {
         int lintIndex   = 0;
         Document docCur = null;
         // OwnedDocuments is snapshotted here for reading elements, but the loop bound reads the
         // property again, which builds a new list each time.
         IList ownedDocs = OwnedDocuments;

         for( lintIndex = 0; lintIndex < OwnedDocuments.Count; lintIndex++ )
         {
	   docCur = (Document)ownedDocs[lintIndex];
            if( ( docCur.FolderId == apdocumentFind.FolderId ) &&
                ( docCur.Id == apdocumentFind.Id ) )
            {
               return ( true );
            }
         }
         return ( false );
      }

      public void Create( Document masterDocument, Array aparrayLocalSiblingDocumentPath, Array aparrayReferenceDocumentPath, bool aboolCheckOut ) 
      {
         // Initialize clears every collection and appends an empty master, which the next line
         // replaces with the supplied document so that it sits at index 0.
         Initialize();
          m_parraylistDocument[ Master ] = masterDocument;
          CreateChildrenAndSet( aparrayLocalSiblingDocumentPath, null, aparrayReferenceDocumentPath, aboolCheckOut, false, null );
      }

      public void Create( string apstringFolderNamePath, string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, Array aparrayReferenceDocumentPath, bool aboolCheckOut, string filename, IClientProjectCallback apcallback ) 
      {
         // Forwards to the nine-argument overload, passing null, null, false and null after the
         // check-out flag.
         Create( apstringFolderNamePath, apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aparrayReferenceDocumentPath, aboolCheckOut, null, null, false, null );

      }

      public void Create( string apstringFolderNamePath, string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, Array aparrayReferenceDocumentPath, bool aboolCheckOut )
      {
         Create( apstringFolderNamePath, apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aparrayReferenceDocumentPath, aboolCheckOut, null, null );
      }

      public void Create( string apstringFolderNamePath, string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut ) 
      {
         Create( apstringFolderNamePath, apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, null, aboolCheckOut );
      }

      /// <summary>
      /// The shorter Create overloads chain upward, each adding null for one array, and end at the
      /// overload that takes a file name and callback.
      /// </summary>
      public void Create( string apstringFolderNamePath, string apstringMasterDocumentPath, bool aboolCheckOut ) 
      {
         Create( apstringFolderNamePath, apstringMasterDocumentPath, null, aboolCheckOut );
      }

      public bool CreateInteractive( string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut, IClientProjectCallback apcallback )
      {
         return ( CreateInteractive( apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aboolCheckOut, apcallback, null ) );
      }

      public bool CreateInteractive( string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut )
      {
         return ( CreateInteractive( apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aboolCheckOut, null ) );
      }

      /// <summary>
      /// The CreateInteractive overloads fill in null sibling paths and a null callback before
      /// reaching the five-argument form.
      /// </summary>
      public bool CreateInteractive( string apstringMasterDocumentPath, bool aboolCheckOut )
      {
         return ( CreateInteractive( apstringMasterDocumentPath, null, aboolCheckOut ) );
      }

      public bool CreateInteractiveEx( string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut, IClientProjectCallback apcallback, 
                                       string apstringApplicationName,
                                       SaveDelegate saveDelegate, object saveParam, string dialogTitle,
                                       ArrayList fileExtensions, ArrayList fileExtensionDescriptions ) 
      {
         return ( CreateInteractiveEx( apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aboolCheckOut, apcallback, apstringApplicationName, saveDelegate, saveParam, dialogTitle, 
                                       fileExtensions, fileExtensionDescriptions, false, null ) );
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Compares elements by ToString and looks only at the first arrayLength entries. With a b a
      /// a and length 4, j=2 matches, j is decremented before removal, and the loop's j++ returns
      /// to index 2, so the shifted a is also checked and removed, leaving a b.
      /// </summary>
      public void RemoveArrayDuplicates( ArrayList arrayWithDuplicates, int arrayLength )
      {
         for( int i = 0; i < arrayLength; i++ )
         {
            for( int j = i + 1; j < arrayLength; j++ )
            {
               if( arrayWithDuplicates[ i ].ToString().Equals( arrayWithDuplicates[ j ].ToString() ) )
               {
                  int temp = j--;
                  arrayWithDuplicates.RemoveAt( temp );
                  arrayLength--;
               }
            }
         }
      }

      /// <summary>
      /// Only owned documents, the master included unless it is shared, have their spatial location
      /// cleared; shared documents keep theirs.
      /// </summary>
      public void ClearLocation()
      {
         int lintIndex   = 0;
         IList ownedDocs = OwnedDocuments;

         for( lintIndex = 0; lintIndex < ownedDocs.Count; lintIndex++ )
         {
            ((Document)ownedDocs[lintIndex]).ClearSpatialLocation();
         }
      }

      public bool IsCheckedOutToMe( bool considerAllDocuments )
      {
         int lintIndex   = 0;
         Document docCur = null;

         // A checked-out master returns true whatever considerAllDocuments says.
         if( MasterDocument.IsCheckedOut )
         {
            return( true );
         }

         if( considerAllDocuments )
         {
            // OwnedDocuments builds a fresh list for the bound and for each element read, and the
            // master is examined again here unless it is shared.
            for( lintIndex = 0; lintIndex < OwnedDocuments.Count; lintIndex++ )
            {
               docCur = (Document)OwnedDocuments[lintIndex];

               if( docCur.IsCheckedOut )
               {
                  return( true );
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

      /// <summary>
      /// The blank Document is appended to the list before Create runs, so it holds a slot even if
      /// Create throws.
      /// </summary>
      private Document AddAndCreateDocument( DocumentCreationProperties adocumentproperties )
      {
         Document document = null;

         document = AddDocument();
         document.Create( adocumentproperties );

         return( document );
      }

      private Document AddDocument()
      {
         Document document = null;

         document = new Document( OwningDatasource );
         m_parraylistDocument.Add( document );

         return( document );
      }

      /// <summary>
      /// Returns null when the document is already present under the other reference type, returns
      /// the argument itself when it is already present under the requested type, and adds it
      /// otherwise.
      /// </summary>
      private Document AddDocument( Document apdocument, ReferenceType areferencetype )
      {
         Document document = null;

         if ( Contains( apdocument ) )
         {
            // Example: requesting Owned for a document already held as shared gives null, because
            // ContainsAsOwned is false; requesting Shared for one already held as owned also gives
            // null.
            if( ( ( areferencetype == ReferenceType.Owned ) && ( !ContainsAsOwned( apdocument ) ) ) ||
                ( ( areferencetype == ReferenceType.Shared ) && ( ContainsAsOwned( apdocument ) ) ) )
            {
               document = null;
            }
            else
            {
               document = apdocument;
            }
         }
         else
         {
            m_parraylistDocument.Add( apdocument );

            AddAndIndexSetMember( apdocument, areferencetype );

            if( areferencetype == ReferenceType.Owned )
            {
               // Only owned members are queued in the pending list; shared ones are indexed but
               // not queued.
               m_parraylistPendingOwnedSetMembers.Add( apdocument );
            }

            document = apdocument;
         }

         return( document );
      }

      private void HandleCreateError( ProjectWiseException appwexception )
      {
         // The loop deletes indexes 0 through Count-2, so every document except the last is
         // deleted; with Count 3, indexes 0 and 1 are deleted. The exception is then rethrown to
         // the caller.
         int lintDocument = 0;

         for ( lintDocument = 0; lintDocument <= Count - 2; lintDocument++ ) // Count - 2: Avoids deleting the due to delete failure due to the shared reference constraint on sharable masters.
         {
            this[lintDocument].Delete();
         }

         throw appwexception;
      }

      private void IndexMemberId( Document apdocument, int alMemberId )
      {
         // Assigning through the indexer replaces any earlier member id for the same document key
         // instead of throwing on duplicates.
         m_phashtableMemberId[apdocument] = alMemberId;
      }

      private void Initialize( bool createEmptyMasterDocument )
      {
         // New collections are created instead of clearing the old ones, so lists handed out
         // earlier through SharedDocuments no longer track this project.
         m_parraylistDocument              = new ArrayList();
         m_parraylistDocumentShared        = new ArrayList();
         m_parraylistPendingOwnedSetMembers = new ArrayList();
         m_phashtableMemberId              = new Hashtable();
         m_longSetId                       = 0;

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

         // The name is wrapped as an unmanaged string so that its pointer can be passed to the
         // native attribute lookup.
         UnmanagedString wcAttributeName = new UnmanagedString( wcAttributeNameP );
         lpAttributePtr = Module1.aaOApi_FindAttributePtrByName( wcAttributeName.ToLPCTSTR() );

         // An attribute that is not found gives 0 rather than an exception, so callers cannot tell
         // a missing attribute from an id of 0.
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
      /// Index of the master document in the document list.
      /// </summary>
      private const int Master   = 0;
      private const int FirstChild = 1;
      #endregion Private Constants

      #region Private Fields
      /// <summary>
      /// Holds every member in order, with the master first.
      /// </summary>
      private ArrayList m_parraylistDocument;
      /// <summary>
      /// Subset of the document list; its entries are what OwnedDocuments removes.
      /// </summary>
      private ArrayList m_parraylistDocumentShared;
      private ArrayList m_parraylistPendingOwnedSetMembers;
      private Datasource m_pdatasource;
      /// <summary>
      /// Maps each Document to the member id recorded by IndexMemberId.
      /// </summary>
      private Hashtable m_phashtableMemberId;
      /// <summary>
      /// Reset to 0 by Initialize.
      /// </summary>
      private int m_longSetId;
      private ProjectWiseManager m_pprojectwisemanager;
      #endregion Private Fields
   }
}
