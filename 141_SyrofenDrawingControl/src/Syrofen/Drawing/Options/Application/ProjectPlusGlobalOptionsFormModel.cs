/*
 * Adds a global user options tab to the project options form. The tab model is created on first
 * access. `Begin`, `Cancel`, `Ok` and `Dispose` each handle this tab first and then defer to the
 * base form, which handles the project tabs. Flags report AutoCAD observing and whether labeling
 * and ProjectWise apply to the product.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Options.Application
{
   public class ProjectPlusGlobalOptionsFormModel : ProjectOptionsFormModel
   {
      #region Construction constructors

      public ProjectPlusGlobalOptionsFormModel( IApplicationModel applicationmodel )
         : base( "ProjectPlusGlobalOptionsFormModel", applicationmodel )
      {
      }
      #endregion

      #region Property

      public GlobalUserOptionsUserControlModel GlobalUserOptionsUserControlModel
      {
         get
         {
            // Receives no undo manager, so its edits stay outside the base form's composite
            // action.
            if( m_GlobalUserOptionsUserControlModel == null )
               m_GlobalUserOptionsUserControlModel = new GlobalUserOptionsUserControlModel( DomainApplicationModel );
            return m_GlobalUserOptionsUserControlModel;
         }
      }

      public bool IsAutoCADObserving
      {
         get { return ApplicationModel.Context.IsAutoCADObserving; }
      }

      public bool SupportsElementLabeling
      {
         // Same product test as `HasProjectWiseSupport`: false only for the two FlowNetMasterWater
         // products.
         get { return ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWater ) && ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWaterAddIn ); }
      }

      public bool HasProjectWiseSupport
      {
         get { return ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWater ) && ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWaterAddIn ); }
      }
      #endregion

      #region SyrofenFormModel Overrides

      public override void Begin()
      {
         // The global tab starts editing before the base form starts its six tabs.
         GlobalUserOptionsUserControlModel.GraphicalDomainGlobalUserOptionsEditorModel.BeginEdit();
         base.Begin();
      }

      #region IDispose
      public override void Dispose()
      {
         // Checks the field so that disposal never creates the model.
         if( m_GlobalUserOptionsUserControlModel != null )
            m_GlobalUserOptionsUserControlModel.Dispose();

         base.Dispose();
      }
      #endregion

      #region HaestModel Protocol

      public override void Cancel()
      {
         GlobalUserOptionsUserControlModel.Cancel();
         base.Cancel();
      }

      public override void Ok()
      {
         // Uses the property, so the global model is created and committed even if never opened,
         // unlike the base form's null-checked commits.
         GlobalUserOptionsUserControlModel.Ok();
         base.Ok();
      }
      #endregion

      #endregion

      private GlobalUserOptionsUserControlModel m_GlobalUserOptionsUserControlModel;      
   }
}
