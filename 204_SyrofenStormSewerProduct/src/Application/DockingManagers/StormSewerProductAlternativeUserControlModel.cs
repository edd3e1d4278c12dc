/*
 * Supplies the storm sewer product's alternatives panel model, which decides which editor form
 * opens for an alternative tree node. When a record-table form is requested, it turns the node's
 * identifier into an alternative through the tree's alternative manager. Hydrologic alternatives
 * get a dedicated hydrology editor, and every other type gets the product's generic record-table
 * form. Both forms receive the same parent form, map and selection services given at construction.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Application.DockingManagers;
using Syrofen.StormSewer.Application.Alternatives;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
 ///<summary>
 ///   Class to manage the Storm alternative tree view and associated editors
 ///</summary>
 public class StormSewerProductAlternativeUserControlModel : StormSewerAlternativesUserControlModelBase
 {
  /// <summary>
  /// All six services go straight to the base constructor and nothing is stored here. The forms
  /// built later read them back through base properties such as ParentFormUIModel and
  /// FeatureManager.
  /// </summary>
  public StormSewerProductAlternativeUserControlModel (IParentFormUIModel parentFormUIModel,
                                                       IDomainApplicationModel application,
                                                       ZoomToElementHandler zoomToElement,
                                                       Mapping.Support.IFeatureManager featureManager,
                                                       ISelectionInteraction selectionInteraction,
                                                       ISelectionSetInteraction selectionSetInteraction) :
     base (parentFormUIModel, application, zoomToElement, featureManager, selectionInteraction, selectionSetInteraction)
  {
  }

  /// <summary>
  /// Overriden to hold off on errors until full warning resolution implementation.
  /// </summary>
  public override void ShowWarning (string astringMessage)
  {
  } // ShowWarning

  public override AlternativeRecordTableFormModelBase NewAlternativeRecordTableFormModel(AlternativesTreeEditorModel treeEditorModel, ITreeNodeModel treeNodeModel)
  {
   // The node identifier is cast to int and used as the alternative's element ID. The cast to
   // IAlternative assumes the manager returns an alternative for every node this form is requested
   // for.
   IAlternative alternative = ((IAlternative)(treeEditorModel.AlternativeManager.Element((int)treeNodeModel.Identifier)));

   // Only hydrologic alternatives get the dedicated editor with the fixed label "Hydrologic".
   // Every other type falls to the generic form, titled with the alternative type's Name.
   if (alternative.AlternativeTypeID == (int)AlternativeType.HydrologicAlternative)
    return new StormSewer.Application.Alternatives.HydrologyAlternativeEditorFormModel(ParentFormUIModel, treeEditorModel, treeNodeModel, "Hydrologic", ApplicationModel, FeatureManager, ZoomToElementHandler, SelectionInteraction, SelectionSetInteraction);
 
   else
    //Return default for hydraulics
    return new StormSewerProductAlternativeRecordTableFormModel (ParentFormUIModel, treeEditorModel, treeNodeModel, alternative.AlternativeType().Name, ApplicationModel, FeatureManager, ZoomToElementHandler, SelectionInteraction, SelectionSetInteraction);

  }
 } // class
}
