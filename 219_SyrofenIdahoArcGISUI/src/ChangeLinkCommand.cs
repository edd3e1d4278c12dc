/*
 * Base for hidden-toolbar commands that choose which link type the sketch tool draws. A click
 * writes both the link type and its default node type into static LinkToolBase state, so one click
 * also changes which node command shows checked. Checked compares the shared link type with this
 * command's own, so the commands act like radio buttons.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for ChangeLinkCommand.
	/// </summary>
	[Guid("B237E9E0-50EE-4ba0-9D9F-E39A9D7EAC16")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeLinkCommand")]
	[ComVisible(true)]
    public class ChangeLinkCommand : ParentCommandBase
    {
		private int m_elementTypeId;
		/// <summary>
		/// Node type applied together with the link; for example, ChangePipeCommand passes the
		/// demand node type.
		/// </summary>
		private int m_defaultNodeTypeId;

		public ChangeLinkCommand( int elementTypeId, int defaultNodeTypeId, string captionKey )
		{
			m_elementTypeId = elementTypeId;
			m_defaultNodeTypeId = defaultNodeTypeId;

			SetCaptionKey( captionKey );
		}

		// --------------------------------------------------------------------
		public override bool Checked
		{
			get
			{
				return LinkToolBase.CurrentLinkType == m_elementTypeId;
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
			LinkToolBase.CurrentLinkType = m_elementTypeId;
			LinkToolBase.CurrentNodeType = m_defaultNodeTypeId;
		}
	}
}
