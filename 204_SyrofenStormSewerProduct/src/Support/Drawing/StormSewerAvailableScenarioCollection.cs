/*
 * Keeps the list of scenarios offered to drawing views and builds each entry as a StormCAD-style
 * or a StormSewer-style available scenario, depending on the product passed to the constructor;
 * both kinds receive the scenario, the project's numeric presentation manager and a delegate that
 * reports whether a project is open.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
  public class StormSewerAvailableScenarioCollection : AvailableScenarioCollectionBase
  {
    public StormSewerAvailableScenarioCollection(IProjectEventChannel projectEventChannel, ScenarioEventChannel scenarioEventChannel, HmiProductBeta product) :
      base(projectEventChannel, scenarioEventChannel)
    {
      Product = product;
    }

    protected override IAvailableScenario NewAvailableScenario(IScenario scenario)
    {
      // The product is fixed at construction, so every entry built by one collection is of the
      // same kind.
      if (Product == HmiProductBeta.StormCAD)
      {
        return new StormCADAvailableScenario(scenario, DomainProject.NumericPresentationManager,
                                             new IsProjectOpenDelegate(IsProjectOpened));
      }
      else
      {
        return new StormSewerAvailableScenario(scenario, DomainProject.NumericPresentationManager,
                                               new IsProjectOpenDelegate(IsProjectOpened));
      }
    }

    #region Properties
    /// <summary>
    /// Gets and sets whether the scenario is running storm or sewer.
    /// </summary>
    private HmiProductBeta Product
    {
      get;
      set;
    }
    #endregion
  }

}
