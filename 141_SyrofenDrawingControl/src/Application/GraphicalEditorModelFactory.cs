/*
 * Builds editor models for graphical products, in particular the property grid editor models for
 * docked panels. PropertyGridEditorModelFor maps each DockingManagerType to one protected virtual
 * hook and passes the id and extra arguments on unchanged. Every hook except the named-views one
 * returns null, so a subclass enables a panel's property grid by overriding its hook. Types with
 * no case, and hooks left at their default, give callers null. The parent form UI model is exposed
 * only through a cast to IGraphicalParentFormUIModel.
 */
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
   public abstract partial class GraphicalEditorModelFactory : SyrofenEditorModelFactory
   {
      public GraphicalEditorModelFactory( IDomainApplicationModel domainApplicationModel )
         : base( domainApplicationModel )
      {
      }
      
      public IGraphicalParentFormUIModel GraphicalParentFormUIModel
      {
         get
         {
            // Null when the inherited ParentFormUIModel is unset or does not implement
            // IGraphicalParentFormUIModel.
            return ParentFormUIModel as IGraphicalParentFormUIModel;
         }
      }

      /// <summary>
      /// Creates an instance of an <see cref="IPropertyGridEditorModel"/> for the <see cref="GraphicalApplications"/>.
      /// </summary>
      /// <param name="dockingManagerType">The docking type  Scenario, Alternative, CalculationOptions,etc 
      /// that is found in <see cref="DockingManagerType"/>.
      /// </param>
      /// <param name="id">The id of the element whose parents has the docking type listed above.</param>
      /// <returns>An <see cref="IPropertyGridEditorModel"/> for <see cref="GraphicalApplications"/>.</returns>
      public override IPropertyGridEditorModel PropertyGridEditorModelFor( DockingManagerType dockingManagerType, int id, params object[] additionalParameters )
      {
         // Dispatches on the docking type. Because additionalParameters is a params array, a call
         // with no extra arguments passes an empty array rather than null.
         switch( dockingManagerType )
         {
            case DockingManagerType.Scenario:
               return NewScenarioPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Alternative:
               return NewAlternativePropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.CalculationOptions:
               return NewCalculationOptionsPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.BackgroundLayers:
               return NewBackgroundLayerPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Contour:
               return NewContourPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.DrawingNavigator:
               return NewNetworkNavigatorPropertyGridEditorModel( id, additionalParameters );
            // HydrantFlowCurveResults and HydrantFlowCurve both go to the same hook, so one
            // override serves both panels.
            case DockingManagerType.HydrantFlowCurveResults:
               return NewHydrantFlowCurvePropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Graphs:
               return NewGraphPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.HydrantFlowCurve:
               return NewHydrantFlowCurvePropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.NamedViews:
               return NewNamedViewsPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Profiles:
               return NewProfilesPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Prototypes:
               return NewPrototypesPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.Queries:
               return NewQueriesPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.SelectionSets:
               return NewSelectionSetsPropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.SystemHeadCurve:
               return NewSystemHeadCurvePropertyGridEditorModel( id, additionalParameters );
            case DockingManagerType.TotalizingFlowMeter:
               return NewTotalizingFlowMeterPropertyGridEditorModel( id, additionalParameters );
            // Docking types not listed here yield null without calling any hook.
            default:
               return null;
         }
      }


      #region Calculation Options
      /// <summary>
      /// The dispatched calculation options hook takes the extra arguments and returns null by
      /// default. The public id-only overload below is abstract and is not called from this switch.
      /// </summary>
      protected virtual IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      public abstract IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel( int id );

      /// <summary>
      /// Abstract, so every concrete product must supply a compute center calculation options
      /// model.
      /// </summary>
      public abstract IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel ();
      #endregion Calculation Options

      /// <summary>
      /// Each remaining hook returns null until a subclass overrides it, so
      /// PropertyGridEditorModelFor returns null for that docking type.
      /// </summary>
      protected virtual IPropertyGridEditorModel NewScenarioPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewAlternativePropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewBackgroundLayerPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewContourPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewNetworkNavigatorPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewGraphPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }
 
      protected virtual IPropertyGridEditorModel NewHydrantFlowCurvePropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewNamedViewsPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         // The only hook with a body. It expects additionalParameters[0] to be an
         // IObjectListManager and [1] to be a NumericPresentationManager. Called as
         // PropertyGridEditorModelFor( DockingManagerType.NamedViews, 7 ), the array is empty and
         // indexing throws IndexOutOfRangeException; arguments of other types throw
         // InvalidCastException.
         return new NamedViewElementPropertyGridEditorModel( ( IObjectListManager )additionalParameters[0], ( NumericPresentationManager )additionalParameters[1], id );
      }

      protected virtual IPropertyGridEditorModel NewProfilesPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewPrototypesPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewQueriesPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewSelectionSetsPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewSystemHeadCurvePropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }

      protected virtual IPropertyGridEditorModel NewTotalizingFlowMeterPropertyGridEditorModel( int id, object[] additionalParameters )
      {
         return null;
      }
   }
}
