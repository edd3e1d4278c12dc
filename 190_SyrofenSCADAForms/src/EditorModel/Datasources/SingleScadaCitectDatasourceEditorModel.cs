/*
 * Edits the connection settings of one Citect datasource. The constructor limits the model to that
 * single datasource id, and for a new datasource it puts a select/edit prompt into the read-only
 * datasource field. The field definitions add an edit command that opens the Citect connection
 * dialog, plus remote-server and authentication fields. Their dependent text fields become
 * read-only while the matching flag is false. When the dialog returns OK, EditConnections writes a
 * local or remote summary into the datasource field, resets the connection, commits or raises a
 * refresh, and finally opens the source.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Application.Connections;
using Syrofen.SCADA.Forms.Forms.Connections;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {
  public class SingleScadaCitectDatasourceEditorModel : ScadaConnectionDatasourceEditorModelBase {

    #region Constructors

    public SingleScadaCitectDatasourceEditorModel( IScadaSourceAdapter scadaSource, int dataSourceID, bool isNew,
      IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager,
      IDomainProject project, UndoActionCountDelegate undoActionCountDelegate )
      : base( scadaSource, manager, npm, channel, undomanager, undoActionCountDelegate, project ) {

      IsNew = isNew;
      // The single datasource id is added before InitializePosition runs, so the position can be
      // set from it.
      ElementIds.Add( dataSourceID );
      InitializePosition();

      // Initialize Call Data Source button to Select/Edit connection
      if( isNew ) {
        IEditField datasourceField = EditableSupportElementField( "DatabaseType_Datasource" );
        datasourceField.SetValue( ElementId, TextManager.Current[ "ScadaDatasource_SelectEditMessage" ] );
      }
    }

    #endregion

    #region EditModelBase2 overrides

    /// <summary>
    /// Starts with an empty id collection; the constructor then adds the one datasource id.
    /// </summary>
    protected override void InitializeElementIds() {
      ElementIds = new HmIDCollection();
    }

    #endregion

    /// <summary>
    /// The loadColumns flag is ignored; the adapter is always refreshed with false.
    /// </summary>
    protected override void LoadDatasource( bool loadColumns ) {
      ScadaSource.RefreshDatasource( false );
    }

    /// <summary>
    /// A Position of -1 means no current element, so nothing is opened and no events fire. The
    /// finally block raises Opened even if Open throws, so every Opening event is paired with an
    /// Opened event.
    /// </summary>
    protected override void OpenDatasource() {
      if( Position == -1 ) {
        return;
      }
      try {
        OnDatasourceOpening( this, EventArgs.Empty );
        if( ScadaSource.IsOpen() == false ) {
          ScadaSource.Open();
        }
      } finally {
        OnDatasourceOpened( this, EventArgs.Empty );
      }
    }

    #region Which type of connection is provided.

    #region Is the Connection Valid?

    /// <summary>
    /// An already open source counts as valid without asking the adapter to test the connection.
    /// </summary>
    protected override bool IsDatasourceConnectionValid() {
      if( ScadaSource.IsOpen() ) {
        return true;
      }
      return ScadaSource.IsConnectionValid();
    }

    #endregion

    #region Reset the Connection (Close Source and load data from another Citect)

    /// <summary>
    /// Runs only when there is a current element. After the adapter resets, an ItemsAdded event for
    /// the current position makes views reload that row.
    /// </summary>
    protected override void ResetConnection() {
      if( ElementId > -1 ) {
        ScadaSource.ResetConnection();
        OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsAdded, new System.Collections.ArrayList( new int[] { Position } ) ) );
      }
    }

    /// <summary>
    /// Citect has no field selection to clear.
    /// </summary>
    protected override void ResetFieldSelection() {

    }

    #endregion

    #endregion

    #region Behavior

    protected override void InitializeFieldDefinitions() {
      base.InitializeFieldDefinitions();

      IEditField field = null;

      // The datasource field is read-only, so it changes only through its edit command
      // (EditConnections) or the constructor's prompt.
      field = EditableSupportElementField( "DatabaseType_Datasource" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );
      ( ( FieldDefinitionBase )FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ExtraEditCommands.Add( new CommandItem( "edit", new SimpleCommand( EditConnections ) ) );
      ( ( FieldDefinitionBase )FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ReadOnly = true;

      field = EditableSupportElementField( "CitectType_IsRemoteServer" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );

      field = EditableSupportElementField( "CitectType_IsRemoteServer_ServerName" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );
      ( ( FieldDefinitionBase )FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ReadOnlyDelegate =
          delegate( IFieldDefinition fd, int id ) {
            IDomainFieldDefinition remoteConnection = ( IDomainFieldDefinition )FieldDefinitionNamed( "CitectType_IsRemoteServer" );
            return ( ( bool )remoteConnection.GetValue(id) == false );
          };

      field = EditableSupportElementField( "CitectType_IsAuthenticationRequired" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );

      field = EditableSupportElementField( "CitectType_IsAuthenticationRequired_UserName" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );
      ( ( FieldDefinitionBase )FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ReadOnlyDelegate =
          delegate( IFieldDefinition fd, int id ) {
            IDomainFieldDefinition isAuthenticationRequired = ( IDomainFieldDefinition )FieldDefinitionNamed( "CitectType_IsAuthenticationRequired" );
            return ( ( bool )isAuthenticationRequired.GetValue( id ) == false );
          };

      field = EditableSupportElementField( "CitectType_IsAuthenticationRequired_Password" );
      FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, field.DefaultValue ) );
      ( ( FieldDefinitionBase )FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ReadOnlyDelegate =
          delegate( IFieldDefinition fd, int id ) {
            IDomainFieldDefinition isAuthenticationRequired = ( IDomainFieldDefinition )FieldDefinitionNamed( "CitectType_IsAuthenticationRequired" );
            return ( ( bool )isAuthenticationRequired.GetValue( id ) == false );
          };
    }

    #endregion

    #region Connections

    private bool IsNew { get; set; }

    protected void EditConnections() {
      // The dialog model gets the same adapter, current element id and undo manager, so its edits
      // go to this model's element and undo history.
      ScadaCitectConnectionFormModel connectionStringEditorModel =
        new ScadaCitectConnectionFormModel( Project.ProjectManager.ApplicationModel, ScadaSource, ElementId, ( UndoManager )UndoManager, UndoActionCountDelegate );

      ScadaCitectConnectionForm form =
        new ScadaCitectConnectionForm( connectionStringEditorModel );

      // Only an OK result changes anything; a cancelled dialog leaves the fields and connection as
      // they were.
      if( Framework.Windows.Forms.Library.FormLibrary.ShowDialog( form, Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true )
              == System.Windows.Forms.DialogResult.OK ) {
        IDomainFieldDefinition dataSourceField = ( IDomainFieldDefinition )FieldDefinitionNamed( "DatabaseType_Datasource" );

        IDomainFieldDefinition remoteConnection = ( IDomainFieldDefinition )FieldDefinitionNamed( "CitectType_IsRemoteServer" );
        bool isRemote = ( bool )remoteConnection.GetValue( ElementId );

        // With the remote flag true, the datasource field gets the remote-server text built with
        // the server name; with it false, it gets the local text.
        if( isRemote ) {
          IDomainFieldDefinition serverNameField = ( IDomainFieldDefinition )FieldDefinitionNamed( "CitectType_IsRemoteServer_ServerName" );
          string serverName = ( ( string )serverNameField.GetValue( ElementId ) );

          dataSourceField.SetValue( ElementId, TextManager.Current[ "CitectConnection_RemoteServer", serverName ] );
        } else {
          dataSourceField.SetValue( ElementId, TextManager.Current[ "CitectConnection_Local" ] );
        }

        IsNew = false;
        // Resetting before commit and open makes the source reconnect with the new settings.
        // ResetConnection already raises one ItemsAdded event, so the else branch raises a second
        // refresh for the same position.
        ResetConnection();
        if( IsEditStatusModified() ) {
          Commit();
        } else {
          OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsAdded, new System.Collections.ArrayList( new int[] { Position } ) ) );
        }
        // Opening comes last, after the reset and commit, and does nothing when Position is -1.
        OpenDatasource();
      }
    }

    #endregion
  }
}
