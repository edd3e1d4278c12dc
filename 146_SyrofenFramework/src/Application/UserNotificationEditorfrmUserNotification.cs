/*
 * Provides the model behind user-notification grids: copying rows as delimited text, exporting all
 * rows to a CSV file, and selecting the domain elements that share a message id. The editor model
 * is created lazily in the base class, and the base class keeps it in step with project open,
 * change and close events. StandardUserNotificationUserControlModel instead builds its editor from
 * a manager passed to its constructor and overrides the editor property. Because of that override,
 * the base field stays null, so the project handlers and the base Dispose do nothing for that
 * subclass.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Framework.Application
{
	public abstract class UserNotificationUserControlModelBase : SyrofenDockingUserControlModel
	{
		#region Fields

		private UserNotificationEditorModel m_editormodelUserNotification;

		private object m_measureStringDelegate;
		private bool m_ShouldShowHelpButton = true;
		private bool m_boolReinitialize = true;

		// Selection related members
		private ISelectionInteraction m_selectionInteraction;
        
		#endregion Fields

        #region Constructors

        public UserNotificationUserControlModelBase( IProjectApplicationModel aprojectApplicationmodel, ISelectionInteraction aselectionInteraction )
			: base("UserNotificationUserControlModel", aprojectApplicationmodel)
		{
            m_selectionInteraction = aselectionInteraction;
		}

		public UserNotificationUserControlModelBase( IDomainApplicationModel aapplicationmodelDomain, ISelectionInteraction aselectionInteraction )
			: base("UserNotificationUserControlModel", aapplicationmodelDomain)
		{
            m_selectionInteraction = aselectionInteraction;
		}

		#endregion
		#region Methods

		#region IDisposable Members

		public override void Dispose()
		{
			if(m_editormodelUserNotification != null)
			{
				UserNotificationEditorModel.Dispose();
			}
			base.Dispose();
		}

		#endregion

		/// <summary>
		/// Joins the rows at the given positions with newlines and their columns with tabs, with no
		/// trailing newline. For example, indices [2, 5] give row 2, then "\n", then row 5. An
		/// empty array gives an empty string.
		/// </summary>
		public string GetMessageToCopy( int[] indices )
		{
			var text = string.Empty;
			for( var i = 0; i < indices.Length; i++ )
			{
				text += GetMessageToCopy( indices[ i ], "\t" );
				if( i < indices.Length - 1 )
					text += "\n";
			}

			return text;
		}

		/// <summary>
		/// Builds one row by walking the column definitions in order. Every column but the last is
		/// followed by the delimiter, and text columns among them are wrapped in double quotes,
		/// while the last column is never quoted. Example: columns Name (text) = Pipe, Id = 5, Note
		/// (text) = x give "Pipe"\t5\tx. A negative position gives an empty string.
		/// </summary>
		public string GetMessageToCopy( int aintPosition, string astringDelimiter )
		{
			string stringMessageToCopy = string.Empty;
			string stringTemp = string.Empty;

			if( aintPosition > -1 )
			{
				for(int iColumn=0; iColumn<UserNotificationEditorModel.ColumnDefinitions.Count; iColumn++)
				{
					ColumnDefinition columndefinition = (ColumnDefinition)UserNotificationEditorModel.ColumnDefinitions[iColumn];
					
					if(iColumn < UserNotificationEditorModel.ColumnDefinitions.Count -1)
					{
						stringTemp = columndefinition.GetValueAt(aintPosition).ToString();
						if(columndefinition.FieldDataType.Equals(Syrofen.Support.Support.FieldDataType.Text))
						{
							stringTemp = "\""+stringTemp+"\"";
						}

						stringMessageToCopy = stringMessageToCopy + stringTemp + astringDelimiter;
					}
					else
					{
						stringMessageToCopy = stringMessageToCopy +  columndefinition.GetValueAt(aintPosition).ToString();
					}

				}
			}

			return stringMessageToCopy;
		}

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel() 
		{
			return null;
		}

		public string MessageAt( int aintIndex )
		{
			return UserNotificationEditorModel.MessageAt(aintIndex);
		}

		public int MessageElementId( int aintIndex )
		{
			return UserNotificationEditorModel.MessageElementId(aintIndex);
		}

		/// <summary>
		/// Writes a header of comma-joined, unquoted column labels, then one comma-delimited line
		/// per notification, built by GetMessageToCopy. Any exception makes it return false. The
		/// writer is closed in finally, so a failure partway leaves whatever lines were already
		/// written.
		/// </summary>
		public bool ExportToFile( string astringFilename )
		{
			bool returnBoolean = false;

			StreamWriter streamWriter=null;
			try
			{
				// The existing file is deleted first; the writer below also opens with append set
				// to false.
				if(File.Exists(astringFilename))
				{
					File.Delete(astringFilename);
				}

				// ASCII encoding turns characters outside that range into '?' in the file.
				streamWriter = new StreamWriter(astringFilename,false, Encoding.ASCII);

				string stringHeader = string.Empty;

				for(int iColumn=0; iColumn<UserNotificationEditorModel.ColumnDefinitions.Count; iColumn++)
				{
					if(iColumn < UserNotificationEditorModel.ColumnDefinitions.Count -1)
					{
						stringHeader = stringHeader + ((ColumnDefinition)UserNotificationEditorModel.ColumnDefinitions[iColumn]).Label +",";
					}
					else
					{
						stringHeader = stringHeader + ((ColumnDefinition)UserNotificationEditorModel.ColumnDefinitions[iColumn]).Label;
					}
				}

				streamWriter.WriteLine(stringHeader);

				for(int iCurrentIndex=0; iCurrentIndex < UserNotificationEditorModel.Count; iCurrentIndex++)
				{
					string stringLine = GetMessageToCopy(iCurrentIndex,",");
					streamWriter.WriteLine(stringLine); 
				}

				returnBoolean = true;
			}
			catch
			{
				returnBoolean = false;
			}
			finally
			{
				if(streamWriter!=null)
				{
					streamWriter.Close();
				}
			}

			return returnBoolean;
		}

		public virtual UserNotificationDetailEditorFormModel NewUserNotificationDetailEditorFormModel(int elementId, int scenarioId, int timeStepIndex, string messageKey, ProcessUserNotificationsDelegate userNotificationProcessDelegate, ZoomToElementHandler zoomToElementHandler)
		{
			return new UserNotificationDetailEditorFormModel(elementId, scenarioId, timeStepIndex, messageKey, userNotificationProcessDelegate, zoomToElementHandler, SelectionInteraction);
		}

		public virtual UserNotificationDetailProcessor NewUserNotificationDetailProcessor()
		{
			return new UserNotificationDetailProcessor();
		}

		/// <summary>
		/// Find all elements in the model that are the same element type as the currently selected
		/// element in the grid and select them.
		/// </summary>
		public void SelectAllDomainElementsWithSelectedMessageId()
		{
			// Uses the message id of the row at the editor's current Position, so Position must
			// point at a valid row. Callers should check CanPerformSelection first, because the
			// selection is made through SelectionInteraction.
			HmIDCollection elementIdsOfSameType = new HmIDCollection( UserNotificationEditorModel.Count );

			IDomainDataSet dataset = ( (IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject ).DomainDataSet;
			// get this message id.
			int currentMessageId = UserNotificationEditorModel.UserNotificationAt( UserNotificationEditorModel.Position ).MessageId;

			for( int i = 0; i < UserNotificationEditorModel.Count; i++ )
			{
				// get search message id
				if( UserNotificationEditorModel.UserNotificationAt( i ).MessageId == currentMessageId )
				{
					int localElementId = MessageElementId( i );
					// Ids of 0 or less, ids already collected and elements that are not domain
					// elements are skipped, so each element is selected once.
					if ( localElementId > 0 
						&& !elementIdsOfSameType.Contains( localElementId ) 
						&& dataset.ModelingElementType( localElementId ) == ModelingElementType.DomainElement )
					{
						elementIdsOfSameType.Add( localElementId );
					}
				}
			}

			SelectionInteraction.CreateSelection( CreateSelectionSetItemCollectionForIds( elementIdsOfSameType ) , ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		/// <summary>
		/// Returns true only when a domain project with a data set is open and the current row
		/// refers to an existing element whose modeling type is DomainElement.
		/// </summary>
		public bool IsDomainElementTypeSelected()
		{
			IDomainProject domainProject = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			
			if ( domainProject != null && domainProject.DomainDataSet != null )
			{
				int localElementId = MessageElementId( UserNotificationEditorModel.Position );
				if ( localElementId > 0 && domainProject.DomainDataSet.Exists( localElementId ) )
				{
					var modelingElementType = domainProject.DomainDataSet.ModelingElementType( localElementId );

					if( modelingElementType == ModelingElementType.DomainElement )
						return true;
				}
			}
			return false;
		}

		#endregion
		#region Event Subscribers

		public override void HandleProjectOpened( ProjectEventArgs e )
		{
			// Events for projects other than the current one are ignored.
			if( e.Project != e.Project.ProjectManager.CurrentProject ) return;
			// Reading the property can create the editor model lazily here. Only a list-view
			// editor model is given the project's notification manager.
			if(UserNotificationEditorModel != null && m_editormodelUserNotification is UserNotificationListViewEditorModel)
			{
				((UserNotificationListViewEditorModel)UserNotificationEditorModel).UpdateManager( GetUserNotificationManager( e.Project ), e, true );
			}
		}

		public override void HandleProjectChanged( ProjectEventArgs e )
		{
			if( e.Project != null && e.Project.IsOpen && m_editormodelUserNotification is UserNotificationListViewEditorModel)
			{
				((UserNotificationListViewEditorModel)UserNotificationEditorModel).UpdateManager( GetUserNotificationManager( e.Project ), e, true );
			}
		}

		public override void HandleProjectClosed( ProjectEventArgs e )
		{
			// A null project passes this check because of the short-circuit, so a close with no
			// project still detaches the manager by passing null.
			if( e.Project != null && e.Project != e.Project.ProjectManager.CurrentProject ) return;

			if(m_editormodelUserNotification != null && m_editormodelUserNotification is UserNotificationListViewEditorModel)
			{
				((UserNotificationListViewEditorModel)UserNotificationEditorModel).UpdateManager( null, e, true );
			}
		}

		#endregion

		#region Properties

		public abstract void ShowReport();

		public object OwnerWindow 
		{
			get { return ApplicationModel.UserInterface.OwnerWindow; }
		}

		public bool ShouldShowHelpButton
		{
			get { return m_ShouldShowHelpButton; }
			set { m_ShouldShowHelpButton = value; }
		}

		public virtual UserNotificationEditorModel UserNotificationEditorModel
		{
			get
			{
				// The model is built only once a current project exists. Until then, every read
				// returns null and tries again on the next read.
				if(m_editormodelUserNotification == null)
				{
					if(ProjectApplicationModel.ProjectManager.CurrentProject != null)
					{
						m_editormodelUserNotification = NewUserNotificationEditorModel();
					}
				}

				return m_editormodelUserNotification;
			}
		}

		public virtual bool IsDocking
		{
			get { return true; }
		}

		public object MeasureStringDelegate
		{
			get
			{
				return m_measureStringDelegate;
			}
			set
			{
				m_measureStringDelegate = value;
			}
		}

		public bool CanPerformSelection
		{
			get 
			{
				return SelectionInteraction != null;				
			}
		}

        #endregion

		#region Abstract Methods

		public abstract SyrofenFormModel NewReportFormModel();

		#endregion

		#region Helper Methods

		protected virtual IUserNotificationManager GetUserNotificationManager( IProject project )
		{
            return project.UserNotificationManager;
		}

		protected virtual UserNotificationEditorModel NewUserNotificationEditorModel()
		{
            IDomainProject domainProject = (IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject;

            UserNotificationListViewEditorModel listviewmodelEditor = new UserNotificationListViewEditorModel(
				domainProject.UserNotificationManager,
				domainProject.NumericPresentationManager,
				ProjectApplicationModel.ProjectManager,
				domainProject.DomainDataSet, IsTimeBased);

			return listviewmodelEditor;
		}

		protected virtual bool IsTimeBased
		{
			get { return true; }
		}

		protected ISelectionInteraction SelectionInteraction
		{
			get
			{
				return m_selectionInteraction;
			}
		}

		/// <summary>
		/// Groups the ids by domain element type: the first id of each type creates a
		/// SelectionSetItem, which goes into both the lookup table and the result. Later ids of
		/// that type are appended to the same item. Example: ids 7 and 9 of type 3 and id 8 of type
		/// 4 give two items, {3: 7, 9} and {4: 8}.
		/// </summary>
		private SelectionSetItemCollection CreateSelectionSetItemCollectionForIds( HmIDCollection ids )
		{
			var selectionSetItemCollection = new SelectionSetItemCollection();
			var domainDataSet = ( (IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject ).DomainDataSet;
			var domainTypeIdMap = new Hashtable();

			// gather by domain element type
			foreach( int id in ids )
			{
				int domainTypeID = domainDataSet.DomainElementTypeID( id );
				if( !domainTypeIdMap.ContainsKey( domainTypeID ) )
				{
					var selectionSetItem = new SelectionSetItem( domainTypeID, new HmIDCollection() );
					domainTypeIdMap[ domainTypeID ] = selectionSetItem;
					selectionSetItemCollection.Add( selectionSetItem );
				}
				var item = (SelectionSetItem)domainTypeIdMap[ domainTypeID ];
				item.Ids.Add( id );
			}

			return selectionSetItemCollection;
		}

		#endregion

		private bool Reinitialize
		{
			get { return m_boolReinitialize; }
			set { m_boolReinitialize = value; }
		}
	}

	/// <summary>
	/// Shows a fixed set of notifications from a given manager instead of the project's own
	/// manager, with no report and no docking.
	/// </summary>
	public class StandardUserNotificationUserControlModel : UserNotificationUserControlModelBase
	{
		#region Constructors

		public StandardUserNotificationUserControlModel(IProjectApplicationModel aapplicationmodel, IUserNotificationManager amanagerUserNotification,ISelectionInteraction aselectionInteraction)
			: base(aapplicationmodel, aselectionInteraction)
		{
            m_managerUserNotification = amanagerUserNotification;

            // Must follow the manager assignment, because the list view model is built from
            // UserNotificationManager.
            InitializeListViewModel();
		}

		public StandardUserNotificationUserControlModel(IDomainApplicationModel aapplicationmodel, IUserNotificationManager amanagerUserNotification, ISelectionInteraction aselectionInteraction )
			: base(aapplicationmodel, aselectionInteraction)
		{
            m_managerUserNotification = amanagerUserNotification;
            
            InitializeListViewModel();
		}

		#endregion
		#region Methods

		#region IDisposable Members

		public override void Dispose()
		{
			// This class owns the editor model it built, so it disposes it itself; the base
			// Dispose only handles the base field, which stays null here.
			if(m_modelListView != null)
			{
				m_modelListView.Dispose();
			}

			m_modelListView = null;

			base.Dispose ();
		}

		#endregion

		public override SyrofenFormModel NewReportFormModel()
		{
			
			return null;
		}

		public override void ShowReport()
		{
		}

		#endregion

		protected virtual void InitializeListViewModel()
		{
			m_modelListView = new UserNotificationEditorModel("UserNotificationEditorModel",
				UserNotificationManager,
                ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				null,
                ((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject).DomainDataSet, IsTimeBased);
		}

		#region Helper Properties

		private IUserNotificationManager UserNotificationManager
		{
			get
			{
				return m_managerUserNotification;
			}
		}

		#endregion

		/// <summary>
		/// Replaces the lazy base getter with the model built in the constructor, so the base field
		/// is never set for this class.
		/// </summary>
		public override UserNotificationEditorModel UserNotificationEditorModel
		{
			get
			{
				return m_modelListView;
			}
		}

		#region Data

		private IUserNotificationManager m_managerUserNotification;

		private UserNotificationEditorModel m_modelListView;

		#endregion

		public override bool IsDocking
		{
			get
			{
				return false;
			}
		}
	}
}
