/*
 * Imports an .stm model by running the shared converter-based import with stmc.exe from the
 * application files directory. An animation runs throughout, and the animation flag is restored in
 * a finally block. After a successful import, profile station data is updated.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Support.Actions;

using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.StormSewerProduct.Support.File.Import;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
   public class ImportStmAction : ImportSmalltalkActionBase
   {
      #region Constructors
      /// <summary>
      /// Passes a null form model factory, so the database import action receives null.
      /// </summary>
      public ImportStmAction(IQueryGraphicalApplicationState queryApplicationState, object parameters)
          : base("ImportSwrAction", queryApplicationState, parameters, null)
      {
      }
      #endregion // Constructors

      #region ActionBase Members
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.
             QueryApplicationModel<IApplicationModel>();
         // The previous ShouldAnimate value is restored in finally, whether the import succeeds,
         // fails or throws.
         bool oldVal = AnimationFormManager.Current.ShouldAnimate;
         try
         {
            AnimationFormManager.Current.ShouldAnimate = true;
            AnimationFormManager.Current.StartAnimation(TextManager.Current["ImportingModel"], this);
            // Lets the animation form paint before the blocking import starts.
            System.Windows.Forms.Application.DoEvents();

            // import the stm file
            // nothing is in the library any more, all from app dir
            bool success = ImportSmallTalk(queryApplicationState, "Melrevik.error.StormCADImportFailed",
                                           "\\StormCADImport\\stmc.exe", "stm", Parameters);

            if (success)
            {
               // Refreshes the profile station data once the new network exists.
               System.Windows.Forms.Application.DoEvents();
               // make sure profiles are up to date
               applicationModel.GetActionFactory<StormSewerActionFactory>().
                   GetUpdateProfileStationDataAction().Execute();
            }
            return success;
         }
         finally
         {
            AnimationFormManager.Current.StopAnimation();
            AnimationFormManager.Current.ShouldAnimate = oldVal;
         }
      }
      #endregion // ActionBase Members
   }

}
