/*
 * Form model for a flex table of deleted GIS IDs. Its two constructors pass their arguments
 * unchanged to FlexTableFormModel and add fixed boolean flags, one form with a duration field name
 * and one without. It reports no extended period simulation support.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Application.Tools.GIS
{
  /// <summary>
  /// Form Model class for the DeletedGISIDTable
  /// </summary>
  public class DeletedGISIDFlexTableFormModel : FlexTableFormModel
  {
    /// <summary>
    /// Forwards every argument and inserts false just before flexTableElement.
    /// </summary>
    public DeletedGISIDFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
      FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
      ISelectionSetInteraction aselectionSetInteraction,
      string ahelpId, 
      ISelectionInteraction selectionInteraction,
      FlexTableManagerElement flexTableElement)
      : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, 
          selectionInteraction, false, flexTableElement)
    {
    }

    /// <summary>
    /// With a duration field name it passes the flags false, true, false. GISIDFlexTableFormModel
    /// passes false, false, true in the same place.
    /// </summary>
    public DeletedGISIDFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
      FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
      ISelectionSetInteraction aselectionSetInteraction,
      string ahelpId,
      ISelectionInteraction selectionInteraction,
      string durationFieldName,
      FlexTableManagerElement flexTableElement)
      : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, 
          selectionInteraction, durationFieldName, false, true, false, flexTableElement)
    {
    }

    /// <summary>
    /// Indicates if the table supports EPS (Extended Period Simulation)
    /// </summary>
    public override bool SupportsEPS
    {
      // Returns false even when a duration field name was supplied.
      get { return false; }
    }
  }
}
