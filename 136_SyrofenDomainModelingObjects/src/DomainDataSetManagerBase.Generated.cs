using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
  #region DomainDataSetManagerBase Class

  /// <summary>
  /// DomainDataSetManagerBase Class.
  /// </summary>
  abstract public class DomainDataSetManagerBase : IDomainDataSetManager
   
  {
    #region Fields (2)

    private readonly IDataSource dataSource;
    private readonly IDomainDataSetDataBroker domainDataSetDataBroker;

    #endregion Fields

    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the DomainDataSetManagerBase class.
    /// </summary>
    /// <param name="dataBroker">The data broker.</param>
    /// <param name="dataSource">The data source.</param>
    public DomainDataSetManagerBase(IDomainDataSetDataBroker dataBroker,
      IDataSource dataSource)
    {
      this.dataSource = dataSource;
      this.domainDataSetDataBroker = dataBroker;
    }

    #endregion Constructors


    #region Methods (5)

    // Public Methods (4) 

    /// <summary>
    /// Adds the domain data sets.
    /// </summary>
    /// <param name="domainDataSetTypeID">The domain data set type ID.</param>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    virtual public IDomainDataSet AddDomainDataSet(int domainDataSetTypeID, string name)
    {
      // The broker creates the stored record first and returns its new id; the returned data set
      // is then built from that id by the subclass.
      int id = DomainDataSetDataBroker.Add(domainDataSetTypeID, name);
      return NewDomainDataSet(id);
    }

    /// <summary>
    /// news the domain data set.
    /// </summary>
    /// <param name="domainDataSetID">The domain data set ID.</param>
    /// <returns></returns>
    protected abstract IDomainDataSet NewDomainDataSet(int domainDataSetID);

    /// <summary>
    /// Gets the domain data set.
    /// </summary>
    /// <param name="domainDataSetID">The domain data set ID.</param>
    /// <returns>A domain data set.</returns>
    virtual public IDomainDataSet DomainDataSet(int domainDataSetID)
    {
      // No lookup is made here; an object is built for any id, so an id that is not stored is not
      // rejected at this point.
      return NewDomainDataSet(domainDataSetID);
    }

    /// <summary>
    /// Deletes the domain data sets.
    /// </summary>
    /// <param name="domainDataSetID">The domain data set ID.</param>
    virtual public void DeleteDomainDataSet(int domainDataSetID)
    {
      // Deletion goes only through the broker; data set objects already handed out are not told
      // about it and still hold the old id.
      DomainDataSetDataBroker.Delete(domainDataSetID);
    }

    /// <summary>
    /// Returns the domain data sets for the specified type.
    /// </summary>
    /// <param name="domainDataSetTypeID"></param>
    /// <returns></returns>
    virtual public DomainDataSetCollection DomainDataSets(int domainDataSetTypeID)
    {
      var collection = new DomainDataSetCollection();
      // The broker supplies the ids for the type; an empty id list yields an empty collection
      // rather than null.
      HmIDCollection ids = DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);
      // Each id gets a fresh object from NewDomainDataSet, so the order follows the broker's id
      // order and repeated calls return new instances.
      for (int i = 0; i < ids.Count; i++)
        collection.Add(NewDomainDataSet(ids[i]));
      return collection;
    }
    #endregion Methods

    #region Properties (2)
    /// <summary>
    /// Gets the data source.
    /// </summary>
    /// <value>The data source.</value>
    virtual public IDataSource DataSource
    {
      get { return dataSource; }
    }

    /// <summary>
    /// Gets the domain data set data broker.
    /// </summary>
    /// <value>The domain data set data broker.</value>
    virtual protected IDomainDataSetDataBroker DomainDataSetDataBroker
    {
      // Virtual so a subclass can supply another broker; all methods above read it through this
      // property rather than the field.
      get { return this.domainDataSetDataBroker; }
    }

    #endregion Properties
  }

  #endregion DomainDataSetManagerBase Class
}
