/*
 * Manages a store of comparisons between pairs of scenarios. Storage is delegated to a data broker
 * that a subclass creates, and queries are scoped to the domain data set passed to Open. Open must
 * come before Add, ComparisonIDs and Count, because they read that data set's id. Comparison
 * objects are built by the subclass from an id. Dispose and the finalizer close an open store and
 * drop the broker, so later access creates a fresh one.
 */
using System;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;

namespace Syrofen.ScenarioComparison.Domain
{
    public abstract class ScenarioComparisonManagerBase : IScenarioComparisonManager
    {
        #region Data Members

        /// <summary>
        /// Created on first access through the ScenarioComparisonDataBroker property; cleared by
        /// Dispose only when its store was open.
        /// </summary>
        private IScenarioComparisonDataBroker scenarioComparisonDataBroker;
        /// <summary>
        /// Set only by Open and null until then, so Add, ComparisonIDs and Count throw a null
        /// reference error if called before Open.
        /// </summary>
        private IDomainDataSet currentDomainDataSet;

        #endregion

        #region Abstract Methods

        protected abstract IScenarioComparisonDataBroker NewScenarioComparisonDataBroker();

        protected abstract IScenarioComparison NewScenarioComparison(int comparisonID);

        #endregion

        #region Constructors

        public ScenarioComparisonManagerBase()
        {
        }

        ~ScenarioComparisonManagerBase()
        {
            Dispose(false);
        }

        #endregion

        #region IScenarioComparisonManager Methods

        public void Open(IDomainDataSet domainDataSet, string fileName)
        {
            currentDomainDataSet = domainDataSet;
            // A missing file is created first, so Open works for both new and existing stores.
            if (File.Exists(fileName) == false)
            {
                ScenarioComparisonDataBroker.CreateStore(fileName);
            }
            ScenarioComparisonDataBroker.OpenStore(fileName);
        }

        public bool IsOpen()
        {
            return ScenarioComparisonDataBroker.IsStoreOpen();
        }

        public void Close()
        {
            ScenarioComparisonDataBroker.CloseStore();
        }

        public int Add(int scenarioID1, int scenarioID2)
        {
            // The stored comparison also records the data set's id, type name and schema version;
            // the returned id comes from the broker.
            IDomainDataSetType domainDataSetType = CurrentDomainDataSet.DomainDataSetType();
            return ScenarioComparisonDataBroker.Add(scenarioID1, scenarioID2,
                CurrentDomainDataSet.Id, domainDataSetType.Name, domainDataSetType.GetSchemaVersion());
        }

        public HmIDCollection ComparisonIDs()
        {
            return ScenarioComparisonDataBroker.GetComparisonIDs(CurrentDomainDataSet.Id);
        }

        public IScenarioComparison Comparison(int comparisonID)
        {
            return NewScenarioComparison(comparisonID);
        }

        #endregion

        #region IListManager Methods

        public int Add()
        {
            return -1;
        }

        public int Count
        {
            get
            {
                // Counts only comparisons belonging to the current data set, matching what
                // ComparisonIDs returns.
                return ScenarioComparisonDataBroker.GetComparisonIDCount(CurrentDomainDataSet.Id);
            }
        }

        public void Delete(int id)
        {
            ScenarioComparisonDataBroker.Delete(id);
        }

        public FieldCollection SupportedFields()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not read, so the finalizer and an explicit Dispose take the same
        /// path. A broker whose store is already closed is kept, not nulled.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (scenarioComparisonDataBroker != null && scenarioComparisonDataBroker.IsStoreOpen())
            {
                scenarioComparisonDataBroker.CloseStore();
                scenarioComparisonDataBroker = null;
            }
        }

        #endregion

        #region Properties

        protected IScenarioComparisonDataBroker ScenarioComparisonDataBroker
            {
            get
            {
                // The broker is built once and reused until Dispose sets it back to null.
                if (scenarioComparisonDataBroker == null)
                {
                    scenarioComparisonDataBroker = NewScenarioComparisonDataBroker();
                }
                return scenarioComparisonDataBroker;
            }
        }

        protected IDomainDataSet CurrentDomainDataSet
        {
            get
            {
                return currentDomainDataSet;
            }
        }

        #endregion
    }
}
