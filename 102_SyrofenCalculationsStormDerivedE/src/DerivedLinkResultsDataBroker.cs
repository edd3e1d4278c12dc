/*
 * Supplies derived link results for a conduit: GetValue resolves the scenario's alternative IDs,
 * routes the requested field name to a lazily created ConduitHelper, and always resets the field
 * manager's alternative IDs to zero afterwards. Unified length is computed from the geometry,
 * physical and topology alternative IDs, while slope is computed from the scenario ID alone.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormDerivedEngine.Support;


namespace Syrofen.Calculations.StormDerivedEngine
{
    public class DerivedLinkResultsDataBroker : GenericLinkResultDataBroker
    {
        #region private member variables

        /// <summary>
        /// Created on first use by the Conduit property and kept for the life of this broker.
        /// </summary>
        private ConduitHelper m_conduit;

        #endregion

        #region Constructors

        public DerivedLinkResultsDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
        }

        #endregion

        #region IResultRecordDataBroker Members

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // This has to run before the switch, because the unified length case reads the
            // alternative IDs it sets. Field names that match neither case produce NaN rather than
            // an exception.
            InitializeAlternativeIDs(scenarioID);
            try
            {
                switch (fieldTypeName)
                {
                    case "DerivedLinkResults_UnifiedLength":
                        return Conduit.GetUnifiedLength(elementID, GeometryAlternativeID, PhysicalAlternativeID, TopologyAlternativeID);
                    case "DerivedLinkResults_Slope":
                        return Conduit.GetSlope(elementID, scenarioID);
                    default:
                        return double.NaN;
                }
            }
            finally
            {
                // Being in the finally block, this reset runs after a successful return and after
                // a helper call that throws.
                this.SetFieldManagerAlternativeIds(ResultDataConnection.DomainDataSet, 0, 0); 
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The helper is built from the connection's domain data set on first access and reused for
        /// every later call.
        /// </summary>
        private ConduitHelper Conduit
        {
            get
            {
                if(m_conduit == null)
                {
                    m_conduit = new ConduitHelper(ResultDataConnection.DomainDataSet);
                }
                return m_conduit;
            }
        }

        /// <summary>
        /// This broker reads no fields through a field map, so nothing is registered here.
        /// </summary>
        protected override void InitializeFieldMap()
        {
            // no fields in the field map
        }

        #endregion
    }
}
