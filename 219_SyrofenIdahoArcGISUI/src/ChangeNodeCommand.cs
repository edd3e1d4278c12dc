/*
 * Base for hidden-toolbar commands that choose the node type placed by the link sketch tool; each
 * subclass passes one element type and one caption key. A click stores the type in static
 * LinkToolBase state and turns bend mode off. Checked needs both a matching node type and Bending
 * off, so no node command shows checked while bend mode is active.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for ChangeNodeCommand.
	/// </summary>
	[Guid("D4D4E4B5-464F-4889-8F29-11B4E0AB7803")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeNodeCommand")]
	[ComVisible(true)]
	public class ChangeNodeCommand : ParentCommandBase
    {
		private int m_elementTypeId;
		public ChangeNodeCommand( int elementTypeId, string captionKey )
		{
			m_elementTypeId = elementTypeId;

			SetCaptionKey( captionKey );
		}

		// --------------------------------------------------------------------
		public override bool Checked
		{
			get
			{
				return ( !LinkToolBase.Bending && m_elementTypeId == LinkToolBase.CurrentNodeType );
			}
		}
		// --------------------------------------------------------------------
		public override bool Public
		{
			get
			{
				// it is only accessible from invisably toolbar
				return false;
			}
		}
		// --------------------------------------------------------------------
		public override void OnClick()
		{
			LinkToolBase.CurrentNodeType = m_elementTypeId;
			LinkToolBase.Bending = false;
		}
	}
}
