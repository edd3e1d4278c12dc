/*
 * Opens the conduit and pressure pipe inventory report as a modal dialog. ExecuteImpl records a
 * feature-tracking mark, builds the form model from the domain application model, and checks
 * whether that model holds pipe data. If it does, the form is shown and the method returns true
 * only when the dialog closes with OK. If it holds no data, a warning appears and the method
 * returns false.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;

using SyrofenFramework = Syrofen.Support.Support.TextManager;
using AppModel = Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel;
using Model = Syrofen.StormSewerProduct.Application.Reports.ConduitPressurePipeInventoryFormModel;
using Form = Syrofen.StormSewerProduct.Forms.Reports.ConduitPressurePipeInventoryForm;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenConduitPressurePipeInventory : FeatureTrackingActionBase<bool, IQueryApplicationState>
   {
      #region Constructors 

      public OpenConduitPressurePipeInventory(string name, IQueryApplicationState queryApplicationState)
         : base(name, queryApplicationState)
      {

      }

      #endregion

      #region Methods 

      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         var applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
         var model = new Model(applicationModel);
         // The form opens when the pipe inventory table has more than one row or the storm sewer
         // inventory reports data. For example, a Count of exactly 1 with no storm sewer data
         // takes the warning path.
         if (model.PipeInventoryFormModel.PipeInventoryTableEditorModel.Count > 1 || model.StormSewerPipeInventoryFormModel.HasData())
         {
            Form form = new Form(model);
            return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow) == DialogResult.OK;
         }

         // The warning uses the application's label as its caption. Returning false gives callers
         // the same result as a cancelled dialog.
         MessageBoxLibrary.ShowWarning(SyrofenFramework.Current["NoPipeDataAvailableForInventory"], applicationModel.Description.Label);
         return false;
      }

      #endregion

      #region Properties 

      /// <summary>
      /// ExecuteImpl records this Guid before the data check, so the mark is set even when only the
      /// warning is shown.
      /// </summary>
      protected override Guid FeatureTrackingMark { get { return FeatureTrackingGUIDs.ReportConduitPressurePipeInventory; } }
      #endregion
   }

}
