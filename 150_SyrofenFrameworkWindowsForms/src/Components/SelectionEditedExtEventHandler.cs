/*
 * Signature for handlers taking the sender and SelectionEditedExtEventArgs.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public delegate void SelectionEditedExtEventHandler(object sender, SelectionEditedExtEventArgs e);
}
