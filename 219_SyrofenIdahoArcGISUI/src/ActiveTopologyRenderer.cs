/*
 * A COM-visible feature renderer that adds nothing to ActiveTopologyRendererBase except two
 * constructors and an ID property. All drawing behaviour is therefore inherited, and the second
 * constructor hands an existing IFeatureRenderer straight to the base.
 */
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.SystemUI;
using System.Runtime.InteropServices;
using Syrofen.Drawing.Domain;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.ActiveTopologyRenderer")]
		[Guid("BB9E2C13-CACA-43ba-890C-2BF4F953BE99")]
	public class ActiveTopologyRenderer : ActiveTopologyRendererBase
	{
		#region Constructors (2) 

		public ActiveTopologyRenderer() : base()
		{}

		/// <summary>
		/// Passes the supplied renderer to the base class; this class does not keep it itself.
		/// </summary>
		public ActiveTopologyRenderer(
			IFeatureRenderer originalRenderer): base(originalRenderer)
		{}

		#endregion Constructors 

		#region Properties (1) 

		/// <summary>
		/// A new UID object is built on every read, so callers never share or change a stored
		/// instance.
		/// </summary>
		public override ESRI.ArcGIS.esriSystem.UID ID
		{
			get
			{
				ESRI.ArcGIS.esriSystem.UID uid = new ESRI.ArcGIS.esriSystem.UIDClass();
				// The UID value repeats the ProgId attribute string exactly, so the ID reported to
				// ArcGIS names this registered COM class; if one is changed, the other must change
				// too.
				uid.Value = "Syrofen.Idaho.ArcGIS.UI.ActiveTopologyRenderer";
				return uid;
			}
		}


		#endregion Properties 


    }
}
