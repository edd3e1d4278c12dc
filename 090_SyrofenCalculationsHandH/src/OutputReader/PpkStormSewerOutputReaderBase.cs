/*
 * Base class for storm-sewer output readers. The constructor takes a named numerical engine from
 * the domain data set, and the scenario open, close and deactivate calls are forwarded to that
 * engine's result data connection. Subclasses decide whether an element has results.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Calculations.HandH.OutputReader
{
    /// <summary>
    /// Template method for dealing with Storm Sewer report area.
    /// </summary>
    abstract public class PpkStormSewerOutputReaderBase : IPpkStormSewerOutputReader
    {
        public PpkStormSewerOutputReaderBase(IDomainDataSet domainDataSet)
        {
            DomainDataSet = domainDataSet;
            EngineInput = new GenericNumericalEngineInput(DomainDataSet, false);
            NumericalEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
        }
        
        /// <summary>
        /// Set only in the constructor; subclasses read these three properties.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get; private set; }
        protected INumericalEngineInput EngineInput { get; private set; }
        protected INumericalEngine NumericalEngine { get; private set; }

        public bool IsActive(int scenarioID) 
        {
            return HHResultDataConnection.IsActive(scenarioID);
        }
        
        /// <summary>
        /// Opens only when the scenario is not active yet, so repeated calls do not reopen the
        /// connection.
        /// </summary>
        public void Open(int scenarioID)
        {
            if (!IsActive(scenarioID)) HHResultDataConnection.Open(scenarioID);
        }
        
        public virtual void Close(int scenarioID)
        {
            HHResultDataConnection.Close(scenarioID);
        }

        public virtual void Deactivate(int scenarioID)
        {
            HHResultDataConnection.Deactivate(scenarioID);
        }

        public virtual void Dispose() { }

        /// <summary>
        /// Read again on every access; the 'as' cast gives null when the engine's connection is of
        /// another type.
        /// </summary>
        protected HHResultDataConnection HHResultDataConnection
        {
            get { return NumericalEngine.ResultDataConnection as HHResultDataConnection; }
        }

        #region IOutputDataReader Members

        public abstract bool HasResults(int id, int scenarioId);

        #endregion
    }
}
