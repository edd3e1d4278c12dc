/*
 * Builds the model behind a detail view of user notifications for one element. The full
 * constructor resolves the scenario's active numerical engine and runs the supplied processor
 * delegate to produce the notifications. It loads them into a fresh manager with events turned
 * off, then wraps that manager in a StandardUserNotificationUserControlModel for display. The
 * shorter constructor takes a ready-made control model and manager instead. Dispose releases the
 * control model and drops the manager reference.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Framework.Application
{
	public class UserNotificationDetailEditorFormModel : PreInitializedSyrofenFormModel
	{
		#region Constants

		/// <summary>
		/// Stays -1 when the shorter constructor is used, since only the full constructor assigns
		/// these.
		/// </summary>
		private int m_intScenarioId = -1;
		private int m_intTimeIndex = -1;

		#endregion
		#region Data 

		private StandardUserNotificationUserControlModel m_controlmodelUserNotification;
		private IUserNotificationManager m_managerUserNotification;
		private string m_stringMessageKey;

		private ProcessUserNotificationsDelegate m_delegateProcessor;
		private ZoomToElementHandler m_delegateZoomTo;

		private ISelectionInteraction m_selectionInteraction;

		#endregion

		public UserNotificationDetailEditorFormModel( int aintElementId, int aintScenarioId, int aintTimeIndex, string messageKey, ProcessUserNotificationsDelegate adelegateProcessor, ZoomToElementHandler adelegateZoomTo, ISelectionInteraction aselectionInteraction )
			: base ("UserNotificationDetailEditorFormModel")
		{
			m_delegateProcessor = adelegateProcessor;
			m_delegateZoomTo = adelegateZoomTo;
			m_intScenarioId = aintScenarioId;
			m_intTimeIndex = aintTimeIndex;
			m_stringMessageKey = messageKey;
			m_selectionInteraction = aselectionInteraction;
	
			// Must run after the fields above are set, because it reads ScenarioId, TimeIndex,
			// MessageKey and ProcessorDelegate through the helper properties.
			InitializeUserNotificationManager( aintElementId );

			// Must follow manager setup, because the control model is built from
			// UserNotificationManager.
			InitializeControlModel();
		}

		public UserNotificationDetailEditorFormModel(StandardUserNotificationUserControlModel acontrolmodel, IUserNotificationManager amanagerUserNotification, ProcessUserNotificationsDelegate adelegateProcessor)
			:base("UserNotificationDetailEditorFormModel")
		{
			m_delegateProcessor = adelegateProcessor;
			m_controlmodelUserNotification = acontrolmodel;
			m_managerUserNotification = amanagerUserNotification;
		}

		public override void Dispose()
		{
			if(m_controlmodelUserNotification != null)
			{
				m_controlmodelUserNotification.Dispose();
			}
			if(m_managerUserNotification != null)
			{
				// Only clears the reference; the manager itself is not disposed here.
				m_managerUserNotification = null;
			}
			
			base.Dispose();
		}


		public IProjectEventChannel ProjectEventChannel
		{
			get { return this.DomainApplicationModel.ProjectManager; }
		}

		public StandardUserNotificationUserControlModel UserNotificationControlModel
		{
			get
			{
				return m_controlmodelUserNotification;
			}
		}

		public ZoomToElementHandler ZoomToDelegate
		{
			get 
			{
				return m_delegateZoomTo; 
			}

			set
			{
				m_delegateZoomTo = value;
			}
		}


		#region Initialization

		private void InitializeUserNotificationManager( int aintElementId )
		{
			IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
			IScenario scenario = (IScenario) domainProject.DomainDataSet.ScenarioManager.Element( ScenarioId );

			// The scenario names which engine type is active for that result record type, and the
			// data set turns that name into the engine passed to the processor.
			string numericalEngineDaoType = scenario.GetActiveNumericalEngineTypeName( "HMIStandardResultRecord" );
			INumericalEngine engine = domainProject.DomainDataSet.NumericalEngine( numericalEngineDaoType );

			IList userNotifications = ProcessorDelegate( aintElementId, ScenarioId, TimeIndex, engine, MessageKey );

			// Overrides of the factory must return a
			// Syrofen.Framework.Manager.UserNotificationManager or a subclass, since the next line
			// casts to that type to switch its events off before the bulk add.
			m_managerUserNotification = GetNewUserNotificationManager();
			((Syrofen.Framework.Manager.UserNotificationManager)UserNotificationManager).EventsEnabled = false;

			// Notifications are added in one batch and then refreshed once.
			UserNotificationManager.AddRange( userNotifications );
			UserNotificationManager.Refresh();

		}

		protected virtual IUserNotificationManager GetNewUserNotificationManager()
		{
			return new Syrofen.Framework.Manager.UserNotificationManager( this.DomainApplicationModel.ProjectManager, (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject );
		}

		private void InitializeControlModel()
		{
			m_controlmodelUserNotification = new StandardUserNotificationUserControlModel( DomainApplicationModel, UserNotificationManager, m_selectionInteraction );
		}

		#endregion

		#region Helper Properties

		private IUserNotificationManager UserNotificationManager
		{
			get
			{
				return m_managerUserNotification;
			}
		}

		private int ScenarioId 
		{
			get
			{
				return m_intScenarioId;
			}
		}

		private int TimeIndex 
		{
			get
			{
				return m_intTimeIndex;
			}
		}

		private string MessageKey 
		{
			get 
			{
				return m_stringMessageKey;
			}
		}

		private ProcessUserNotificationsDelegate ProcessorDelegate
		{
			get
			{
				return m_delegateProcessor;
			}
		}

		#endregion
	}
}
