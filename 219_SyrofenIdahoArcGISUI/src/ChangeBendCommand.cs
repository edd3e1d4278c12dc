/*
 * Switches the link sketch into bend mode by setting the shared static LinkToolBase.Bending flag
 * from the hidden toolbar. Checked reads the same flag, so this command shows checked until a node
 * command clears it.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for ChangeBendCommand.
	/// </summary>
	[Guid("E95BD3D1-27A2-4ac1-BA0C-911502737A08")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ChangeBendCommand" )]
	[ComVisible( true )]
	public class ChangeBendCommand : ParentCommandBase
	{

		public ChangeBendCommand()
		{
			SetCaption( "Bend" );
			m_bEnabled = true;
		}

		// --------------------------------------------------------------------
		public override bool Checked
		{
			get
			{
				return LinkToolBase.Bending;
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
			// ChangeNodeCommand.OnClick sets this flag back to false, which leaves bend mode.
			LinkToolBase.Bending = true;
		}
	}
}
