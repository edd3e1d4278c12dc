/*
 * Base editor model for energy cost views that are tied to one scenario rather than to a selected
 * element. Position is fixed at -1, and editing, adding and removing are all disallowed unless a
 * subclass overrides them. Setting ScenarioId raises a position change, so views bound to this
 * model refresh for the new scenario.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsScenarioNonTimeVariantEditorModelBase : DomainElementEditorModelBase
  {
    #region Private Members
    private int m_ScenarioId;
    #endregion

    #region Construction and Destruction
    public EnergyCostsScenarioNonTimeVariantEditorModelBase(string name, int modelingElementType,
                                                            NumericPresentationManager npm, IModelingElementManager manager,
                                                            int currentScenarioId,
                                                            DomainElementEventChannel domainElementEventChannel,
                                                            UndoManager undoManager, IDomainProject domainProject)
      : base(name, modelingElementType, manager, npm, domainElementEventChannel, undoManager, domainProject)
    {
      m_ScenarioId = currentScenarioId;
    }
    #endregion

    #region IModelingElementEditorModel Members
    /// <summary>
    /// -1 means no element is selected; the setter ignores assignments, so nothing outside can move
    /// the position.
    /// </summary>
    public override int Position
    {
      get { return -1; }
      set {  }
    }

    public int ScenarioId
    {
      get { return m_ScenarioId; }
      set
      {
        m_ScenarioId = value;
        // The 0 passed here only signals a change; it does not move Position, which stays fixed in
        // this class.
        OnPositionChanged(0);
      }
    }
    #endregion

    public override bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Adds no fields; subclasses supply their own.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
    }

    protected override string LabelKey
    {
      get
      {
        return string.Empty;
      }
    }
  }
}
