/*
 * Relays symbology-definition notifications to subscribers. Each public Notify method forwards to
 * a private raiser, which invokes its event only when handlers are attached, so notifying with no
 * subscribers does nothing. Every event carries the mapping project as its first argument.
 */
namespace Syrofen.Mapping.Application
{
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	
	using Syrofen.Mapping;
	using Syrofen.Mapping.Support;
	
	/// <summary>
	/// SymbologyDefinitionEventChannel.
	/// </summary>
	public class SymbologyDefinitionEventChannel : IEventChannel
	{
		/// <summary>
		/// No state to set up; all events start with no handlers.
		/// </summary>
		public SymbologyDefinitionEventChannel()
		{
		}
		
		public event GenericTwoParameterEventHandler<IMappingProject, SymbologyDefinition> SymbologyDefinitionAdded;
		public event GenericTwoParameterEventHandler<IMappingProject, SymbologyDefinition> SymbologyDefinitionDeleted;
		public event GenericTwoParameterEventHandler<IMappingProject, ActiveSymbologyDefinitionChangedEventArgs> BeforeActiveSymbologyDefinitionChanged;
		public event GenericTwoParameterEventHandler<IMappingProject, ActiveSymbologyDefinitionChangedEventArgs> ActiveSymbologyDefinitionChanged;
		/// <summary>
		/// The bool is passed through unchanged as applyToCurrentViewOnly.
		/// </summary>
		public event GenericTwoParameterEventHandler<IMappingProject, bool> MultipleViewModeChanged;
		
		public void NotifySymbologyDefinitionAdded(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			OnSymbologyDefinitionAdded(mappingProject, symbologyDefinition);
		}
		
		public void NotifySymbologyDefinitionDeleted(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			OnSymbologyDefinitionDeleted(mappingProject, symbologyDefinition);
		}
		
		/// <summary>
		/// Raises the before-change event first and then the change event, with the same args
		/// instance. All before-change handlers therefore run first, and anything they set on args
		/// is seen by the change handlers.
		/// </summary>
		public void NotifyActiveSymbologyDefinitionChanged(IMappingProject mappingProject, ActiveSymbologyDefinitionChangedEventArgs args)
		{
			OnBeforeActiveSymbologyDefinitionChanged(mappingProject, args);
			OnActiveSymbologyDefinitionChanged(mappingProject, args);
		}
		
		public void NotifyMultipleViewModeChanged(IMappingProject mappingProject, bool applyToCurrentViewOnly)
		{
			OnMultipleViewModeChanged(mappingProject, applyToCurrentViewOnly);
		}
		
		private void OnSymbologyDefinitionAdded(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			// The null test skips raising when no handler is attached; each raiser below follows
			// the same pattern.
			if (SymbologyDefinitionAdded != null)
			{
				SymbologyDefinitionAdded(mappingProject, symbologyDefinition);
			}
		}
		
		private void OnSymbologyDefinitionDeleted(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
		{
			if (SymbologyDefinitionDeleted != null)
			{
				SymbologyDefinitionDeleted(mappingProject, symbologyDefinition);
			}
		}
		
		private void OnBeforeActiveSymbologyDefinitionChanged(IMappingProject mappingProject, ActiveSymbologyDefinitionChangedEventArgs args)
		{
			if (BeforeActiveSymbologyDefinitionChanged != null)
			{
				BeforeActiveSymbologyDefinitionChanged(mappingProject, args);
			}
		}
		
		private void OnActiveSymbologyDefinitionChanged(IMappingProject mappingProject, ActiveSymbologyDefinitionChangedEventArgs args)
		{
			if (ActiveSymbologyDefinitionChanged != null)
			{
				ActiveSymbologyDefinitionChanged(mappingProject, args);
			}
		}
		
		private void OnMultipleViewModeChanged(IMappingProject mappingProject, bool applyToCurrentViewOnly)
		{
			if (MultipleViewModeChanged != null)
			{
				MultipleViewModeChanged(mappingProject, applyToCurrentViewOnly);
			}
		}
	}
}
