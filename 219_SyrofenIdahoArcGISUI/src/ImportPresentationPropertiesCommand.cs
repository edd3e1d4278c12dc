/*
 * COM-registered menu command, flagged RequiresProject, whose click obtains the application's
 * water action factory and at once executes its import-presentation-settings action.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportPresentationPropertiesCommand.
	/// </summary>
	[Guid("829F00A8-B127-4fef-970B-79B13A4E8C90")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportPresentationPropertiesCommand" )]
	[ComVisible(true)]
	public class ImportPresentationPropertiesCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ImportPresentationPropertiesCommand() : base()
		{
			SetCaptionKey( "FileImportWcdXml" );
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ApplicationManagerBase applicationManager = ApplicationManagerBase.GetInstance();
			IApplicationModel appModel = applicationManager.ApplicationModel;
			// The factory is requested as WaterActionFactory but held as GraphicalActionFactory,
			// which is enough for the GetImportPresentationSettingsAction call below.
			GraphicalActionFactory actionFactory = appModel.GetActionFactory<WaterActionFactory>();

			// The action is created and executed in one expression with a localized caption from
			// key ImportingWcdXmlSettings, and no reference to it is kept afterwards.
			actionFactory.GetImportPresentationSettingsAction(
				TextManager.Current["ImportingWcdXmlSettings"], true).Execute();
		}

		#endregion Event Handlers

	} // class ImportPresentationPropertiesCommand
}
