/*
 * Serializable handler signature for IMouseMoveEx's MouseMoved event and its arguments.
 */
using System;

namespace Syrofen.Mapping.Support
{
[Serializable]
	public delegate void MouseMoveEventHandler(object sender, MouseMoveEventArgs e);
}
