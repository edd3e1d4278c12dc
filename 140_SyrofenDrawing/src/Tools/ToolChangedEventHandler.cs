/*
 * Defines single and group selection modes and the handler delegate for tool-change events.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Drawing.Win32Api;
using Syrofen.Drawing.Support;

namespace Syrofen.Drawing.Tools
{
	public enum SelectionMode {Single, Group};
	public delegate void ToolChangedEventHandler(object aobject, ToolChangedEventArgs e);
}
