/*
 * Toggle command for flow arrows. It flips a static flag held by ActiveTopologyRendererBase and
 * shows as checked while that flag is set. It is enabled only when the base allows it and the
 * renderer's MarkInactive flag is also set. After a toggle, the focus map is redrawn so the change
 * appears.
 */
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI 
{
	[ComVisible(true)]
	[Guid("28437718-FC9C-4323-9775-A75BD268625D")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ShowFlowArrowsCommand")]
	public class ShowFlowArrowsCommand : ParentCommandBase
	{
		public ShowFlowArrowsCommand()
		{
			SetCaptionKey("ViewShowFlowArrows");
			RequiresProject = true;
		}

		#region Properties

		public override bool Checked
		{
			get
			{
				return Show;
			}
		}

		public override bool Enabled
		{
			get
			{
				return base.Enabled && ActiveTopologyRendererBase.MarkInactive;
			}
		}

		public static bool Show
		{
			get
			{
				return ActiveTopologyRendererBase.ShowFlowArrows;
			}
		}

		#endregion

		public override void OnClick()
		{
			ActiveTopologyRendererBase.ShowFlowArrows = !ActiveTopologyRendererBase.ShowFlowArrows;

			// With no renderer installed, the flag is still flipped but no redraw happens.
			if ( ActiveTopologyRendererBase.RendererInstalled )
			{
				IApplication app = m_pMxApplication as IApplication;
				if ( app != null )
				{
					IMxDocument doc = app.Document as IMxDocument;
					if ( doc != null )
					{
						// Each cast is checked, so a missing application, document or active view
						// ends the click without a refresh.
						IActiveView av = doc.FocusMap as IActiveView;
						if ( av != null )
						{
							av.Refresh();
						}
					}
				}
			}
		}
	}
}
