/*
 * Combines hydraulic grade and headloss results for links and gravity nodes under one
 * "GVFCombinedResults" record by passing each request on to the conduit, gravity node or structure
 * result brokers. GetValue and GetValuesOverTime each resolve the scenario's output reader and
 * stop early when it is not open. They then branch on IsLink, which asks the current data set for
 * the element's domain type. Single values come back as NaN, and series as empty double arrays,
 * when the reader is closed, the element is not valid or the field name is unknown. Subclasses
 * supply link headloss at one time step through GetLinkHeadloss.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public abstract class CombinedResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors


        public CombinedResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) :
            base(resultDataConnection, "GVFCombinedResults")
        {
        }
        #endregion

        #region Methods
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The connection returns an object that is cast to IGravityOutputReaderWrapper, and
            // the actual reader is then taken from it for the same scenario.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() == false)
            {
                return Double.NaN;
            }

            if (IsLink(elementID))
            {
                return GetLinkValue(elementID, timeStep, scenarioID, outputReader, fieldTypeName);
            }

            return GetNodeValue(elementID, timeStep, scenarioID, outputReader, fieldTypeName);
        }

        private bool IsLink(int elementID)
        {
            // Only elements whose domain type equals BaseLinkElementManager count as links; every
            // other type is handled as a node.
            var elementType = (DomainElementType)CurrentDataSet.DomainElementTypeID(elementID);
            return (elementType == DomainElementType.BaseLinkElementManager);
        }

        private object GetLinkValue(int elementID, int timeStep, int scenarioID, GravityOutputReaderBase outputReader, string fieldTypeName)
        {
            if (outputReader.IsConduitValid(elementID) == false)
            {
                return Double.NaN;
            }

            // The conduit broker is fetched by record name from the same result connection on each
            // call, and the scenario ID passed in is handed straight to it.
            IResultRecordDataBroker conduitResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFConduitResults");

            switch (fieldTypeName)
            {
                case "GVFCombinedResults_HydraulicGradeLineIn":
                    // Combined field names are translated to the conduit broker's own field names,
                    // and the returned object is unboxed as a double.
                    return (double)conduitResultDataBroker.GetValue(elementID, scenarioID, "GVFConduitResults_HydraulicGradeIn", timeStep);
                case "GVFCombinedResults_HydraulicGradeLineOut":
                    return (double)conduitResultDataBroker.GetValue(elementID, scenarioID, "GVFConduitResults_HydraulicGradeOut", timeStep);
                case "GVFCombinedResults_Headloss":
                    // Unlike the grade fields, single-step link headloss is not read from the
                    // conduit broker but produced by the subclass.
                    return GetLinkHeadloss(elementID, timeStep, scenarioID, outputReader);
            }

            return Double.NaN;
        }

        private object GetNodeValue(int elementID, int timeStep, int scenarioID, GravityOutputReaderBase outputReader, string fieldTypeName)
        {
            if (outputReader.IsGravityNodeValid(elementID) == false)
            {
                return Double.NaN;
            }

            IResultRecordDataBroker nodeResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults");

            switch (fieldTypeName)
            {
                case "GVFCombinedResults_HydraulicGradeLineIn":
                    return (double)nodeResultDataBroker.GetValue(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineIn", timeStep);
                case "GVFCombinedResults_HydraulicGradeLineOut":
                    return (double)nodeResultDataBroker.GetValue(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineOut", timeStep);
                case "GVFCombinedResults_Headloss":
                    // Node headloss comes from the structure results record instead, so the broker
                    // variable is replaced before the read.
                    nodeResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GravityStructureResults");
                    return (double)nodeResultDataBroker.GetValue(elementID, scenarioID, "GravityStructureResults_Headloss", timeStep);
            }

            return Double.NaN;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() == false)
            {
                // The series path signals failure with an empty double array, where the
                // single-value path returns NaN.
                return new double[] { };
            }

            if (IsLink(elementID))
            {
                return GetLinkValuesOverTime(elementID, scenarioID, outputReader, fieldTypeName);
            }

            return GetNodeValuesOverTime(elementID, scenarioID, outputReader, fieldTypeName);
        }

        private System.Array GetNodeValuesOverTime(int elementID, int scenarioID, GravityOutputReaderBase outputReader, string fieldTypeName)
        {
            if (outputReader.IsGravityNodeValid(elementID) == false)
            {
                return new double[] { };
            }

            IResultRecordDataBroker nodeResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults");

            switch (fieldTypeName)
            {
                case "GVFCombinedResults_HydraulicGradeLineIn":
                    // Node grade series are taken whole from the gravity node broker, with no
                    // conversion per step here.
                    return nodeResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineIn");
                case "GVFCombinedResults_HydraulicGradeLineOut":
                    return nodeResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineOut");
                case "GVFCombinedResults_Headloss":
                    nodeResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GravityStructureResults");
                    return nodeResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GravityStructureResults_Headloss");
            }

            return new double[] { };
        }

        private System.Array GetLinkValuesOverTime(int elementID, int scenarioID, GravityOutputReaderBase outputReader, string fieldTypeName)
        {
            if (outputReader.IsConduitValid(elementID) == false)
            {
                return new double[] { };
            }

            IResultRecordDataBroker conduitResultDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFConduitResults");

            switch (fieldTypeName)
            {
                case "GVFCombinedResults_HydraulicGradeLineIn":
                    return conduitResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GVFConduitResults_HydraulicGradeIn");
                case "GVFCombinedResults_HydraulicGradeLineOut":
                    return conduitResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GVFConduitResults_HydraulicGradeOut");
                case "GVFCombinedResults_Headloss":
                    // For a series, link headloss is read directly from the conduit results
                    // record, whereas GetValue sends it through GetLinkHeadloss.
                    return conduitResultDataBroker.GetValuesOverTime(elementID, scenarioID, "GVFConduitResults_Headloss");
            }

            return new double[] { };
        }
        #endregion

        #region Abstract methods
        /// <summary>
        /// Subclasses implement this to give a link's headloss at one time step. It is called only
        /// after the reader is open and the conduit is valid.
        /// </summary>
        protected abstract double GetLinkHeadloss(int elementID, int timeStep, int scenarioID, GravityOutputReaderBase outputReader);
        #endregion
    }
}
