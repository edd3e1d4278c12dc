/*
 * COM-visible command that takes all its behavior from ReverseDirectedNodeCommandBase, exposing it
 * under its own GUID and ProgID.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("FC65D483-747D-41f0-A26F-F73E2AD743C8")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ReverseDirectedNodeCommand")]
	[ComVisible(true)]
	public class ReverseDirectedNodeCommand : ReverseDirectedNodeCommandBase
	{
		public ReverseDirectedNodeCommand() : base() { }
	}
}
