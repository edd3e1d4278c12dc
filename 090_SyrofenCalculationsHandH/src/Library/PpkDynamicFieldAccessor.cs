/*
 * Two interchangeable implementations of IStormSewerPondFieldAccessor resolve pond fields by name,
 * one from a domain element manager and one from a support element manager. Each fetches its
 * manager once in the constructor from the supplied data set and reuses it for every GetField
 * call, while PondSource reports which kind of source is answering.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;


namespace Syrofen.Calculations.HandH.Library
{
  public class PpkDynamicFieldAccessorFromPond : IStormSewerPondFieldAccessor
  {
    private const int PondDomainElementTypeID = 7;

    private IDomainElementManager m_PondManager;

    public PpkDynamicFieldAccessorFromPond(IDomainDataSet domainDataSet)
    {
      m_PondManager = domainDataSet.DomainElementManager(PondDomainElementTypeID);
    }

    #region Implementation of IStormSewerPondFieldAccessor
    public IField GetField(string fieldName, string alternativeName)
    {
      // Both names are passed through unchanged to the domain element manager.
      return m_PondManager.DomainElementField(fieldName, alternativeName);
    }

    public HHPondSource PondSource
    {
      get
      {
        return HHPondSource.Pond;
      }
    }
    #endregion
  }

  public class PpkDynamicFieldAccessorFromPondMaker : IStormSewerPondFieldAccessor
  {
    private const int PondMakerSupportElementTypeID = 121;

    private ISupportElementManager m_PondMakerManager;

    public PpkDynamicFieldAccessorFromPondMaker(IDomainDataSet domainDataSet)
    {
      m_PondMakerManager = domainDataSet.SupportElementManager(PondMakerSupportElementTypeID);
    }
    

    #region Implementation of IStormSewerPondFieldAccessor
    public IField GetField(string fieldName, string alternativeName)
    {
      // Only fieldName reaches the support element manager, so alternativeName has no effect on
      // this lookup.
      return m_PondMakerManager.SupportElementField(fieldName);
    }

    public HHPondSource PondSource
    {
      get
      {
        // Lets callers tell this accessor's fields apart from those of the domain-element
        // accessor.
        return HHPondSource.PondMaker;
      }
    }
    #endregion
  }
}
