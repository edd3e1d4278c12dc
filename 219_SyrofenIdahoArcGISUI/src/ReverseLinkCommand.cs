/*
 * COM-visible command that takes all its behavior from ReverseLinkCommandBase under its own GUID
 * and ProgID.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("12174DCF-BD44-4b8c-B6F0-E1CEEB291CB8")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ReverseLinkCommand")]
	[ComVisible(true)]
	public class ReverseLinkCommand : ReverseLinkCommandBase
	{
		public ReverseLinkCommand() : base() { }
	}
}
