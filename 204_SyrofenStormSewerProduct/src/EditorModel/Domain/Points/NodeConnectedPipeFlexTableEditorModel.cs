/*
 * Wraps an inner table editor model in a FlexTableEditorModel and forwards node-ID lookup, field
 * selectability, row labels and the unfiltered row count to that inner model. Each forwarding
 * member casts the inherited TableEditorModel to a different type. The wrapped model must
 * therefore be a NodeConnectedPipeTableEditorModel that also implements
 * INodeConnectedLinkTableEditorModel and ISelectableTableEditorModel. With any other model, the
 * matching call throws InvalidCastException.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Domain.Points {
  using Syrofen.Domain;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.EditorModel;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.StormSewer;
  using Syrofen.StormSewer.EditorModel.Domain;
  using Syrofen.Support.Library;

  public class NodeConnectedPipeFlexTableEditorModel : FlexTableEditorModel,
                                                       INodeConnectedLinkTableEditorModel,
                                                       ISelectableDomainTableEditorModel,
                                                       ISelectableTableEditorModel {

    /// <summary>
    /// Every argument goes straight to the base constructor. The wrapper holds no state of its own;
    /// the inner model is read back later through TableEditorModel.
    /// </summary>
    public NodeConnectedPipeFlexTableEditorModel( ITableEditorModel tableEditorModel,
                                      FlexTableManagerElement flexTable,
                                      ScenarioEventChannel scenarioEventChannel,
                                      FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
                                      IModelingElementManager manager,
                                      string formTitle,
                                      NumericPresentationManager npm,
                                      UndoManager undoManager,
                                      DomainElementEventChannel domainEventChannel,
                                      Framework.Application.IDomainProject project)
                                         : base( tableEditorModel,
                                                 flexTable,
                                                 scenarioEventChannel,
                                                 flexTableDefinitionEventChannel,
                                                 manager,
                                                 formTitle,
                                                 npm,
                                                 undoManager,
                                                 domainEventChannel, project){

    }

    public Syrofen.Support.Support.HmIDCollection GetNodeIDs(Syrofen.Support.Support.HmIDCollection ids) {
      // Returns whatever collection the inner model builds from the given IDs, with nothing added
      // or removed here.
      return (( INodeConnectedLinkTableEditorModel )TableEditorModel).GetNodeIDs( ids );
    }

    public override bool IsSelectable(IFieldDefinition fd){
        // The base implementation is bypassed, so only the inner model decides whether a field can
        // be selected.
        return ((ISelectableTableEditorModel )TableEditorModel).IsSelectable( fd );
    }

    public override string GetRowLabelAt(int aindex) {
      // Row labels come from the inner model, so they match its row order rather than anything the
      // flex table computes.
      return TableEditorModel.GetRowLabelAt(aindex);
    }

    /// <summary>
    /// Access to methods of the underlying editor model.
    /// </summary>
    public override int UnfilteredCount{
      get{
        // The count is read through the concrete NodeConnectedPipeTableEditorModel type rather
        // than an interface, so this cast is the strictest of the four.
        return (( NodeConnectedPipeTableEditorModel)  TableEditorModel).GetUnfilteredCount();
      }
    }

  }

}
