/*
 * COM-visible command that adds nothing to RemoveSelSetBase, exposing its behavior under its own
 * GUID and ProgID.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("BD2663E4-9387-4d62-8818-44CCADAD659C")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.RemoveSelectionSetCommand")]
	[ComVisible(true)]
	public class RemoveSelectionSetCommand : Syrofen.ArcGIS.UI.RemoveSelSetBase
	{
		public RemoveSelectionSetCommand() : base() { }
	}
}
