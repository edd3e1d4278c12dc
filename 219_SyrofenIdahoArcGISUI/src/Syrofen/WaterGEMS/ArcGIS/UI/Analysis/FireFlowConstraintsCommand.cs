/*
 * A menu command that opens the fire flow constraints editor through an action. After the base
 * click handling, it gets the edit action from the application's WaterActionFactory and executes
 * it at once. Its ProgId keeps the Syrofen.Idaho.ArcGIS.UI prefix, so the Analysis menu finds it
 * even though the class lives in another namespace.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Components;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.WaterGEMS.ArcGIS.UI.Analysis
{
   [ComVisible(true)]
   [ProgId("Syrofen.Idaho.ArcGIS.UI.FireFlowConstraintsCommand")]
   [Guid("9650F5B2-D2AD-4d9d-9B84-22AE37791195")]
   public class FireFlowConstraintsCommand : ParentCommandBase
   {
   #region Constructors

		public FireFlowConstraintsCommand() : base()
		{
         // The bitmap is named by its full namespace because the short resources.Bitmaps form used
         // by sibling commands resolves against Syrofen.Idaho.ArcGIS.UI, which is not this class's
         // namespace.
         SetBitmap(Syrofen.Idaho.ArcGIS.UI.resources.Bitmaps.ALTERNATIVES);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_FIRE_FLOW_CONSTRAINTS);
         RequiresProject = true;
		}
   #endregion

   #region Public methods

      /// <summary>
      /// Summary description for FireFlowConstraintsCommand.
      /// </summary>
      public override void OnClick()
      {
         base.OnClick();

         // The action is requested with null and true as its arguments, and a new action is made
         // on each click.
         IAction action = 
            ApplicationManagerBase.GetInstance().ApplicationModel
            .GetActionFactory<WaterActionFactory>().GetEditFireFlowConstraintsAction(null, true);

         // Execute runs straight away, and the action is not kept.
         action.Execute();
      }
   #endregion
   }
}
