/*
 * Supplies tap node invert elevations to the InRoads export from one of two sources, chosen when
 * the fields are initialized. InitializeFields asks the gravity-derived engine whether it has
 * persisted tap data for the active scenario. If it does, the connection elevation result field is
 * registered; if not, a data loader factory is built for that scenario. GetInvertValue then reads
 * from whichever source was chosen, so InitializeFields must run before it.
 */
using Syrofen.Calculations.GravityDerived;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.StormSewer.Support.InRoads
{
  public class TapNodeDataProcessor : InRoadsNodeProcessor
  {

    /// <summary>
    /// Set once in InitializeFields, this flag decides which source GetInvertValue reads from.
    /// </summary>
    private bool _HasPersistedResults;
    /// <summary>
    /// Created only when no persisted results exist, so it is null on the result-field path.
    /// </summary>
    private DataLoaderFactory _DataLoaderFactory;

    public TapNodeDataProcessor(IDomainDataSet dataSet, InRoadsUnits units)
      : base(dataSet, units)
    { }

    /// <summary>
    /// Returns invertElevation of the node
    /// </summary>
    /// <returns>double</returns>
    public override double GetInvertValue(
      int elementID)
    {
      if (_HasPersistedResults)
      {
        return (double)GetValue("TapNodeDerivedResults_ConnectionElevation", elementID);
      }
      // Loads the single tap element from the scenario that was active when the factory was built,
      // not necessarily the current one.
      return _DataLoaderFactory.GetTapNodeDataLoader().GetElement(elementID).Elevation;
      
    }

    protected override int DomainElementRefType()
    {
      return 26;
    }

    protected override void InitializeFields(
      bool useUdx)
    {

      _HasPersistedResults = HasPersistedResults();

      if (_HasPersistedResults)
      {
        AddResultField("TapNodeDerivedResults_ConnectionElevation", "TapNodeDerivedResults", "GravityDerivedEngine");
      }
      else
      {
        // Captures the active scenario once, so later scenario changes do not affect this loader.
        int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;

        _DataLoaderFactory = new DataLoaderFactory(
          DomainDataSet, scenarioId, LoaderReadMethod.Single);

      }
    }

    private bool HasPersistedResults()
    {
      int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
      GravityDerivedNumericalEngine engine =
        DomainDataSet.NumericalEngine("GravityDerivedEngine") as GravityDerivedNumericalEngine;
      return engine.HasPersistedTapDataForScenario(scenarioId);
    }

    private double GetTapElevationOnTheFly(int tapID)
    {
      ElementDataLoaderBase<ITapNodeData> tapNodeLoader = _DataLoaderFactory.GetTapNodeDataLoader();
      ITapNodeData tapNode = tapNodeLoader.GetElement(tapID);
      return tapNode.Elevation;
    }

    private void InitializeDataLoaderFactory()
    {
      int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;

      _DataLoaderFactory = new DataLoaderFactory(
        DomainDataSet, scenarioId, LoaderReadMethod.Single);
    }

  }
}
