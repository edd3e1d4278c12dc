/*
 * Adapts the scenario comparison parent form to the storm sewer product. It overrides two factory
 * methods: one supplies the product's own comparison manager and the other supplies a storm sewer
 * record control model for each alternative type. Both constructors pass every argument straight
 * to the base class. The shorter constructor passes null for the comparison manager.
 */
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.StormSewerProduct.Support.ScenarioComparison;
using Syrofen.StormSewer.ScenarioComparison.Application;
namespace Syrofen.StormSewerProduct.Application.ScenarioComparison
{
  public class StormSewerProductScenarioComparisonParentFormModel : ScenarioComparisonParentFormModel
  {
    /// <summary>
    /// Delegates to the full constructor, with null for the scenario comparison manager.
    /// </summary>
    public StormSewerProductScenarioComparisonParentFormModel(IApplicationModel applicationModel, StringCollection engineTypeNames,
                                                              ZoomToElementHandler zoomToElement,
                                                              ISelectionInteraction selectionInteraction,
                                                              ISelectionSetInteraction selectionSetInteraction)
      : this(applicationModel, engineTypeNames, zoomToElement, selectionInteraction, selectionSetInteraction, null)
    {
    }

    public StormSewerProductScenarioComparisonParentFormModel(IApplicationModel applicationModel,
                                                              StringCollection engineTypeNames,
                                                              ZoomToElementHandler zoomToElement,
                                                              ISelectionInteraction selectionInteraction,
                                                              ISelectionSetInteraction selectionSetInteraction,
                                                              IScenarioComparisonManager scenarioComparisonManager)
      : base(applicationModel, engineTypeNames, zoomToElement, selectionInteraction, selectionSetInteraction, scenarioComparisonManager)
    {
    }

    /// <summary>
    /// Each call returns a new storm sewer product comparison manager.
    /// </summary>
    protected override IScenarioComparisonManager NewScenarioComparisonManager()
    {
      return new StormSewerProductScenarioComparisonManager();
    }

    /// <summary>
    /// Builds the record control model for one alternative type of a comparison. It passes on the
    /// form's application model, project, zoom-to-element handler and both selection interactions
    /// under the name "GarvivikAlternativeRecordUserControlModel".
    /// </summary>
    protected override AlternativeRecordUserControlModel NewAlternativeRecordUserControlModel(IScenarioComparison scenarioComparison, IAlternativeType alternativeType)
    {
      return new StormSewerAlternativeRecordUserControlModel("GarvivikAlternativeRecordUserControlModel",
                                                             ApplicationModel, scenarioComparison,
                                                             alternativeType, Project,
                                                             ZoomToElementHandler, SelectionInteraction,
                                                             SelectionSetInteraction);
    }
  }
}
