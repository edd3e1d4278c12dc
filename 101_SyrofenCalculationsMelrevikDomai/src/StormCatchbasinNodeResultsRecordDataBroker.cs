/*
 * Returns catch basin node results from a scenario's gravity output reader, but only when the
 * reader is open and the ID is a valid gravity node. GetValue maps each requested field either to
 * a direct output read or to one of two helpers. Both helpers first read the element's InletType
 * and, for catalog inlets, the catalog entry's own type. Gutter spread is withheld for catalog
 * ditch inlets, and ditch top width is computed only for them. InitializeFields registers the
 * catch-basin physical fields that those helpers use by name.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormCatchbasinNodeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        /// <summary>
        /// Codes compared with the element's InletType (CATALOG_INLET) and with the catalog entry's
        /// type (DITCH_INLET).
        /// </summary>
        private const int CATALOG_INLET = 3;
        private const int DITCH_INLET = 2;

		public StormCatchbasinNodeResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "CatchbasinNodeResults")
        {		}
        
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
            
            // Both checks must pass, so a closed reader or any ID that is not a gravity node gives
            // NaN.
            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                switch(fieldTypeName)
                {
                    case "CatchbasinNodeResults_CapturedFlow":
                        // Captured flow is the sum of the intercepted rational flow and the
                        // intercepted additional flow, both read at step 0. For example, 1.2 and
                        // 0.3 give 1.5.
                        double rationalCapturedFlow = outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "GVFInterceptedFlowResults_InterceptedRationalFlow");
                        double additionalInflowCapturedFlow = outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "GVFInterceptedFlowResults_InterceptedAdditionalFlow");
                        return rationalCapturedFlow + additionalInflowCapturedFlow;
                    case "CatchbasinNodeResults_GutterSpread":
                        return GetGutterSpread(outputReader, elementID, scenarioID, timeStep);
                    case "CatchbasinNodeResults_CaptureEfficiency":
                        // Capture efficiency, ditch depth and gutter depth are read at the
                        // requested timeStep, while captured flow and ditch top width use step 0.
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "GVFCatchBasinResults_CaptureEfficiency");
                    case "CatchbasinNodeResults_DitchDepth":
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "GVFCatchBasinResults_DitchDepth");
                    case "CatchbasinNodeResults_DitchTopWidth":
                        return GetDitchTopWidth(outputReader, elementID, scenarioID);
                    case "CatchbasinNodeResults_GutterDepth":
                        // The gutter depth request is served from the CatchBasinGutterResults
                        // depth key, not from a CatchbasinNodeResults key.
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "CatchBasinGutterResults_Depth");
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Registers four catch-basin physical alternative fields by name: ditch bottom width,
        /// ditch side slope, inlet type and catalog inlet ID. The helpers below read these same
        /// names from the element's domain element manager.
        /// </summary>
        protected override void InitializeFields()
        {
            base.AddAlternativeField("Physical_DitchBottomWidth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative);
            base.AddAlternativeField("Physical_DitchSideSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative);
            base.AddAlternativeField("InletType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative);
            base.AddAlternativeField("CatalogInletType_InletID", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative);
        }

        /// <summary>
        /// Gives NaN only for catalog inlets whose catalog entry is a ditch inlet. Every other
        /// inlet, catalog or not, returns the gutter spread output at timeStep.
        /// </summary>
        private double GetGutterSpread(GravityOutputReaderBase outputReader, int elementID, int scenarioID, int timeStep)
        {
            int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IDomainElementManager domainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID);

            IField inletTypeField = domainElementManager.DomainElementField("InletType", "Physical");
            int inletType = (int)inletTypeField.GetValue(elementID);

            if (inletType == CATALOG_INLET)
            {
                // The catalog entry's type is read from the InletType support field at the
                // element's CatalogInletType_InletID.
                IField inletTypesEnumOption = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField("InletType", 103);

                int inletCatalogID = (int)domainElementManager.DomainElementField("CatalogInletType_InletID", "Physical").GetValue(elementID);
                int inletCatalogType = (int)inletTypesEnumOption.GetValue(inletCatalogID);

                if (inletCatalogType == DITCH_INLET)
                    return double.NaN;
            }

            return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "CatchBasinGutterResults_Spread");
        }

        /// <summary>
        /// Returns 2 × side slope × gutter depth + bottom width for catalog ditch inlets and NaN
        /// otherwise. Depth is read at step 0 and is not checked for zero, so a depth of 0 with a
        /// bottom width of 2 returns 2.
        /// </summary>
        private double GetDitchTopWidth(GravityOutputReaderBase outputReader, int elementID, int scenarioID)
        {
            int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IDomainElementManager domainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID);

            IField inletTypeField = domainElementManager.DomainElementField("InletType", "Physical");
            int inletType = (int)inletTypeField.GetValue(elementID);

            if (inletType == CATALOG_INLET)
            {
                IField inletTypesEnumOption = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField("InletType", 103);

                int inletCatalogID = (int)domainElementManager.DomainElementField("CatalogInletType_InletID", "Physical").GetValue(elementID);
                int inletCatalogType = (int)inletTypesEnumOption.GetValue(inletCatalogID);

                if (inletCatalogType == DITCH_INLET)
                {
                    double ditchSideSlope = (double)domainElementManager.DomainElementField("Physical_DitchSideSlope", "Physical").GetValue(elementID);
                    double ditchBottomWidth = (double)domainElementManager.DomainElementField("Physical_DitchBottomWidth", "Physical").GetValue(elementID);
                    double gutterDepth = outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "GVFCatchBasinResults_GutterDepth");

                    double ditchTop = ditchSideSlope * gutterDepth;

                    return (2.0 * ditchTop) + ditchBottomWidth;
                }
                else
                    return double.NaN;
            }
            else
                return double.NaN;
        }
    }
}
