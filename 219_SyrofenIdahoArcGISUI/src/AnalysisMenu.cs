/*
 * Builds the Analysis menu for ArcGIS. The constructor gives the menu its localized caption and
 * numeric menu id. ArcGIS then calls GetItemInfo once for each position, and each call fills the
 * item definition with the ProgId of the command to place there and whether that item starts a new
 * group. The menu shows a command only if that command class is registered under exactly the
 * ProgId written here.
 */
using System;
using Syrofen.Framework.Application;
using ESRI.ArcGIS.SystemUI;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.AnalysisMenu")]
		[Guid("A8A72409-2EC5-4a8a-AB8B-AB7189A07AE6")]
	public class AnalysisMenu : ParentMenuBase
	{
		#region Constructors (1) 

	  public AnalysisMenu() : base() 
	  {
		  // The caption comes from TextManager.Current, so it follows the current language. The
		  // enum value is cast to int to serve as the menu id, and the third argument is left
		  // empty.
		  InitializeFields(
            TextManager.Current[GlobalMenuResources.ANALYSIS],
            (int) ElementMenuItemGUIDs.ANALYSIS_MENU,
		    String.Empty);
	   }

		#endregion Constructors 

		#region Public methods (1) 

	  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	  public override void GetItemInfo(int pos, IItemDef itemDef)
	  {
		  // Cases run 0 through 28, giving 29 items. Any other position matches no case and leaves
		  // itemDef untouched.
		  switch(pos)
		  {
         case 0: // Scenarios
            itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenariosCommand";
            itemDef.Group = false;
            break;

			case 1: // Alternatives
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AlternativesCommand";
				itemDef.Group = false;
				break;

			case 2: // Calculation Options
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CalculationOptionsCommand";
				itemDef.Group = false;
				break;

			// Group = true marks an item that begins a new group, so a separator appears above it.
			// In this menu, positions 3, 7, 8, 18, 20, 25, 26 and 27 start groups. For example, a
			// separator falls between Calculation Options at position 2 and Totalizing Flow Meters
			// at position 3.
			case 3: // Totalizing Flow Meters
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TotalizingFlowMetersCommand";
				itemDef.Group = true;
				break;

			case 4: // Hydrant Flow Curves
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.HydrantFlowCurvesCommand";
				itemDef.Group = false;
				break;

			case 5: // System Head Curves
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SystemHeadCurvesCommand";
				itemDef.Group = false;
				break;

			case 6: // Combination Pump Curves
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CombinationPumpCurvesCommand";
				itemDef.Group = false;
				break;

			case 7: // Post Calculation Processor 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PostCalculationProcessorCommand";
				itemDef.Group = true;  
				break;

			case 8: // Energy Costs 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.EnergyCostsCommand";
				itemDef.Group = true;
				break;

			case 9: // Energy Aggregation 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.EnergyAggregationCommand";
				itemDef.Group = false;
				break;

			case 10:// Darwin Calibrator 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DarwinCalibratorCommand";
				itemDef.Group = false;
				break;

			case 11: // Darwin Designer 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DarwinDesignerCommand";
				itemDef.Group = false;
				break;

			case 12: // Darwin Scheduler 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DarwinSchedulerCommand";
				itemDef.Group = false;
				break;

			case 13: // Flushing Manager 
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FlushingManagerCommand";
				itemDef.Group = false;
				break;

			case 14: // Criticality
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CriticalityCommand";
				itemDef.Group = false;
				break;

			case 15: // Pressure Zone Manager
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressureZoneManagerCommand";
				itemDef.Group = false;
				break;

			case 16: // Water Quality Batch Run
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.WaterQualityBatchRunCommand";
				itemDef.Group = false;
				break;

			case 17: // District Metered Areas
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DistrictMeteredAreasCommand";
				itemDef.Group = false;
				break;

			case 18: // Pipe Break
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PipeBreakCommand";
				itemDef.Group = true;
				break;

			case 19: // Pipe Asset Planner
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PipeAssetPlannerCommand";
				itemDef.Group = false;
				break;

			case 20: // Animation
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AnimationCommand";
				itemDef.Group = true;
				break;

			case 21: // Fire Flow Browser
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FireFlowCommand";
				itemDef.Group = false;
				break;

			case 22: // Fire Flow Results Table
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FireFlowResultsTableCommand";
				itemDef.Group = false;
				break;

			// FireFlowConstraintsCommand lives in the Syrofen.WaterGEMS.ArcGIS.UI.Analysis
			// namespace, but its ProgId attribute still uses the Syrofen.Idaho.ArcGIS.UI prefix,
			// so this string resolves to it.
			case 23: // Fire Flow Constraints
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FireFlowConstraintsCommand";
				itemDef.Group = false;
				break;

			case 24: // Flushing Results Browser
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FlushingResultsCommand";
				itemDef.Group = false;
				break;

			case 25: // Calculation Summary
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CalculationSummaryCommand";
				itemDef.Group = true;
				break;

			case 26: // User Notifications
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.UserNotificationsCommand";
				itemDef.Group = true;
				break;

			case 27: // Validate
				itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ValidateCommand";
				itemDef.Group = true;
				break;

         // Compute is the last position. Adding an item after it needs a new case numbered 29, and
         // the menu's item count must cover that position.
         case 28: // Compute
            itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ComputeCommand";
            itemDef.Group = false;
            break;

        }
		}

		#endregion Public methods 
	}
}
