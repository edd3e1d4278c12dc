/*
 * Polygon tool that, while a sketch is in progress, answers a right click with a shortcut menu
 * named DonePolygon holding two commands referenced by ProgID, one to finish and one to delete the
 * polygon. Outside a sketch it returns false, reporting the menu as not handled.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using System;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class IdahoPolygonToolBase : PolygonToolBase
	{
		public IdahoPolygonToolBase(int elementTypeId)
			: base(elementTypeId)
		{
		}

		public override bool OnContextMenu(int x, int y)
		{
			bool handled = false;
			if (m_bInSketch)
			{
				ESRI.ArcGIS.Framework.ICommandBar contextMenu = null;
				// Type.Missing is passed for the optional COM argument of Add, leaving each item's
				// placement to the default.
				Object missing = Type.Missing;

				ESRI.ArcGIS.Framework.IApplication app = (ESRI.ArcGIS.Framework.IApplication)m_pMxApplication;
				ESRI.ArcGIS.Framework.IDocument ddd = app.Document;
				contextMenu = ddd.CommandBars.Create("DonePolygon", ESRI.ArcGIS.SystemUI.esriCmdBarType.esriCmdBarTypeShortcutMenu);

				if (contextMenu != null)
				{
					ESRI.ArcGIS.esriSystem.UIDClass c = null;

					c = new ESRI.ArcGIS.esriSystem.UIDClass();
					c.Value = "Syrofen.Idaho.ArcGIS.UI.DonePolygonCommand";
					contextMenu.Add(c, ref missing);

					c = new ESRI.ArcGIS.esriSystem.UIDClass();
					c.Value = "Syrofen.Idaho.ArcGIS.UI.DeletePolygonCommand";
					contextMenu.Add(c, ref missing);

					contextMenu.Popup(0, 0);
					handled = true;
				}
			}

			return handled;
		}
	}
}
