/*
 * Imports a .swr model with the converter swrc.exe from the application files directory, passing
 * on the water form model factory. The feature-tracking mark and application context are set
 * before the import starts. The animation flag is restored and the context reset in finally. After
 * a successful import, profile station data is updated.
 */
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Support.Actions;

using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Support;

using Syrofen.StormSewerProduct.Support.File.Import;
using Syrofen.StormSewer.Support.Actions;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
   public class ImportSwrAction : ImportSmalltalkActionBase
   {
      #region Constructors
      /// <summary>
      /// The factory is kept by the base class and passed on to the database import action.
      /// </summary>
      public ImportSwrAction(IQueryGraphicalApplicationState queryApplicationState, object parameters, 
         Syrofen.Water.Forms.Application.WaterEditorFormModelFactory waterFormModelFactory) : 
         base("ImportSwrAction", queryApplicationState, parameters, waterFormModelFactory)
      {
      }
      #endregion // Constructors

      #region ActionBase Members
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.
             QueryApplicationModel<IApplicationModel>();

         // The mark is recorded before the import, so it counts even when the import fails or is
         // refused.
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(
                Syrofen.Framework.Application.FeatureTrackingGUIDs.FileImportSWR);

         Syrofen.Framework.Application.ContextManager.Context = Syrofen.Framework.Application.FeatureTrackingGUIDs.FileImportSWR;

         bool oldVal = AnimationFormManager.Current.ShouldAnimate;
         try
         {
            AnimationFormManager.Current.ShouldAnimate = true;
            AnimationFormManager.Current.StartAnimation(TextManager.Current["ImportingModel"], this);
            // Lets the animation form paint before the blocking converter run.
            System.Windows.Forms.Application.DoEvents();

            bool success = ImportSmallTalk(queryApplicationState, "Zendadex.error.SewerCADImportFailed", "\\SewerCADImport\\swrc.exe", "swr", Parameters);
            if (success)
            {
               // Lets pending UI work finish before profile station data is refreshed for the
               // imported network.
               System.Windows.Forms.Application.DoEvents();

               // make sure profiles are up to date
               applicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateProfileStationDataAction().Execute();
            }

            Syrofen.Framework.Application.ContextManager.ResetContext();

            return success;
         }
         finally
         {
            AnimationFormManager.Current.StopAnimation();
            AnimationFormManager.Current.ShouldAnimate = oldVal;
            // Resets the context again so that it is also cleared when the import throws.
            Syrofen.Framework.Application.ContextManager.ResetContext();
         }
      }
      #endregion // ActionBase Members
   }

}
