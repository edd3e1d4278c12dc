/*
 * Hidden command, since Public returns false, that is enabled from construction and on click runs
 * the ArcGIS splitTool command.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("44E9C0D3-5173-48e4-B077-8BA2BB3566D6")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SplitCommand")]
	[ComVisible(true)]
	public class SplitCommand : ParentCommandBase
	{
		public SplitCommand()
		{
			SetCaption("Split");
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
			ExecuteArcGISCommand(ArcGISCommandType.splitTool);
		}
	}
}
