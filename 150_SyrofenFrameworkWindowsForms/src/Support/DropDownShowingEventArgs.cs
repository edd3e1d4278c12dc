/*
 * Event arguments with no members of their own beyond EventArgs.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public sealed class DropDownShowingEventArgs : EventArgs
	{
	}
}
