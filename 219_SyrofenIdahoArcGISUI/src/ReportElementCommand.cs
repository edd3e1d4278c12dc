/*
 * Hidden command with a report bitmap that runs the ArcGIS searchReport command on click.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("6197903D-CDB5-4063-964B-C6C658AE3AFD")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ReportElementCommand")]
	[ComVisible(true)]
	public class ReportElementCommand : ParentCommandBase
	{
		public ReportElementCommand()
		{
			SetBitmap("report");
			SetCaptionKey("mldReportElementMenuItem");
		}

		public override bool Public
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Recomputed on each query from the focus map's SelectionCount, so it is false with
		/// nothing or with several features selected; the document cast to IMxDocument throws if
		/// the host document is not one.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				//only if 1 thing is selected
				ESRI.ArcGIS.Framework.IApplication app = (ESRI.ArcGIS.Framework.IApplication)m_pMxApplication;
				ESRI.ArcGIS.ArcMapUI.IMxDocument mxDoc = (ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document;
				ESRI.ArcGIS.Carto.IMap focusMap = mxDoc.FocusMap;

				return (focusMap.SelectionCount == 1);
			}
		}

		public override void OnClick()
		{
			ExecuteArcGISCommand(ArcGISCommandType.searchReport);
		}
	}
}
