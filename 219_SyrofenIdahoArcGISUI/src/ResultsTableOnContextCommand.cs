/*
 * Hidden context command that opens the EPS results table for the single selected feature. On
 * click it reads the element type id and element id from the current project's selection, packs
 * them in that order into an object array, and passes it with CommandType.EPSTable to the parent
 * form's UI model cast to WaterGEMSParentFormUIModel. Enabled asks that same model whether results
 * exist.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Idaho.Application;
using Syrofen.WaterProduct.Application;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("08A2726A-F05E-4221-A6C3-D322A60F9FA4")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ResultsTableOnContextCommand")]
	[ComVisible(true)]
	public class ResultsTableOnContextCommand : ParentCommandBase
	{
		public ResultsTableOnContextCommand()
		{
			SetCaptionKey("ResultsEPSTable");
			m_bEnabled = true;
		}

		public override bool Public
		{
			get
			{
				return false;
			}
		}

		public override void OnClick()
		{
			IApplicationManager appManager = null;
			appManager = ApplicationManagerBase.GetInstance();
			IArcGISSelection selection = appManager.CurrentProject.Selection;
			int domainTypeId = selection.GetSingleSelectedFeature().ElementTypeId;
			int elementId = selection.GetSingleSelectedFeature().ElementId;
			object[] deparams = new object[2] { domainTypeId, elementId };

			WaterGEMSParentFormUIModel parentformUIModel = null;
			parentformUIModel = appManager.ParentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;
			parentformUIModel.ExecuteCommand(CommandType.EPSTable, deparams);
		}

		/// <summary>
		/// This getter does not read the m_bEnabled value set in the constructor; availability
		/// comes from HasResults each time it is queried.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				IApplicationManager appManager = null;
				appManager = ApplicationManagerBase.GetInstance();
				WaterGEMSParentFormUIModel parentformUIModel = null;
				parentformUIModel = appManager.ParentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;
				return parentformUIModel.HasResults();
			}
		}
	}
}
