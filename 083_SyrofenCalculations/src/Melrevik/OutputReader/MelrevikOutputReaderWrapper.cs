using System;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.OutputReader
{
    /// <summary>
    /// this class is meant to abstract the entire scenario based output file retreival and create the 
    ///approporiate gravity output reader for the scenario
    /// </summary>
    public class MelrevikOutputReaderWrapper : GravityOutputReaderWrapperBase
    {
        #region Feilds
        /// <summary>
        /// Holds one reader per scenario id. Readers are created lazily by GetOutputReaderFor and
        /// live until Close.
        /// </summary>
        protected IHmIDToObjectDictionary m_ScenarioIDToOutputReader = new HmIDToObjectHashtable();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scenarioID">Id of the current scenario</param>
        /// <param name="domainDataSet">Domain data set for the current scenario</param>
        public MelrevikOutputReaderWrapper(int scenarioID, IDomainDataSet domainDataSet): base (scenarioID,domainDataSet) { }
        #endregion

        #region Public Overrides
        public override void Close()
        {
            // Every reader must be closed before the map is dropped, or its file stream stays
            // open. The cast holds because GetOutputReaderFor is the only place that adds entries,
            // and it only adds GVFOutputReader instances.
            IHmIDToObjectDictionaryEnumerator enumerator = m_ScenarioIDToOutputReader.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ((GVFOutputReader)enumerator.Value).Close();
            }
            // The map is replaced rather than left holding closed readers, so a later request
            // builds a fresh reader instead of handing back a closed one.
            m_ScenarioIDToOutputReader = new HmIDToObjectHashtable();
            base.Close();
        }

        /// <summary>
        /// This method gets the output reader for the scenario
        /// </summary>
        /// <param name="scenarioID">Id of the scenario whose output reader needs to be returned</param>
        /// <returns>output reader</returns>
        /// 
        public override GravityOutputReaderBase   GetOutputReaderFor(int scenarioID)
        {
            // Repeated calls for the same scenario return the same instance. Callers therefore
            // share its stream position and its cached header and footer.
            if (!m_ScenarioIDToOutputReader.Contains(scenarioID))
            {
                m_ScenarioIDToOutputReader[scenarioID] = new GVFOutputReader();
            }
            return (GravityOutputReaderBase)m_ScenarioIDToOutputReader[scenarioID];
        }
        #endregion
    }
}
