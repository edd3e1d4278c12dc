/*
 * Adds a scenario as an undoable action. After the base tree-element add creates the element, the
 * new scenario's alternatives and calculation options are initialized from the domain data set's
 * type lists. Once the do, redo or undo succeeds, the matching scenario change is announced on the
 * scenario event channel.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.EditorModel
{
  public class UndoableScenarioElementAddAction : UndoableTreeElementAddAction
  {
    private ScenarioEventChannel m_scenarioEventChannel;

    //Do we need this?
    private const int BaseParentID = 0;


    public UndoableScenarioElementAddAction(int elementTypeID,
                                            IModelingElementManager amanager,
                                            DomainElementEventChannel domainEventChannel,
                                            IDomainProject project,
                                            ScenarioEventChannel scenarioEventChannel,
                                            string label,
                                            int parentid)
      : base(elementTypeID, amanager, domainEventChannel, project, label, parentid)
    {
      m_scenarioEventChannel = scenarioEventChannel;
    }

    /// <summary>
    /// The base add must run first, because the element is then read back by the ID that add
    /// recorded.
    /// </summary>
    protected override void DoActionBasic()
    {
      base.DoActionBasic();
      IScenario scenario = (IScenario)m_manager.Element(m_elementid);
      InheritParentAlternatives(scenario);
    }

    protected override void DoSucceeded()
    {
      base.DoSucceeded();
      // Do and redo announce the scenario as Added, and undo announces it as Deleted. Other states
      // send nothing.
      switch (m_undoActionState)
      {
        case UndoableActionBase.UndoableActionState.DoingAction:
        case UndoableActionBase.UndoableActionState.RedoingAction:
          m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Added, m_elementid);
          break;
        case UndoableActionBase.UndoableActionState.UndoingAction:
          m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Deleted, m_elementid);
          break;
      }
    }

    private bool IsBaseScenario(IScenario ascenario)
    {
      return (ascenario.ParentID == BaseParentID);
    }

    private void InheritParentAlternatives(IScenario scenario)
    {
      // Requires at least one base element to exist, since index 0 is read unconditionally.
      IScenario baseScenario = (IScenario)((ITreeElementManager)m_manager).BaseElements()[0];
      AlternativeTypeCollection alternativeTypes = m_manager.DomainDataSet.DomainDataSetType().AlternativeTypes();
      for (int i = 0; i < alternativeTypes.Count; i++)
      {
        // Child scenarios inherit each alternative from their parent. A base scenario instead
        // copies the alternative IDs of the first base element.
        if (!IsBaseScenario(scenario))
        {
          scenario.MakeAlternativeInherited(alternativeTypes[i].Id);
        }
        else
          scenario.AlternativeID(alternativeTypes[i].Id, baseScenario.AlternativeID(alternativeTypes[i].Id));
      }
      NumericalEngineTypeCollection calculationTypes = m_manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
      for (int i = 0; i < calculationTypes.Count; i++)
      {
        if (!IsBaseScenario(scenario))
        {
          scenario.MakeCalculationOptionsInherited(calculationTypes[i].Name);
        }
        else
          scenario.CalculationOptionsID(calculationTypes[i].Name, baseScenario.CalculationOptionsID(calculationTypes[i].Name));
      }
      //This is to set the default scenario type for a new scenario
      if (calculationTypes.Count == 1)
      {
        scenario.SetActiveNumericalEngineTypeName(calculationTypes[0].Name);
      }
    }

  }
}
