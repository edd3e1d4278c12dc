using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    /// <summary>
    /// Ixsalio data set manager class.
    /// </summary>
    public class IxsalioDomainDataSetManager : GarvivikDomainDataSetManager, IDisposable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioDomainDataSetManager"/> class.
        /// </summary>
        /// <param name="dataBroker">The data broker.</param>
        /// <param name="dataSource">The data source.</param>
        public IxsalioDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource) :
            this(dataBroker, dataSource, new NullPresentationUnitsManager())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioDomainDataSetManager"/> class.
        /// </summary>
        /// <param name="dataBroker">The data broker.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="presentationManager">The presentation units manager.</param>
        public IxsalioDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource, IPresentationUnitsManager presentationManager) : 
            base(dataBroker, dataSource, presentationManager)
        {
             // Filled by NewDomainDataSet, so each id maps to exactly one data set for the
             // manager's lifetime.
             DomainDataSetCache = new Dictionary<int, IDomainDataSet>();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes every cached data set, then drops the cache. After this NewDomainDataSet cannot
        /// be used, because the cache is null.
        /// </summary>
        public void Dispose()
        {
            // The null check makes a second Dispose call do nothing.
            if (DomainDataSetCache != null)
            {
                // Each cached value is cast to IDisposable; a value that does not implement it
                // throws an InvalidCastException here.
                foreach (var domainDataSet in DomainDataSetCache)
                {
                    domainDataSet.Value.Dispose();
                }

                DomainDataSetCache.Clear();
            }

            // Clears the reference so the data sets can be collected and a repeated Dispose skips
            // the loop.
            DomainDataSetCache = null;

        }
        #endregion

        #region IDomainDataSetManager Members

        /// <summary>
        /// Returns the cached data set for the id and creates one only on first request, so
        /// repeated calls with the same id give the same instance.
        /// </summary>
        protected override IDomainDataSet NewDomainDataSet(int id)
        {
            // Not synchronised; two threads asking for a new id at once can both reach Add, and
            // the second Add throws.
            if (!DomainDataSetCache.ContainsKey(id))
                DomainDataSetCache.Add(id, new IxsalioDomainDataSet(id, DomainDataSetDataBroker, this, PresentationManager));

            return DomainDataSetCache[id];
        }


        /// <summary>
        /// Gets or sets the domain data set cache.
        /// </summary>
        /// <value>The domain data set cache.</value>
        private IDictionary<int, IDomainDataSet> DomainDataSetCache { get; set; }

        #endregion
    }
}
