/*
 * Handler signature for events raised when a combo selection is committed.
 */
namespace Syrofen.Framework.Adapting
{
	public delegate void ComboSelectionCommittedHandler ( object sender, ComboSelectionCommittedEventArgs e );
}
