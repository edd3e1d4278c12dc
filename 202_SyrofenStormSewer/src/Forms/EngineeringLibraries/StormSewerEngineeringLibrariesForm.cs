using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.EngineeringLibraries
{
   /// <summary>
   /// Storm sewer variant of the engineering libraries form. The overloads that build a form model
   /// cast the application model to GraphicalApplicationModel and its EditorFormModelFactory to
   /// StormSewerEditorFormModelFactory, so any other implementation throws InvalidCastException.
   /// The single-name overloads wrap the name in a one-element array, and the overload without node
   /// types passes an empty array, so no tree node is preselected. The overload without the batch
   /// import flag skips the casts and goes straight to the base constructor.
   /// </summary>
   public class StormSewerEngineeringLibrariesForm : EngineeringLibrariesForm
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>
      /// <param name="aformmodel">The aformmodel.</param>
      public StormSewerEngineeringLibrariesForm(SyrofenFormModel aformmodel)
         : base(aformmodel)
      {
      }

      /// <summary>
      /// Passes refreshLibraries unchanged to the base constructor; this class adds no handling of
      /// its own for it.
      /// </summary>
      public StormSewerEngineeringLibrariesForm(SyrofenFormModel aformmodel, bool refreshLibraries)
         : base(aformmodel, refreshLibraries)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>
      /// <param name="applicationModel">The application model.</param>    
      /// <param name="supportsBatchLibraryImport">True if supports batch library import.</param>
      public StormSewerEngineeringLibrariesForm(IApplicationModel applicationModel, bool supportsBatchLibraryImport)
         :
         this(applicationModel, false, null, supportsBatchLibraryImport)
      {

      }

      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>
      /// <param name="applicationModel">The application model.</param>
      /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
      /// <param name="engineeringLibraryTypeName">Name of the engineering library type.</param>
      /// <param name="supportsBatchLibraryImport">True if supports batch library import.</param>
      public StormSewerEngineeringLibrariesForm(IApplicationModel applicationModel, bool isReadOnly, string engineeringLibraryTypeName, bool supportsBatchLibraryImport)
         :
         this(applicationModel, isReadOnly, engineeringLibraryTypeName, new EngineeringLibraryExplorerTreeNodeType[0], supportsBatchLibraryImport)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>
      /// <param name="applicationModel">The application model.</param>
      /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
      /// <param name="engineeringLibraryTypeNames">An array of engineering library type names.  Examples of possible 
      /// engineering library type names are "StormSewerInletLibrary".</param>
      /// <param name="nodeTypesToSelect">Engineering library node types to select in the library explorer tree view.</param>      
      /// <param name="supportsBatchLibraryImport">True if supports batch library import.</param>      
      public StormSewerEngineeringLibrariesForm
         (
         IApplicationModel applicationModel,
         bool isReadOnly,
         string[] engineeringLibraryTypeNames,
         EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect,
         bool supportsBatchLibraryImport
         )
         :
         this(((StormSewerEditorFormModelFactory)((GraphicalApplicationModel)applicationModel).EditorFormModelFactory).NewEngineeringLibraryEditorFormModel(isReadOnly, nodeTypesToSelect, engineeringLibraryTypeNames, supportsBatchLibraryImport))
      {

      }

      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>
      /// <param name="applicationModel">The application model.</param>
      /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
      /// <param name="engineeringLibraryTypeName">An engineering library type name.  Example of possible 
      /// engineering library type names are "StormSewerInletLibrary" or "StormSewerStructureLibrary.</param>
      /// <param name="nodeTypesToSelect">Engineering library node types to select in the library explorer tree view.</param>      
      /// <param name="supportsBatchLibraryImport">True if supports batch library import.</param>
      public StormSewerEngineeringLibrariesForm
         (
         IApplicationModel applicationModel,
         bool isReadOnly,
         string engineeringLibraryTypeName,
         EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect,
         bool supportsBatchLibraryImport
         )
         :
         this(((StormSewerEditorFormModelFactory)((GraphicalApplicationModel)applicationModel).EditorFormModelFactory).NewEngineeringLibraryEditorFormModel(isReadOnly, nodeTypesToSelect, new string[] { engineeringLibraryTypeName }, supportsBatchLibraryImport))
      { }

      /// <summary>
      /// Initializes a new instance of the <see cref="StormSewerEngineeringLibrariesForm"/> class.
      /// </summary>      
      /// <param name="applicationModel">The application model.</param>
      /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
      /// <param name="engineeringLibraryTypeName">An engineering library type name.  Example of possible 
      /// engineering library type names are "StormSewerInletLibrary" or "StormSewerStructureLibrary.</param>
      /// <param name="nodeTypesToSelect">Engineering library node types to select in the library explorer tree view.</param>      
      public StormSewerEngineeringLibrariesForm
         (
         IApplicationModel applicationModel,
         bool isReadOnly,
         string engineeringLibraryTypeName,
         EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect
         )
         :
         base(applicationModel, isReadOnly, engineeringLibraryTypeName, nodeTypesToSelect)
      {
      }

      /// <summary>
      /// Initializes the events.
      /// </summary>
      protected override void InitializeEvents()
      {
         // Must stay paired with the removal in DisposeEvents so the handler does not keep firing
         // on this form after disposal.
         propertyGridControl.ItemsChanged += new ItemsChangedEventHandler(propertyGridControl_ItemsChanged);
      }

      /// <summary>
      /// Disposes the events.
      /// </summary>
      protected override void DisposeEvents()
      {
         // A new delegate instance still removes the earlier subscription, because delegates
         // compare equal when they have the same target and method.
         propertyGridControl.ItemsChanged -= new ItemsChangedEventHandler(propertyGridControl_ItemsChanged);
      }

      /// <summary>
      /// This updates the property grid when a refresh occurs.
      /// </summary>
      private void propertyGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         // Only refresh notifications trigger a redraw; all other change types are left to the
         // base form.
         if (e.ItemChangeType == ItemChangeType.ItemsReset)
         {
            // Redraws the grid so it shows the refreshed items.
            propertyGridControl.Refresh();
         }
      }
   }
}
