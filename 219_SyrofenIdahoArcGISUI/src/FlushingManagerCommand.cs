/*
 * A menu command that starts the flushing manager tool through the base ExecuteCommand. Along with
 * the tool, it passes a callback the tool can use to produce a metafile from a bounding region.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using Syrofen.Drawing;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.FlushingManagerCommand")]
		[Guid("E4964653-9B86-49BF-8399-CE0244BF3EFB")]
	public class FlushingManagerCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public FlushingManagerCommand() : base()
		{
			SetBitmap(resources.Bitmaps.FLUSHING);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_FLUSHING_MANAGER);
		    RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// The delegate wraps MetafileLibrary.CreateMetafileFromBoundingRegion, giving the tool
			// a drawing function without a direct reference to MetafileLibrary. A new delegate is
			// made on each click.
			GetMetafileFromBoundsCallback callback = new GetMetafileFromBoundsCallback(MetafileLibrary.CreateMetafileFromBoundingRegion);
			// The callback is the extra argument to ExecuteCommand, and the result is discarded.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_FLUSHINGMANAGER, callback);
		}

		#endregion Public methods 
	}
}
