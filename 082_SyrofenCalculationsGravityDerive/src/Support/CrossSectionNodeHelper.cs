namespace Syrofen.Calculations.GravityDerived.Support
{
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Support.Support;

  /// <summary>
  /// Class that has all the helper methods for the derived 
  /// link calcs on a gravity engine.
  /// </summary>
  public class CrossSectionNodeHelper : LinkHelper
  {

    #region Constructors

    /// <summary>
    /// NodeBased Helper Constructor.
    /// </summary>
    /// <param name="domainDataSet">Current Database</param>
    public CrossSectionNodeHelper(IDomainDataSet domainDataSet)
      : base(domainDataSet)
    { }
    #endregion

    #region Public Methods

    /// <summary>
    /// Obtain the Full Flow Area of a Cross Section. (DNE)
    /// </summary>
    /// <param name="elementID">The element's ID that we need flowarea.</param>
    /// <param name="physID">The current alternative that we need the flow area from.</param>
    /// <param name="scenarioID">The current scenario that we need the flow area from.</param>
    /// <returns>The cross-sectional area(double.NaN)</returns>
    public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
    {
      return double.NaN;
    }

    /// <summary>
    /// Returns the rise of our CrossSection. Trap: Rise of depth, Catalog: Rise, Irregular: Highest Elevation.
    /// </summary>
    /// <param name="elementID">The element's ID that we need flowarea.</param>
    /// <param name="physID">The current alternative that we need the flow area from.</param>
    /// <param name="scenarioID">The current scenario that we need the flow area from.</param>
    /// <returns>Rise value of Cross Section</returns>
    public override double GetLinkRise(int elementID, int physID, int scenarioID)
    {
      double rise = double.NaN;
      ICollectionFieldListManager channelSectionCollectionManager = null;

      // Cross-section type 0 is trapezoidal and 1 is catalog; any other type leaves the rise as
      // NaN.
      int crossSectionType = (int)GetValue(elementID, "CrossSectionType", physID); //get our cross-section type
      CxDataTypeEnum cxDataType = (CxDataTypeEnum)GetValue(elementID, "CxDataType", physID);
      switch (crossSectionType)
      {
        case 0://trapezoidal
          switch (cxDataType)
          {
            case CxDataTypeEnum.TrapizoidalCxType: //Get the depth from the Channel Depth Cross-sectional Parameter.
              rise = (double)GetValue(elementID, "TrapizoidalCxType_CxChannelDepth", physID);
              break;

            case CxDataTypeEnum.GenericCxType://Get the depth from the irregular collection, sorting by the highest to the lowest.
              channelSectionCollectionManager = (ICollectionFieldListManager)GetValue(elementID, "IrregularChannelCollection", physID);
              break;

            default:
              break;
          }
          break;

        case 1://catalog: look into the catalog object to obtain rise of this shape.
          int catalogID = (int)GetValue(elementID, "CatalogCrossSectionType_CatalogConduitID", physID);

          if (catalogID > 0 && this.DataSet.Exists(catalogID))//check our ID
          {
            //Since the rise of the catalog cross section is based on the ConduitShape we select.
            switch ((CatalogConduitShapeEnum)GetValue(catalogID, "CatalogConduitShape", SupportElementType.CatalogConduitElementManager))
            {
              case CatalogConduitShapeEnum.CircularPipe: //Get the diameter of this circular catalog.
                rise = (double)GetValue(catalogID, "CatalogConduitRise", SupportElementType.CatalogConduitElementManager);
                break;

              case CatalogConduitShapeEnum.IrregularChannel: //Obtain the irregular section data caching while saving.
                channelSectionCollectionManager = (ICollectionFieldListManager)GetValue(catalogID, "IrregularChannelCollection", SupportElementType.CatalogConduitElementManager);
                break;
            }
          }
          break;

        default:
          break;
      }

      // Check irregular section to obtain the rise from the irregular data
      if (double.IsNaN(rise) && channelSectionCollectionManager != null && channelSectionCollectionManager.Count > 0)
      {
        IField elevationField = channelSectionCollectionManager.Field("IrregularChannelCollection_Elevation");

        // Use ID order here.
        //
        SortContextCollection sortContext = new SortContextCollection();

        // A descending sort makes element 0 the highest elevation, which is taken as the rise.
        sortContext.Add(elevationField, SortOrder.Descending);

        // Select elements using sorted context.
        //
        HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)channelSectionCollectionManager).SelectElementIDs(sortContext, new FilterContextCollection());

        rise = (double)elevationField.GetValue(idCollection[0]);
      }

      return rise;
    }
    #endregion

    /// <summary>
    /// Returns the fields required for the derived link calcs.
    /// </summary>
    protected override void InitializeFields()
    {
      AddField("CxDataType", AlternativeType.PhysicalAlternative, LinkType);
      AddField("CrossSectionType", AlternativeType.PhysicalAlternative, LinkType);
      AddField("TrapizoidalCxType_CxChannelDepth", AlternativeType.PhysicalAlternative, LinkType);
      AddField("IrregularChannelCollection", AlternativeType.PhysicalAlternative, LinkType);
      AddField("CatalogCrossSectionType_CatalogConduitID", AlternativeType.PhysicalAlternative, LinkType);
    }

    #region Protected/Private Properties

    /// <summary>
    /// Returns the CrossSection Element Type
    /// </summary>
    protected override DomainElementType LinkType
    {
      get
      {
        return DomainElementType.CrossSectionNodeElementManager;
      }
    }

    #endregion
  }
}
