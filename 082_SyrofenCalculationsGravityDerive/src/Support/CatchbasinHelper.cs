namespace Syrofen.Calculations.GravityDerived.Support
{
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Support;
  using Syrofen.Support.Support;

  /// <summary>
  /// Class that has all the helper methods for the derived link calcs on a storm engine.
  /// </summary>
  public class CatchbasinHelper : LinkHelper
  {
    #region Constructors

    /// <summary>
    /// NodeBased Helper Constructor.
    /// </summary>
    /// <param name="domainDataSet">Current Database</param>
    public CatchbasinHelper(IDomainDataSet domainDataSet) : base(domainDataSet){}
    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the Catchbasin Full Flow Area: DNE (does not exist).
    /// </summary>
    /// <param name="elementID">The element's ID that we need flowarea.</param>
    /// <param name="physID">The current alternative that we need the flow area from.</param>
    /// <param name="scenarioID">The current scenario that we need the flow area from.</param>
    /// <returns>Non-Existent(NaN)</returns>
    public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
    {
      return double.NaN;
    }

    /// <summary>
    /// Returns the Catchbasin Link Rise: varies based on Geometry.
    /// </summary>
    /// <param name="elementID">The element's ID that we need flowarea.</param>
    /// <param name="physID">The current alternative that we need the flow area from.</param>
    /// <param name="scenarioID">The current scenario that we need the flow area from.</param>
    /// <returns>Int depending on: Gutter Depth or Highest elevation on irregular geometry.</returns>
    public override double GetLinkRise(int elementID, int physID, int scenarioID)
    {
      double rise = double.NaN;
      // Both casts assume the stored values are the listed enum types; a null here throws.
      GutterLinkGutterType gutterType = (GutterLinkGutterType)GetValue(elementID, "InletGutterType", physID);
      GutterShapeTypeEnum gutterShapeType = (GutterShapeTypeEnum)GetValue(elementID, "GutterShape", physID);
      ICollectionFieldListManager irregularManager = null;
      IUnitizedField unitField = null;

      switch (gutterType)
      {
        case GutterLinkGutterType.UserDefined://Use the geometry shape of the catchbasin and obtain the rise
          switch (gutterShapeType)
          {
            case GutterShapeTypeEnum.IrregularGutter:
              irregularManager = (ICollectionFieldListManager)GetValue(elementID, "IrregularGutterCrossSection", physID);
              break;
            case GutterShapeTypeEnum.ParabolicGutter:
              unitField = GetField("ParabolicGutterType_Height") as IUnitizedField;
              break;
            default:
              unitField = GetField("Physical_MaximumGutterDepth") as IUnitizedField;
              break;
          }
          break;

        case GutterLinkGutterType.CatalogGutter: //Use the catalog cross section we associate this catchbasin with to get our rise
          int catalogID = (int)GetValue(elementID, "CatalogGutterType_CatalogGutterID", physID);
          // The catalog ID is used only when it is positive and exists in the data set; otherwise
          // the rise stays NaN.
          if (catalogID > 0 && this.DataSet.Exists(catalogID))//check our ID
          {
            switch (gutterShapeType) //use the catchbasin gutter shape type
            {
              case GutterShapeTypeEnum.IrregularGutter: //Obtain the irregular section data caching while saving.
                // The irregular section comes from the catalog element, but parabolic and depth
                // fields are still read from the catchbasin itself.
                irregularManager = (ICollectionFieldListManager)GetValue(catalogID, "IrregularGutterCrossSection", SupportElementType.CatalogGutter);
                break;
              case GutterShapeTypeEnum.ParabolicGutter:
                unitField = GetField("ParabolicGutterType_Height") as IUnitizedField;
                break;
              default:
                unitField = GetField("Physical_MaximumGutterDepth") as IUnitizedField;
                break;
            }
          }
          break;

        default://error
          break;
      }


      // Only one source is set at a time; if neither is set, for example an unknown gutter type,
      // the rise stays NaN.
      if (unitField == null && irregularManager != null)
      {
        // Check irregular gutter cross section - use highest elevation
        if (irregularManager.Count > 0)
        {
          IField elevationField = irregularManager.Field("IrregularGutterCrossSection_RelativeElevation");

          // Use ID order here.
          //
          SortContextCollection sortContext = new SortContextCollection();

          // A descending sort puts the highest relative elevation first, so element 0 of the
          // result is the rise.
          sortContext.Add(elevationField, SortOrder.Descending);

          // Select elements using sorted context.
          //
          HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)irregularManager).SelectElementIDs(sortContext, new FilterContextCollection());

          rise = (double)elevationField.GetValue(idCollection[0]);
        }
      }
      else if (unitField != null && irregularManager == null)
      {
        // The rise is read through the field's name on the catchbasin element under the physical
        // alternative.
        rise = (double)GetValue(elementID, unitField.Name, physID);
      }

      return rise;
    }

    #endregion

    /// <summary>
    /// Returns these fields for the link calcs.
    /// </summary>
    protected override void InitializeFields()
    {
      this.AddField("InletGutterType", AlternativeType.PhysicalAlternative, this.LinkType);
      this.AddField("GutterShape", AlternativeType.PhysicalAlternative, this.LinkType);
      this.AddField("Physical_MaximumGutterDepth", AlternativeType.PhysicalAlternative, this.LinkType);
      this.AddField("IrregularGutterCrossSection", AlternativeType.PhysicalAlternative, this.LinkType);
      this.AddField("ParabolicGutterType_Height", AlternativeType.PhysicalAlternative, this.LinkType);
      this.AddField("CatalogGutterType_CatalogGutterID", AlternativeType.PhysicalAlternative, this.LinkType);
    }

    #region Protected/Private Properties

    /// <summary>
    /// Returns the Catchbasin Element Type
    /// </summary>
    protected override DomainElementType LinkType
    {
      get
      {
        return DomainElementType.CatchBasinElementManager;
      }
    }

    #endregion
  }
}
