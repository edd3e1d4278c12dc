namespace Syrofen.ProjectWiseFacade
{
   using System;
   using System.Collections;
   using System.Globalization;
   using System.IO;
   using System.Text;


   /// <summary>
   /// The rest of ClientProject: the project is a set on the server, whose master is the project
   /// file; owned members (the project's other files) go in and out with the master, shared members
   /// (files the project refers to) are only copied out.
   /// </summary>
   public partial class ClientProject
   {
      #region Public Methods

      /// <summary>
      /// Checks out the master document and the set's owned documents, and copies out the shared
      /// ones. False when the datasource could not be opened.
      /// </summary>
      public bool CheckOut( string apstringFolderNamePath, string apstringDocumentName )
      {
         Initialize();
         if ( !MasterDocument.CheckOut( apstringFolderNamePath, apstringDocumentName ) )
         {
            return ( false );
         }
         OpenSet( true );
         return ( true );
      }

      /// <summary>
      /// Copies out the master document and every member of its set.
      /// </summary>
      public bool CopyOut( string apstringFolderNamePath, string apstringDocumentName )
      {
         Initialize();
         if ( !MasterDocument.CopyOut( apstringFolderNamePath, apstringDocumentName, false ) )
         {
            return ( false );
         }
         OpenSet( false );
         return ( true );
      }

      /// <summary>
      /// Lets the user choose the master document; it and the owned members are checked out unless
      /// the user asks for a read-only copy.
      /// </summary>
      public bool CheckOutInteractive( string apstringApplicationName, bool showReadonlyOption, string fileFilterString )
      {
         Initialize();
         if ( !MasterDocument.CheckOutInteractive( apstringApplicationName, true, showReadonlyOption, fileFilterString ) )
         {
            return ( false );
         }
         OpenSet( MasterDocument.IsCheckedOut );
         return ( true );
      }

      /// <summary>
      /// Checks in the documents checked out to the user. When the manager asks for it, the local
      /// copies of the shared documents are deleted too.
      /// </summary>
      public void CheckIn()
      {
         ForEachCheckedOutDocument( delegate( Document document ) { document.CheckIn(); } );
         if ( Manager.PurgeSharedLocalCopies )
         {
            PurgeSharedDocumentLocalCopies();
         }
      }

      public void Unlock()
      {
         ForEachCheckedOutDocument( delegate( Document document ) { document.Unlock(); } );
         if ( Manager.PurgeSharedLocalCopies )
         {
            PurgeSharedDocumentLocalCopies();
         }
      }

      /// <summary>
      /// Sends the local copies of the checked out documents to the server; they stay checked out.
      /// </summary>
      public void UpdateServer()
      {
         ForEachCheckedOutDocument( delegate( Document document ) { document.UpdateServer(); } );
      }

      /// <summary>
      /// Deletes the set and its owned documents, master last, from the server. Shared documents
      /// stay.
      /// </summary>
      public void Delete()
      {
         RunOnServer( delegate
         {
            if ( m_longSetId != 0 && !PInvoke.aaApi_DeleteSet( m_longSetId ) )
            {
               ProjectWiseLibrary.HandleError( "Delete", "aaApi_DeleteSet", Name );
            }
         } );

         IList ownedDocs = OwnedDocuments;
         for ( int lintIndex = ownedDocs.Count - 1; lintIndex >= 0; lintIndex-- )
         {
            if ( ((Document)ownedDocs[lintIndex]).IsInitialized )
            {
               ((Document)ownedDocs[lintIndex]).Delete();
            }
         }
         Initialize();
      }

      /// <summary>
      /// Takes the document out of the project and its set.
      /// </summary>
      /// <param name="apdocument">A document of the project other than the master.</param>
      /// <param name="aboolDeleteDocument">Whether the document is also deleted from the server.</param>
      public void Remove( Document apdocument, bool aboolDeleteDocument )
      {
         if ( m_phashtableMemberId.Contains( apdocument ) )
         {
            RunOnServer( delegate
            {
               if ( !PInvoke.aaApi_DeleteSetMember( m_longSetId, (int)m_phashtableMemberId[apdocument] ) )
               {
                  ProjectWiseLibrary.HandleError( "Remove", "aaApi_DeleteSetMember", apdocument.Name );
               }
            } );
         }

         m_parraylistDocument.Remove( apdocument );
         m_parraylistDocumentShared.Remove( apdocument );
         m_parraylistPendingOwnedSetMembers.Remove( apdocument );
         m_phashtableMemberId.Remove( apdocument );

         if ( aboolDeleteDocument )
         {
            apdocument.Delete();
         }
      }

      /// <summary>
      /// Creates a document from a local file in the master's folder and adds it. An owned one is
      /// checked out when the master is.
      /// </summary>
      public Document Add( string apstringLocalDocumentPath, ReferenceType areferencetype )
      {
         DocumentCreationProperties dcp = new DocumentCreationProperties();
         dcp.FolderNamePath = MasterDocument.FolderNamePath;
         dcp.LocalDocumentPath = apstringLocalDocumentPath;
         dcp.CheckOut = ( areferencetype == ReferenceType.Owned ) && MasterDocument.IsCheckedOut;

         Document document = new Document( OwningDatasource );
         document.Create( dcp );
         return ( AddDocument( document, areferencetype ) );
      }

      /// <summary>
      /// Adds a document of the server; an owned one is checked out, a shared one copied out. Null
      /// when the datasource could not be opened or the project refuses the document.
      /// </summary>
      public Document Add( string apstringFolderNamePath, string apstringDocumentName, ReferenceType areferencetype )
      {
         Document document = new Document( OwningDatasource );
         bool lboolFetched = ( areferencetype == ReferenceType.Owned ) ? document.CheckOut( apstringFolderNamePath, apstringDocumentName )
                                                                      : document.CopyOut( apstringFolderNamePath, apstringDocumentName );
         return ( lboolFetched ? AddDocument( document, areferencetype ) : null );
      }

      /// <summary>
      /// Lets the user choose the document to add; null when the user cancels.
      /// </summary>
      public Document AddInteractive( string fileFilterString, ReferenceType areferencetype )
      {
         Document document = new Document( OwningDatasource );
         if ( !document.CheckOutInteractive( null, areferencetype == ReferenceType.Owned, false, fileFilterString ) )
         {
            return ( null );
         }
         return ( AddDocument( document, areferencetype ) );
      }

      /// <summary>
      /// Stores the area the project covers on its owned documents.
      /// </summary>
      /// <param name="apolygon">Ring of the area's corners, one (x, y) row each.</param>
      /// <param name="apstringSpatialReference">Spatial reference of the coordinates, as WKT.</param>
      public void SetLocation( double[,] apolygon, string apstringSpatialReference )
      {
         StringBuilder polygon = new StringBuilder( "POLYGON((" );
         for ( int lintIndex = 0; lintIndex < apolygon.GetLength( 0 ); lintIndex++ )
         {
            polygon.Append( lintIndex == 0 ? string.Empty : ", " );
            polygon.Append( string.Format( CultureInfo.InvariantCulture, "{0} {1}", apolygon[lintIndex, 0], apolygon[lintIndex, 1] ) );
         }
         polygon.Append( "))" );

         IList ownedDocs = OwnedDocuments;
         for ( int lintIndex = 0; lintIndex < ownedDocs.Count; lintIndex++ )
         {
            ((Document)ownedDocs[lintIndex]).SetSpatialLocation( polygon.ToString(), apstringSpatialReference );
         }
      }

      /// <summary>
      /// Creates the project on the server from local files: the master, its siblings as owned
      /// documents and the referenced files, all in one folder, and the set that binds them.
      /// </summary>
      /// <param name="apstringFolderNamePath">Folder; missing folders are created.</param>
      /// <param name="apstringMasterDocumentPath">Local project file.</param>
      /// <param name="aparrayLocalSiblingDocumentPath">Local files of the project.</param>
      /// <param name="aparrayReferenceDocumentPath">Local files the project refers to.</param>
      /// <param name="aboolCheckOut">Whether the new documents stay checked out.</param>
      /// <param name="filename">Name of the master on the server; null keeps the local name. The
      /// callback names the siblings after it.</param>
      /// <param name="apcallback">Renames the siblings, and gives the references when none are
      /// passed.</param>
      /// <param name="aboolOwnReferences">Whether referenced files are owned rather than shared.</param>
      /// <param name="apstringApplicationName">Application the documents belong to.</param>
      public void Create( string apstringFolderNamePath, string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, Array aparrayReferenceDocumentPath,
                          bool aboolCheckOut, string filename, IClientProjectCallback apcallback, bool aboolOwnReferences, string apstringApplicationName )
      {
         Initialize();
         Array aparrayNewSiblingFileName = null;
         if ( filename != null && apcallback != null && aparrayLocalSiblingDocumentPath != null )
         {
            aparrayNewSiblingFileName = apcallback.HandleMasterDocumentFileRename( apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, filename );
         }

         DocumentCreationProperties dcp = new DocumentCreationProperties();
         dcp.FolderNamePath = apstringFolderNamePath;
         dcp.LocalDocumentPath = apstringMasterDocumentPath;
         dcp.CheckOut = aboolCheckOut;
         dcp.FileName = filename;
         dcp.Name = filename;
         dcp.ApplicationId = Manager.ApplicationIdFor( apstringApplicationName, OwningDatasource );
         MasterDocument.Create( dcp );
         CreateChildrenAndSet( aparrayLocalSiblingDocumentPath, aparrayNewSiblingFileName, aparrayReferenceDocumentPath, aboolCheckOut, aboolOwnReferences, apcallback );
      }

      public bool CreateInteractive( string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut, IClientProjectCallback apcallback, string apstringApplicationName )
      {
         return ( CreateInteractiveEx( apstringMasterDocumentPath, aparrayLocalSiblingDocumentPath, aboolCheckOut, apcallback, apstringApplicationName, null, null, null, null, null, false, null ) );
      }

      /// <summary>
      /// Like Create, but the user chooses the folder (and the format, when there are several) and
      /// the save delegate writes the files. When the master's name changes on the way, the callback
      /// names the siblings after it, next to the new master.
      /// </summary>
      /// <returns>False when the user cancelled or the save failed.</returns>
      public bool CreateInteractiveEx( string apstringMasterDocumentPath, Array aparrayLocalSiblingDocumentPath, bool aboolCheckOut, IClientProjectCallback apcallback,
                                       string apstringApplicationName, SaveDelegate saveDelegate, object saveParam, string dialogTitle,
                                       ArrayList fileExtensions, ArrayList fileExtensionDescriptions, bool aboolOwnReferences, Array aparrayReferenceDocumentPath )
      {
         Initialize();
         string lstringMasterPath = apstringMasterDocumentPath;
         if ( !MasterDocument.CreateInteractiveEx( ref lstringMasterPath, saveDelegate, saveParam, dialogTitle, fileExtensions, fileExtensionDescriptions,
                                                   aboolCheckOut, false, apstringApplicationName ) )
         {
            return ( false );
         }

         Array aparraySiblingPath = aparrayLocalSiblingDocumentPath;
         string lstringNewFileName = Path.GetFileName( lstringMasterPath );
         if ( apcallback != null && aparraySiblingPath != null && lstringNewFileName != Path.GetFileName( apstringMasterDocumentPath ) )
         {
            Array aparrayNewSiblingFileName = apcallback.HandleMasterDocumentFileRename( apstringMasterDocumentPath, aparraySiblingPath, lstringNewFileName );
            if ( aparrayNewSiblingFileName != null )
            {
               aparraySiblingPath = new string[aparrayNewSiblingFileName.Length];
               for ( int lintIndex = 0; lintIndex < aparrayNewSiblingFileName.Length; lintIndex++ )
               {
                  aparraySiblingPath.SetValue( Path.Combine( Path.GetDirectoryName( lstringMasterPath ), (string)aparrayNewSiblingFileName.GetValue( lintIndex ) ), lintIndex );
               }
            }
         }
         CreateChildrenAndSet( aparraySiblingPath, null, aparrayReferenceDocumentPath, aboolCheckOut, aboolOwnReferences, apcallback );
         return ( true );
      }

      #endregion

      #region Internal Methods

      /// <summary>
      /// Takes an initialized document as the master and fetches the other members of its set: owned
      /// ones are checked out when asked, the rest copied out.
      /// </summary>
      internal void OpenSet( Document amasterDocument, bool aboolCheckOut )
      {
         Initialize();
         m_parraylistDocument[ Master ] = amasterDocument;
         OpenSet( aboolCheckOut );
      }

      /// <summary>
      /// Opens the project whose master has the file name in the folder, as a working copy the
      /// server's client made; the set's owned members are checked out when the master is.
      /// </summary>
      internal bool OpenWorkingCopy( int alFolderId, string apstringFileName )
      {
         Initialize();
         int lintDocumentId = -1;
         RunOnServer( delegate { lintDocumentId = ProjectWiseLibrary.DocumentIdForFileName( alFolderId, apstringFileName ); } );
         if ( lintDocumentId == -1 || !MasterDocument.InitializeDocumentBasic( alFolderId, lintDocumentId, true ) )
         {
            return ( false );
         }
         OpenSet( MasterDocument.IsCheckedOut );
         return ( true );
      }

      #endregion

      #region Private Methods

      private void OpenSet( bool aboolCheckOut )
      {
         int[,] members = null;
         RunOnServer( delegate
         {
            m_longSetId = PInvoke.aaApi_GetSetId( MasterDocument.FolderId, MasterDocument.Id );
            int lintCount = m_longSetId == 0 ? 0 : PInvoke.aaApi_SelectSetMembers( m_longSetId );
            // The rows are read before any further call replaces the selection.
            members = new int[Math.Max( lintCount, 0 ), 4];
            for ( int lintRow = 0; lintRow < lintCount; lintRow++ )
            {
               members[lintRow, 0] = PInvoke.aaApi_DmsThreadGetBufferNumericProperty( (int)SelectionBuffer.SetMembers, (int)SetMemberProperty.Id, lintRow );
               members[lintRow, 1] = PInvoke.aaApi_DmsThreadGetBufferNumericProperty( (int)SelectionBuffer.SetMembers, (int)SetMemberProperty.FolderId, lintRow );
               members[lintRow, 2] = PInvoke.aaApi_DmsThreadGetBufferNumericProperty( (int)SelectionBuffer.SetMembers, (int)SetMemberProperty.DocumentId, lintRow );
               members[lintRow, 3] = PInvoke.aaApi_DmsThreadGetBufferNumericProperty( (int)SelectionBuffer.SetMembers, (int)SetMemberProperty.Type, lintRow );
            }
         } );

         for ( int lintRow = 0; lintRow < members.GetLength( 0 ); lintRow++ )
         {
            Document document = new Document( OwningDatasource );
            document.InitializeDocumentBasic( members[lintRow, 1], members[lintRow, 2] );
            ReferenceType referencetype = (ReferenceType)members[lintRow, 3];
            if ( aboolCheckOut && referencetype == ReferenceType.Owned )
            {
               document.CheckOut();
            }
            else
            {
               document.CopyOut();
            }

            m_parraylistDocument.Add( document );
            if ( referencetype == ReferenceType.Shared )
            {
               m_parraylistDocumentShared.Add( document );
            }
            IndexMemberId( document, members[lintRow, 0] );
         }
      }

      /// <summary>
      /// Creates the siblings as owned documents and the references beside them, and adds each to
      /// the set. A failure deletes what was created and throws.
      /// </summary>
      private void CreateChildrenAndSet( Array aparrayLocalSiblingDocumentPath, Array aparrayNewSiblingFileName, Array aparrayReferenceDocumentPath,
                                         bool aboolCheckOut, bool aboolOwnReferences, IClientProjectCallback apcallback )
      {
         if ( aparrayReferenceDocumentPath == null && apcallback != null )
         {
            aparrayReferenceDocumentPath = apcallback.HandleFileReferences();
         }

         try
         {
            CreateChildren( aparrayLocalSiblingDocumentPath, aparrayNewSiblingFileName, ReferenceType.Owned, aboolCheckOut );
            CreateChildren( aparrayReferenceDocumentPath, null, aboolOwnReferences ? ReferenceType.Owned : ReferenceType.Shared, aboolCheckOut && aboolOwnReferences );
         }
         catch ( ProjectWiseException appwexception )
         {
            HandleCreateError( appwexception );
         }
      }

      private void CreateChildren( Array aparrayLocalPath, Array aparrayNewFileName, ReferenceType areferencetype, bool aboolCheckOut )
      {
         if ( aparrayLocalPath == null )
         {
            return;
         }
         for ( int lintIndex = 0; lintIndex < aparrayLocalPath.Length; lintIndex++ )
         {
            DocumentCreationProperties dcp = new DocumentCreationProperties();
            dcp.FolderNamePath = MasterDocument.FolderNamePath;
            dcp.LocalDocumentPath = (string)aparrayLocalPath.GetValue( lintIndex );
            dcp.CheckOut = aboolCheckOut;
            if ( aparrayNewFileName != null && aparrayNewFileName.Length > lintIndex )
            {
               dcp.FileName = (string)aparrayNewFileName.GetValue( lintIndex );
               dcp.Name = dcp.FileName;
            }
            AddAndIndexSetMember( AddAndCreateDocument( dcp ), areferencetype );
         }
      }

      /// <summary>
      /// Records a document already in the document list as a member of the set, creating the set
      /// on the master the first time.
      /// </summary>
      private void AddAndIndexSetMember( Document apdocument, ReferenceType areferencetype )
      {
         if ( areferencetype == ReferenceType.Shared )
         {
            m_parraylistDocumentShared.Add( apdocument );
         }

         RunOnServer( delegate
         {
            if ( m_longSetId == 0 )
            {
               m_longSetId = PInvoke.aaApi_CreateSet( MasterDocument.FolderId, MasterDocument.Id );
            }
            int lintMemberId = m_longSetId == 0 ? 0 : PInvoke.aaApi_AddSetMember( m_longSetId, apdocument.FolderId, apdocument.Id, (int)areferencetype );
            if ( lintMemberId == 0 )
            {
               ProjectWiseLibrary.HandleError( "Add", "aaApi_AddSetMember", apdocument.Name );
            }
            IndexMemberId( apdocument, lintMemberId );
         } );
      }

      private delegate void DocumentAction( Document document );

      /// <summary>
      /// Runs the action on each owned document that is checked out to the user.
      /// </summary>
      private void ForEachCheckedOutDocument( DocumentAction aaction )
      {
         IList ownedDocs = OwnedDocuments;
         for ( int lintIndex = 0; lintIndex < ownedDocs.Count; lintIndex++ )
         {
            Document document = (Document)ownedDocs[lintIndex];
            if ( document.IsInitialized && document.IsCheckedOut )
            {
               aaction( document );
            }
         }
      }

      /// <summary>
      /// Runs set calls with the project's datasource active, giving the caller's back afterwards.
      /// </summary>
      private void RunOnServer( Action aaction )
      {
         Manager.PushActiveDatasource();
         try
         {
            Manager.ActiveDatasource = OwningDatasource;
            aaction();
         }
         finally
         {
            Manager.PopActiveDatasource();
         }
      }

      #endregion
   }
}
