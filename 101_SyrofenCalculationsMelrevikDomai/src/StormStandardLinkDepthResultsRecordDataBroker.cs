/*
 * Serves standard link depth results: the mean of a link's inlet and outlet depths at the
 * requested time step, and that depth as a percentage of the link's unified rise. Depths come
 * through the BoundingDepthResults broker, and the rise comes from a non-time-variant
 * GravityDerivedEngine field. A closed reader or an unhandled field gives double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormStandardLinkDepthResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormStandardLinkDepthResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardLinkDepthResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (!reader.IsOpen())
                return double.NaN;
            switch (fieldTypeName)
            {
                case "StandardLinkDepthResults_StandardLinkDepth":
                    return GetAverageEndDepth(elementID, timeStep, scenarioID);
                case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
                    IResultNonTimeVariantField unifiedRiseField = (IResultNonTimeVariantField)base.CurrentDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
                    double riseSize = (double)unifiedRiseField.GetValue(elementID, scenarioID);
                    double endDepth = GetAverageEndDepth(elementID, timeStep, scenarioID);
                    // Example: depths of 0.4 and 0.6 average 0.5, and a rise of 2.0 gives 25. A
                    // zero rise yields an infinite or NaN ratio from double division.
                    return (100 * (endDepth / riseSize));
            }
            return double.NaN;
        }

        /// <summary>
        /// Averages the inlet and outlet depths from the BoundingDepthResults broker; a NaN at
        /// either end makes the mean NaN.
        /// </summary>
        private double GetAverageEndDepth(int elementID, int activeTimeStep, int scenarioID)
        {
            IResultRecordDataBroker depthBroker = base.ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
            double startDepth = (double)depthBroker.GetValue(elementID, scenarioID, "BoundingDepthResults_DepthIn",  activeTimeStep);
            double stopDepth = (double)depthBroker.GetValue(elementID, scenarioID, "BoundingDepthResults_DepthOut",  activeTimeStep);
            return ((startDepth + stopDepth) / 2);
        }
    }
}
