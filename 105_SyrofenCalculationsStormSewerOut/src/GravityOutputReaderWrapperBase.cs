/*
 * Puts one output reader per scenario behind the reader interface. Every header, item and validity
 * member, plus Open, Dispose and IsOpen, is passed to the reader that GetOutputReaderFor returns
 * for the scenario fixed at construction. The inherited lookups such as GetDoubleResult run in
 * this object but read Header and Dynamic, so they reach the scenario reader's data. The domain
 * data set is held for derived wrappers.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public abstract class GravityOutputReaderWrapperBase : GravityOutputReaderBase, IGravityOutputReaderWrapper
    {
        private int m_ScenarioID;
        private IDomainDataSet m_DomainDataSet;

        /// <summary>
        /// Both values are fixed for the wrapper's lifetime; no member changes them.
        /// </summary>
        public GravityOutputReaderWrapperBase(int scenarioID, IDomainDataSet domainDataSet)
        {
            m_ScenarioID = scenarioID;
            m_DomainDataSet = domainDataSet;
        }

        /// <summary>
        /// Called again on every forwarded member instead of being cached, so each access goes
        /// through this lookup.
        /// </summary>
        public abstract GravityOutputReaderBase GetOutputReaderFor(int scenarioID);

        public override void Open(string fileName)
        {
            GetOutputReaderFor(ScenarioID).Open(fileName);
        }

        /// <summary>
        /// Closes the scenario reader instead of calling the inherited Close, which acts on this
        /// wrapper's own stream fields; Open here never sets those.
        /// </summary>
        public override void Dispose()
        {
            GetOutputReaderFor(ScenarioID).Close();
        }

        public override bool IsOpen()
        {
            return GetOutputReaderFor(ScenarioID).IsOpen();
        }

        public int ScenarioID
        {
            get { return m_ScenarioID; }
        }

        public override IGravityOutputReaderHeaderItem Header
        {
            get { return GetOutputReaderFor(ScenarioID).Header; }
        }

        public override GravityTimeStepOutputReaderBase Dynamic
        {
            get { return GetOutputReaderFor(ScenarioID).Dynamic; }
        }

        public override IGravityOutputReaderItem Statistics
        {
            get { return GetOutputReaderFor(ScenarioID).Statistics; }
        }

        public override IGravityOutputReaderFooterItem Footer
        {
            get { return GetOutputReaderFor(ScenarioID).Footer; }
        }

        public override bool IsConduitValid(int conduitId)
        {
            return GetOutputReaderFor(ScenarioID).IsConduitValid(conduitId);
        }

        public override bool IsBoundaryValid(int outfallId)
        {
            return GetOutputReaderFor(ScenarioID).IsBoundaryValid(outfallId);
        }

        public override bool IsGravityNodeValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsGravityNodeValid(nodeId);
        }

        public override bool IsPressureNodeValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsPressureNodeValid(nodeId);
        }

        public override bool IsDiversionLinkValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsDiversionLinkValid(nodeId);
        }

        public override bool IsLateralLinkValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsLateralLinkValid(nodeId);
        }

        public override bool IsGutterLinkValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsGutterLinkValid(nodeId);
        }

        public override bool IsCatchmentValid(int nodeId)
        {
            return GetOutputReaderFor(ScenarioID).IsCatchmentValid(nodeId);
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_DomainDataSet; }
        }
    }
}
