/*
 * A menu command that starts the post calculation processor tool through the base ExecuteCommand.
 * It is flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.PostCalculationProcessorCommand")]
		[Guid("16B63EAA-B8B1-43e8-B486-A5942DB2D7C2")]
	public class PostCalculationProcessorCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public PostCalculationProcessorCommand() : base()
		{
			SetBitmap(resources.Bitmaps.POSTCALCULATIONPROCESSOR);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_POST_CALCULATION_PROCESSOR);
            // RequiresProject is set once here and never changed by this class.
            RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		/// <summary>
		/// Summary description for PostCalculationProcessorCommand.
		/// </summary>
		public override void OnClick()
		{
			// Only the menu id is passed, and the result is discarded.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_POSTCALCULATIONPROCESSOR);
		}

		#endregion Public methods 
	}
}
