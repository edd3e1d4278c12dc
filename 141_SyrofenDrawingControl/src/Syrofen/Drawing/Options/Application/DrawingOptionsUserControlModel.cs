/*
 * Gives a dialog tab a lazily built `DrawingOptionsEditorModel` over the current project's drawing
 * options. `Ok` commits the editor. `Cancel` cancels the edit and, if the editor is still dirty,
 * undoes through the undo manager given to the constructor. Read-only properties report the
 * dataset type name, whether the platform is AutoCAD, and whether drawing mode applies to the
 * product.
 */
using Syrofen.Drawing.Options.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Options.Application
{
   public class DrawingOptionsUserControlModel : SyrofenUserControlModel
   {
      #region Member Data

      private DrawingOptionsEditorModel m_drawingOptionsEditorModel;
      private IUndoableActionManager m_undomanager;

      #endregion

      #region Constructors

      /// <summary>
      /// Uses the current project's undo manager. `amodel` must be an `IProjectApplicationModel`
      /// with a current project.
      /// </summary>
      public DrawingOptionsUserControlModel( IApplicationModel amodel )
         : this( amodel, ( ( IProjectApplicationModel )amodel ).ProjectManager.CurrentProject.UndoManager )
      {
      }

      public DrawingOptionsUserControlModel( IApplicationModel amodel, IUndoableActionManager aundomanager )
         : base( "DrawingOptionsUserControlModel", amodel )
      {
         m_undomanager = aundomanager;
      }

      #endregion

      #region SyrofenContainerControlModel Protocol
      public override void Cancel()
      {
         // Cancels the edit first and then checks `IsDirty`. An undo runs only when the editor
         // still reports changes after that cancel.
         DrawingOptionsEditorModel.CancelEdit();
         if( DrawingOptionsEditorModel.IsDirty )
            UndoManager.Undo();
      }

      public override void Ok()
      {
         DrawingOptionsEditorModel.Commit();
      }
      #endregion SyrofenContainerControlModel

      #region IDispose
      public override void Dispose()
      {
         // Checks the field rather than the property so that disposing never creates an editor.
         if( m_drawingOptionsEditorModel != null )
            m_drawingOptionsEditorModel.Dispose();
      }
      #endregion

      #region Properties

      public string DomainDataSetTypeName
      {
         get
         {
            return ( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject ).DomainDataSet.DomainDataSetType().Name;
         }
      }

      public DrawingOptionsEditorModel DrawingOptionsEditorModel
      {
         get
         {
            // Built on first access. The editor receives the same undo manager as this model, so
            // its actions and `Cancel`'s undo use one manager.
            if( m_drawingOptionsEditorModel == null )
            {
               // Assumes the application model is a `DomainApplicationModel` whose current project
               // is a `GraphicalDomainProjectBase`. Otherwise the casts throw.
               DrawingOptionsManager dom = new DrawingOptionsManager( ( ( GraphicalDomainProjectBase )( ( DomainApplicationModel )ApplicationModel ).ProjectManager.CurrentProject ).DrawingOptions );

               m_drawingOptionsEditorModel = new DrawingOptionsEditorModel( "DrawingOptions", dom, NumericPresentationManager, DomainApplicationModel.ApplicationEventChannel );
               m_drawingOptionsEditorModel.UndoManager = UndoManager;
            }
            return m_drawingOptionsEditorModel;
         }
      }

      public Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
      {
         get { return ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager; }
      }

      public bool IsAutoCAD
      {
         get { return ( DomainApplicationModel as IMappingApplicationModel ).FeatureManager.PlatformType == PlatformType.AutoCAD; }
      }

      public bool SupportsDrawingMode
      {
         // False only for the two FlowNetMasterWater products.
         get { return ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWater ) && ( ApplicationDescription.HmiProduct != HmiProduct.FlowNetMasterWaterAddIn ); }
      }

      #endregion

      #region Internal Properties

      private IUndoableActionManager UndoManager
      {
         get { return m_undomanager; }
      }

      #endregion


   }
}
