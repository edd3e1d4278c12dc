using System;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Support.Actions
{  
	/// <summary>
	/// Base class of all UIActions.  
	/// </summary>
	/// <typeparam name="TExecuteReturnType">The return type of the Execute method.</typeparam>
	/// <typeparam name="TQueryApplicationStateType">The type of the queryApplicationState.</typeparam>
	/// <remarks>
	/// Handles the execution of a command and the enabled and visible state change notifications.
	/// </remarks>
	public abstract class UIActionBase<TExecuteReturnType, TQueryApplicationStateType> : 
		FeatureTrackingActionBase<TExecuteReturnType, TQueryApplicationStateType>, IUIAction<TExecuteReturnType>
		where TQueryApplicationStateType : class, IQueryApplicationState
	{
		/// <summary>
		/// Default value of the action's 'Enabled' property.
		/// </summary>
		public const bool DEFAULT_ENABLED_VALUE = true;

		/// <summary>
		/// Default value of the action's 'Visible' property.
		/// </summary>
		public const bool DEFAULT_VISIBLE_VALUE = true;
                
		#region Constructors
		/// <summary>
		/// Initializes a <see cref="UIActionBase{TExecuteReturnType, TQueryApplicationStateType}"/> using the specified
		/// model, label, tooltip text and icon.
		/// enabled and visible properties default to true.
		/// </summary>
		/// <param name="name">The name of this action for debugging / localization purposes</param>
		/// <param name="queryApplicationState">The input state for the execute action.</param>		
		/// <param name="label"> The human readable label to be used for display.</param>
		/// <param name="tooltipText">The text to be displayed as a tool tip for this action.</param>
		/// <param name="icon">An Icon to be displayed when referencing this action.</param>
		public UIActionBase( string name, TQueryApplicationStateType queryApplicationState, 
			string label, string tooltipText, Icon icon )
			: this( name, queryApplicationState, label, tooltipText, icon, DEFAULT_ENABLED_VALUE, DEFAULT_VISIBLE_VALUE )
		{
		}

		/// <summary>
		/// Initializes a <see cref="UIActionBase{TExecuteReturnType, TQueryApplicationStateType}"/> using the specified
		/// model, name, label, tooltip text, icon, enabled, and visible properties.
		/// </summary>
		/// <param name="name">The name of the feature.</param>
		/// <param name="queryApplicationState">The input state suppled to the execute action.</param>		
		/// <param name="label"> The human readable label to be used for display.</param>
		/// <param name="tooltipText">The text to be displayed as a tool tip for this action.</param>
		/// <param name="icon">An Icon to be displayed when referencing this action.</param>
		/// <param name="enabled">Determines the inital enabled state of the action.</param>
		/// <param name="visible">Determines the inital visible state of the action.</param>
		public UIActionBase( string name, TQueryApplicationStateType queryApplicationState, 
			string label, string tooltipText, Icon icon, bool enabled, bool visible ) 
			: base( name, queryApplicationState )
		{
			// These values are stored once here; only Enabled and Visible can change afterwards,
			// and only through their setters.
			m_label = label;
			m_tooltipText = tooltipText;
			m_icon = icon;
			m_enabled = enabled;
			m_visible = visible;
		}
		#endregion


		#region IUIAction Members
		/// <summary> 
		/// Gets the human readable label for this UIAction.
		/// </summary>
		public string Label 
		{
			get { return m_label; }
		}
        
		/// <summary>
		/// Gets the text that should be displayed as the action's tool tip.
		/// </summary>
		public string TooltipText
		{
			get { return m_tooltipText; }
		}

		/// <summary>
		/// Gets an Icon to be used when referring to this action.
		/// </summary>
		public Icon Icon
		{
			get { return m_icon; }
		}

		/// <summary>
		/// Gets the state of the action.  If the action is
		/// disabled the UI client should not draw attention
		/// to it, and the result of calling Execute is undefined.
		/// </summary>
		public bool Enabled
		{
			get { return m_enabled; }
			set
			{
				// The event is raised only when the value actually changes, so setting the same
				// value twice never notifies listeners.
				if ( m_enabled != value )
				{
					m_enabled = value;
					OnEnabledChanged();
				}
			}
		}

		/// <summary>
		/// Gets the visibility of the action.  If the action is
		/// not visible, the UI client should not display it to 
		/// the user.
		/// </summary>
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				// As with Enabled, repeated assignment of the current value raises no
				// VisibleChanged event.
				if ( m_visible != value )
				{
					m_visible = value;
					OnVisibleChanged();
				}
			}
		}
		#endregion
        
		/// <summary>
		/// Invokes any EnabledChanged event handlers.
		/// </summary>
		private void OnEnabledChanged()
		{
			// The null check skips raising the event when nobody has subscribed.
			if ( EnabledChanged != null )
			{
				// The handler receives the new state, read back after the field has already been
				// updated.
				EnabledChanged( this, Enabled );
			}
		}
        
		/// <summary>
		/// Invokes any VisibleChanged event handlers.
		/// </summary>
		public void OnVisibleChanged()
		{
			if ( VisibleChanged != null )
			{
				VisibleChanged( this, Visible );
			}
		}  

		#region Common Actions

		/// <summary>
		/// Shows or logs the exception.  Currently a warning message box is displayed.
		/// </summary>
		/// <param name="applicationModel">The application model whose label is used as the caption.</param>
		/// <param name="e">The exception causing the error.</param>
		protected void ShowException( IApplicationModel applicationModel, Exception e )
		{
			// The full exception goes to the trace at high level; the user sees only its message.
			TraceLibrary.WriteLine( HmTraceLevel.Release, this, "ShowException", e );
			ShowWarning( applicationModel, e.Message );
		}

		/// <summary>
		/// Shows a warning message.
		/// </summary>
		/// <param name="applicationModel">The application model whose label is used as the caption.</param>
		/// <param name="message">The message displayed in the warning.</param>
		protected void ShowWarning( IApplicationModel applicationModel, string message )
		{
			// A blank message shows no box at all, so an exception with an empty message is only
			// traced.
			if ( StringLibrary.IsBlank( message ) == false )
			{
				// A null owner is passed, so the warning is not parented to a specific window; the
				// application label becomes the caption.
				MessageBoxLibrary.ShowWarning( null, message, applicationModel.Description.Label );
			}
		}		
		#endregion
        
		#region events EnabledChanged and VisibleChanged
        
		/// <summary>
		/// Called when the underlying Enabled property of this IUIAction changed.
		/// Clients should refresh their UI if this event is fired.
		/// </summary>
		/// 
		/// <remarks>
		/// The event parameter is the new Enabled state of the action.
		/// </remarks>
		public event GenericTwoParameterEventHandler<IUIAction<TExecuteReturnType>, bool> EnabledChanged;
        
		/// <summary>
		/// Called when the underlying Visible property of this IUIAction changed.
		/// Clients should refresh their UI if this event is fired.
		/// </summary>
		/// 
		/// <remarks>
		/// The event parameter is the new Visible state of the action.
		/// </remarks>
		public event GenericTwoParameterEventHandler<IUIAction<TExecuteReturnType>, bool> VisibleChanged;
		#endregion        
        

		#region Fields
		private string m_label;
		private string m_tooltipText;
		private Icon m_icon;
		private bool m_enabled;
		private bool m_visible;
		#endregion
    }
}
