/*
 * Creates action objects that are all bound to the application state handed to the factory's
 * constructor. Concrete actions are built directly. The export, validation and drawing-selection
 * getters are virtual: here they either return null or throw InvalidOperationException, so a
 * subclass has to override them. Each created action receives its state through
 * GetQueryApplicationState.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions.Analysis;
using Syrofen.Framework.Support.Actions.CONNECTIntegration;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;

namespace Syrofen.Framework.Support.Actions
{

	public class ActionFactory
	{
		public ActionFactory(IQueryApplicationState queryApplicationState)
		{
			m_queryApplicationState = queryApplicationState;
		}

		/// <summary>
		/// Returns null for every scenarioId in this class. A caller of the base factory gets no
		/// validator unless a subclass overrides this.
		/// </summary>
		public virtual ValidateActionBase GetValidateAction(int scenarioId)
		{
			return null;
		}
		public OpenBeHelpTopicAction GetOpenBeHelpTopicAction(BeHelpTopicType topic)
		{
			return new OpenBeHelpTopicAction(GetQueryApplicationState<IQueryApplicationState>(), topic);
		}

		/// <summary>
		/// Throws unless overridden, with the message localized from the TextManager key
		/// "subclassOnly". The CSV export and drawing-element getters below behave the same way.
		/// </summary>
		public virtual ActionBase<bool, IQueryApplicationState> GetExcelExportAction(object data)
		{
			throw new InvalidOperationException(TextManager.Current["subclassOnly"]);
		}


		public virtual ActionBase<bool, IQueryApplicationState> GetCSVExportAction(object data)
		{
			throw new InvalidOperationException(TextManager.Current["subclassOnly"]);
		}

		public OpenFileLocationAction GetOpenFileLocationAction()
		{
			return new OpenFileLocationAction(GetQueryApplicationState<IQueryApplicationState>());
		}

		public OpenProgramDataFolderAction GetOpenProgramDataFolderAction()
		{
			return new OpenProgramDataFolderAction(GetQueryApplicationState<IQueryApplicationState>());
		}

		public OpenUserSettingsFolderAction GetOpenUserSettingsFolderAction()
		{
			return new OpenUserSettingsFolderAction(GetQueryApplicationState<IQueryApplicationState>());
		}

		public OpenWorkingFolderAction GetOpenWorkingFolderAction()
		{
			return new OpenWorkingFolderAction(GetQueryApplicationState<IQueryApplicationState>());
		}
		/// <summary>
		/// Same as the three-argument overload with shouldStatProjectTracking passed as false.
		/// </summary>
		public AssociateProjectAction GetAssociateProjectAction(IntPtr handle, IMessageHandler messageHandler)
		{
			return new AssociateProjectAction(GetQueryApplicationState<IQueryApplicationState>(), false, handle, messageHandler);
		}

		public AssociateProjectAction GetAssociateProjectAction(bool shouldStatProjectTracking, IntPtr handle, IMessageHandler messageHandler)
		{
			return new AssociateProjectAction(GetQueryApplicationState<IQueryApplicationState>(), shouldStatProjectTracking, handle, messageHandler);
		}

		public virtual ActionBase<ElementIdentifier[], IQueryApplicationState> GetFindSelectedDrawingElementsAction(object data)
		{
			throw new InvalidOperationException(TextManager.Current["subclassOnly"]);
		}

		public DisassociateProjectAction GetDisassociateProjectAction()
		{
			return new DisassociateProjectAction(GetQueryApplicationState<IQueryApplicationState>());
		}

		public ShowDockingManagerAction GetShowDockingManagerAction(Guid featureTrackingMark, DockingManagerType dockingManagerType)
		{
			return new ShowDockingManagerAction(GetQueryApplicationState<IQueryApplicationState>(), featureTrackingMark, dockingManagerType);
		}

		public OpenPersonalPortalAction GetOpenPersonalPortalAction(IMessageHandler messageHandler)
		{
			return new OpenPersonalPortalAction(GetQueryApplicationState<IQueryApplicationState>(), messageHandler);
		}

		/// <summary>
		/// Overload that also passes an id through to ShowDockingManagerAction.
		/// </summary>
		public ShowDockingManagerAction GetShowDockingManagerAction(
			Guid featureTrackingMark,
			DockingManagerType dockingManagerType,
			int id)
		{
			return new ShowDockingManagerAction(GetQueryApplicationState<IQueryApplicationState>(), featureTrackingMark, dockingManagerType, id);
		}

		public OpenProjectPortalAction GetOpenProjectPortalAction(IMessageHandler messageHandler)
		{
			return new OpenProjectPortalAction(GetQueryApplicationState<IQueryApplicationState>(), messageHandler);
		}

		public StartConnectProjectTracking GetStartConnectProjectTracking()
		{
			return new StartConnectProjectTracking(GetQueryApplicationState<IQueryApplicationState>());
		}

		public StopConnectProjectTracking GetStopConnectProjectTracking()
		{
			return new StopConnectProjectTracking(GetQueryApplicationState<IQueryApplicationState>());
		}

		/// <summary>
		/// Uses "as", so a stored state that does not implement the requested type yields null
		/// instead of throwing. Every call here asks for IQueryApplicationState, which the field
		/// already is, so the only null result comes from a null stored state.
		/// </summary>
		protected TQueryApplicationStateType GetQueryApplicationState<TQueryApplicationStateType>() where TQueryApplicationStateType : class, IQueryApplicationState
		{
			return m_queryApplicationState as TQueryApplicationStateType;
		}

		/// <summary>
		/// Assigned once in the constructor and shared by every action this factory creates.
		/// </summary>
		private IQueryApplicationState m_queryApplicationState;
	}
}
