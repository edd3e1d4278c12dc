using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
  ///<summary>
  ///   Class to manage display and editing for storm product calculation options.
  ///</summary>
 public class StormSewerProductCalculationOptionsUserControlModel : CalculationOptionsManagerTreeViewUserControlModel
 {    
  /// <summary>
  /// Adds no state of its own; all option data comes from the base tree model.
  /// </summary>
  public StormSewerProductCalculationOptionsUserControlModel (IDomainApplicationModel application) : base(application)
  {
  }

  /// <summary>
  /// Using the type to find the editor model
  /// </summary>
  public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
  {
   // Selected node exists and is a valid domain node?
   if (CalculationOptionsManagerTreeViewEditorModel.SelectedNodeModel == null)
   {
    // With nothing selected there is no editor to show, so the property grid gets null.
    return null;
   }
   // The cast assumes every node in this tree derives from the calculation options node model
   // base; any other node type throws here.
   CalculationOptionsTreeNodeModelBase optionsNodeModel = (CalculationOptionsTreeNodeModelBase)CalculationOptionsManagerTreeViewEditorModel.SelectedNodeModel;
   int identifier = (int)optionsNodeModel.Identifier;
   // Only nodes with a positive identifier and a parent get an editor; a root or grouping node
   // fails one of these tests and yields null.
   if (identifier > 0 && optionsNodeModel.Parent != null)
   {    
    // The factory cast requires the application's editor model factory to be the storm product
    // factory.
    return ((StormSewerProductEditorModelFactory)((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewCalculationOptionsPropertyGridEditorModel(identifier);
   }
   return null;
  } // GetActiveSelectionEditorModel

  /// <summary>
  /// Project events need no handling here, so these overrides stay empty.
  /// </summary>
  public override void HandleProjectOpened(ProjectEventArgs e)
  {
   //Nothing to do at this time
  }

  public override void HandleProjectChanged(ProjectEventArgs e)
  {
   //Nothing to do at this time
  }

  public override void HandleProjectClosed(ProjectEventArgs e)
  {
   //Nothing to do at this time
  }
 } // class
}
