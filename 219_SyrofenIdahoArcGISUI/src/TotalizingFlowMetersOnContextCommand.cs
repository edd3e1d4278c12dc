/*
 * COM-registered context command that collects the selected element IDs from the current project,
 * files them under the meter element type, and hands them with a localized message to the parent
 * form model's TotalizingFlowMeter command.
 */
using System.Runtime.InteropServices;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Idaho.Application;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for TotalizingFlowMetersOnContextCommand.
	/// </summary>
	[Guid("23BB2E20-5C84-4c88-92A3-0A777F752746")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.TotalizingFlowMetersOnContextCommand")]
	[ComVisible(true)]
	public class TotalizingFlowMetersOnContextCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors
		public TotalizingFlowMetersOnContextCommand() : base()
		{
			SetCaptionKey( "ViewTotalizingFlowMeters" );
			// The enabled field is set directly and RequiresProject is not, so OnClick reads
			// CurrentProject without a project check of its own.
			m_bEnabled = true;
		}
		#endregion Constructors

		
		#region Instance Properties

		public override System.Boolean Public
		{
			get
			{
				return false;
			}
		}

		#endregion Instance Properties
		

		#region Event Handlers

		public override void OnClick()
		{
			IApplicationManager pManager = 
				ApplicationManagerBase.GetInstance();
			IArcGISSelection pSelection = 
				pManager.CurrentProject.Selection;

			// The collection is sized to the selection count and then filled; this method does no
			// filtering, so every ID the selection supplies is keyed as Meter below.
			HmIDCollection collSelectedElementIDs = 
				new HmIDCollection( pSelection.SelectedElementCount() );
			pSelection.GetSelectedHmIDCollection( collSelectedElementIDs );

			Hashtable elementTypesAndIDs = new Hashtable(1);
            elementTypesAndIDs.Add( DomainElementType.Meter, collSelectedElementIDs );

			MessageGraphRequestedEventArgs e = 
				new MessageGraphRequestedEventArgs( elementTypesAndIDs, 
				TextManager.Current["noElementSelectedInCurrentProject"] );

			// The as-cast yields null for any other model type, so the call below relies on the
			// parent form model being a WaterGEMSParentFormUIModel.
			WaterGEMSParentFormUIModel formUIModel = 
				pManager.ParentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;

			formUIModel.ExecuteCommand( CommandType.TotalizingFlowMeter, 
				e );
		}

		#endregion Event Handlers

	} // TotalizingFlowMetersOnContextCommand
}
