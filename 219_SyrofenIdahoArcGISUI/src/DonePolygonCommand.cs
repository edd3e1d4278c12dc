using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for DonePolygonCommand.
	/// </summary>
	[Guid("D1BC274A-6846-45ba-8642-6CE29E5179E0")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.DonePolygonCommand")]
	[ComVisible(true)]
	public class DonePolygonCommand : ParentCommandBase
	{
		#region Construction
		 
		// --------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		public DonePolygonCommand()
		{
			// The caption is read from TextManager at construction.
			SetCaption( TextManager.Current["agis.FinishSketch"] );
		} 
		#endregion
		#region Properties
		public override bool Public
		{
			get
			{
				//it is only accessible from invisably toolbar
				return false;
			}
		}
		public override bool Enabled
		{
			get
			{
				// Need at least 3 points in this polygon
				return ( PolygonToolBase.PointCount >= 3 );
			}
		}
		#endregion
		#region Methods
		// --------------------------------------------------------------------
		public override void OnClick()
		{
			// Completes the sketch kept in the static PolygonToolBase state.
			PolygonToolBase.FinishSketch();
		} 
		#endregion
	}
}
