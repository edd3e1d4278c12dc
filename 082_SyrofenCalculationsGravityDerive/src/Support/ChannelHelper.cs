namespace Syrofen.Calculations.GravityDerived.Support
{
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Support.Support;

  /// <summary>
  /// Class that has all the helper methods for the derived link calcs on a gravity engine.
  /// </summary>
  public class ChannelHelper : LinkHelper
  {
    #region Member Variables

    // Member variables to read data from connected cross section element
    //
    private CrossSectionNodeHelper _crossSectionHelper;
    private HeadwallNodeHelper _headwallHelper;

    #endregion
    #region Constructors

    /// <summary>
    /// NodeBased Helper Constructor.
    /// </summary>
    /// <param name="dataSet">Current Domain Data Set</param>
    public ChannelHelper(IDomainDataSet dataSet) : base(dataSet)
    {
      _crossSectionHelper = new CrossSectionNodeHelper(dataSet);
      _headwallHelper = new HeadwallNodeHelper(dataSet);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// A channel has no rise of its own, so it borrows the rise of a connected cross-section or
    /// headwall node, trying the start node before the stop node.
    /// </summary>
    public override double GetLinkRise(int elementID, int physID, int scenarioID)
    {
      double rise = double.NaN;
      IScenario scenario = DataSet.ScenarioManager.Element(scenarioID) as Syrofen.Domain.IScenario;

      // Look for start node currently being selected in the #topology alternative
      //
      bool isCrossSectionConnectedInTopology = false;
      IField crossSectionConnectedToChannelField = null;
      // Node IDs are read under the scenario's topology alternative so the end nodes match the
      // current network layout.
      int currentTopologyAlternativeId = scenario.AlternativeID("HMIDataSetTopology");

      int startNodeId = (int)GetValue(elementID, "HMITopologyStartNodeID", currentTopologyAlternativeId);
      int startNodeType = DataSet.DomainElementTypeID(startNodeId);

      if (startNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
      {
        crossSectionConnectedToChannelField = DataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager).DomainElementField("Physical_CrossSectionHasCrossSection", "Physical");
      }
      else if (startNodeType == (int)DomainElementType.Headwall)
      {
        crossSectionConnectedToChannelField = DataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
      }

      // Only cross-section and headwall nodes have a has-cross-section flag; any other node type
      // counts as not connected.
      if (crossSectionConnectedToChannelField != null)
      {
        isCrossSectionConnectedInTopology = (bool)crossSectionConnectedToChannelField.GetValue(startNodeId);
      }

      // The stop node is tried only when the start node gives no connected cross-section; if
      // neither does, the rise stays NaN.
      if (startNodeId > 0 &&
          (startNodeType == (int)DomainElementType.CrossSectionNodeElementManager ||
           startNodeType == (int)DomainElementType.Headwall) &&
          isCrossSectionConnectedInTopology)
      {
        if (startNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
        {
          rise = CrossSectionHelper.GetLinkRise(startNodeId, physID, scenarioID);
        }
        else
        {
          // A headwall node's rise comes from the headwall helper's GetLinkRise.
          rise = HeadwallHelper.GetLinkRise(startNodeId, physID, scenarioID);
        }
      }
      else
      {
        // Look for stop node currently being selected in the #topology alternative
        //
        bool isCrossSectionConnectedInTopology2 = false;
        IField crossSectionConnectedToChannelField2 = null;

        int stopNodeId = (int)GetValue(elementID, "HMITopologyStopNodeID", currentTopologyAlternativeId);
        int stopNodeType = DataSet.DomainElementTypeID(stopNodeId);

        if (stopNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
        {
          crossSectionConnectedToChannelField2 = DataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager).DomainElementField("Physical_CrossSectionHasCrossSection", "Physical");
        }
        else if (stopNodeType == (int)DomainElementType.Headwall)
        {
          crossSectionConnectedToChannelField2 = DataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
        }

        if (crossSectionConnectedToChannelField2 != null)
        {
          isCrossSectionConnectedInTopology2 = (bool)crossSectionConnectedToChannelField2.GetValue(stopNodeId);
        }

        if (stopNodeId > 0 &&
            (stopNodeType == (int)DomainElementType.CrossSectionNodeElementManager ||
             stopNodeType == (int)DomainElementType.Headwall) &&
             isCrossSectionConnectedInTopology2)
        {
          if (stopNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
          {
            rise = CrossSectionHelper.GetLinkRise(stopNodeId, physID, scenarioID);
          }
          else
          {
            rise = HeadwallHelper.GetLinkRise(stopNodeId, physID, scenarioID);
          }
        }
      }
      return rise;
    }

    /// <summary>
    /// Obtains the Full Flow Area of a Channel. (DNE)
    /// </summary>
    /// <param name="elementID">The element's ID that we need flowarea.</param>
    /// <param name="physID">The current alternative that we need the flow area from.</param>
    /// <param name="scenarioID">The current scenario that we need the flow area from.</param>
    /// <returns>The cross-sectional area(double.NaN)</returns>
    public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
    {
      return double.NaN;
    }
    #endregion

    #region Protected/Private Properties

    /// <summary>
    /// Returns the Channel Element Type
    /// </summary>
    protected override DomainElementType LinkType
    {
      get
      {
        return DomainElementType.ChannelElementManager;
      }
    }

    /// <summary>
    /// Gets the CrossSectionHelper property.
    /// </summary>
    private CrossSectionNodeHelper CrossSectionHelper
    {
      get
      {
        return _crossSectionHelper;
      }
    }


    /// <summary>
    /// Gets HeadwallHelper helper
    /// </summary>
    private HeadwallNodeHelper HeadwallHelper
    {
      get
      {
        return _headwallHelper;
      }
    }

    #endregion
  }
}
