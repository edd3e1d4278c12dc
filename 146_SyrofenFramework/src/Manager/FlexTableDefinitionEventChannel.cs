/*
 * Publishes definition changes: NotifyFlexTableDefinitionChanged wraps the element in event args
 * and raises FlexTableDefinitionChanged, with the channel as the sender.
 */
namespace Syrofen.Framework.Manager
{
	public class FlexTableDefinitionEventChannel
	{
		public FlexTableDefinitionEventChannel()
		{
		}

		// Events
		public event FlexTableDefinitionEventHandler FlexTableDefinitionChanged;

		// Methods
		public void NotifyFlexTableDefinitionChanged( FlexTableManagerElement element )
		{
			this.OnFlexTableDefinitionChanged( new FlexTableDefinitionEventArgs( element ) );
		}

		protected void OnFlexTableDefinitionChanged( FlexTableDefinitionEventArgs e )
		{
			// With no subscribers the event is null, so a notification does nothing.
			if( this.FlexTableDefinitionChanged != null )
			{
				this.FlexTableDefinitionChanged( this, e );
			}
		}
	}
}
