/*
 * Form model for the GIS ID flex table. Both constructors pass their arguments through to
 * FlexTableFormModel and add fixed flags. The overload with a duration field name passes false,
 * false, true, where DeletedGISIDFlexTableFormModel passes false, true, false. Extended period
 * simulation is always reported as unsupported.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Application.Tools.GIS
{
  public class GISIDFlexTableFormModel : FlexTableFormModel
  {
    /// <summary>
    /// Forwards every argument and inserts a single false just before flexTableElement.
    /// </summary>
    public GISIDFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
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
    /// Forwards the duration field name with the flags false, false, true in that order.
    /// </summary>
    public GISIDFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
      FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
      ISelectionSetInteraction aselectionSetInteraction,
      string ahelpId,
      ISelectionInteraction selectionInteraction, string durationFieldName,
      FlexTableManagerElement flexTableElement)
      : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, 
      ahelpId, selectionInteraction, durationFieldName, false, false, true, flexTableElement)
    {
    }

    /// <summary>
    /// irrespective of base class, GIS_ID table does not support extended period simulation
    /// </summary>
    public override bool SupportsEPS
    {
      // Returns false in every case, whichever constructor was used.
      get { return false; }
    }
  }
}
