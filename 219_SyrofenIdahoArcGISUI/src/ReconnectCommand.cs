/*
 * Hidden command, since Public returns false, that is enabled from construction and on click only
 * sets the static EditToolBase.Reconnecting flag, a value shared by every edit tool.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("130F16C9-1569-431b-B6C4-25DE07B73199")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ReconnectCommand")]
	[ComVisible(true)]
	public class ReconnectCommand : ParentCommandBase
	{
		public ReconnectCommand()
		{
			SetCaption("Reconnect");
			this.m_bEnabled = true;
		}

		public override bool Public
		{
			get
			{
				return false;
			}
		}

		public override void OnClick()
		{
			EditToolBase.Reconnecting = true;
		}
	}
}
