/*
 * Hidden-toolbar command that discards the polygon sketch in progress by calling the static
 * PolygonToolBase.DeleteSketch. Its caption comes from the localized text table. It is enabled
 * from construction on, whereas DonePolygonCommand enables itself only once the sketch has at
 * least three points.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	
	/// <summary>
	/// DeleteSketchCommand.
	/// </summary>
	[Guid("D48DD588-4EBF-47f0-B90C-963C34D7CD70")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.DeletePolygonCommand")]
	[ComVisible(true)]
    public class DeletePolygonCommand : ParentCommandBase
	{
		#region Construction

		// --------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		public DeletePolygonCommand()
		{
			SetCaption( TextManager.Current["agis.DeleteSketch"] );
			m_bEnabled = true;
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
		#endregion

		#region Methods
		// --------------------------------------------------------------------
		public override void OnClick()
		{
			PolygonToolBase.DeleteSketch();
		} 
		#endregion
	}
}
