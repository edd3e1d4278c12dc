/*
 * Returns catch basin gutter depth and spread for a scenario from its gravity output reader.
 * GetValue checks that the reader is open, then tells gravity nodes apart from gutter links. Nodes
 * get depth or spread only when their domain element type is the catch basin manager, and gutter
 * links get spread only. Depth and spread for a node are both read through one shared helper that
 * passes the matching output key. Every other case returns NaN.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class StormCatchbasinGutterResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
        /// <summary>
        /// Integer codes compared with inlet type values: GetDitchTopWidth matches the element's
        /// InletType against CATALOG_INLET and the catalog entry's type against DITCH_INLET.
        /// </summary>
        private const int CATALOG_INLET = 3;
        private const int MAXIMUMCAP_INLET_TYPE = 0;
        private const int DITCH_INLET = 2;

		public StormCatchbasinGutterResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "CatchBasinGutterResults")
        {		}
        
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // Nodes are tested before gutter links, so an ID that is valid as a gravity node
                // never reaches the gutter-link branch.
                if (outputReader.IsGravityNodeValid(elementID))
                {
                    switch(fieldTypeName)
                    {
                        case "CatchBasinGutterResults_Depth":
                            // Gravity nodes that are not catch basins break out of the switch and
                            // end in NaN.
                            if(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager)
                                return GetGutterDepth(outputReader, elementID, scenarioID, timeStep);
                            break;
                        case "CatchBasinGutterResults_Spread":
                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager)
                                return GetGutterSpread(outputReader, elementID, scenarioID, timeStep);
                            break;
                    }
                }
                else if(outputReader.IsGutterLinkValid(elementID))
                {
                    // Gutter links carry spread only, so a depth request for a gutter link falls
                    // through to NaN.
                    switch(fieldTypeName)
                    {
                        case "CatchBasinGutterResults_Spread":
                            return outputReader.GetDoubleResult(timeStep, ElementResultType.GutterLink, elementID, "CatchBasinGutterResults_Spread");
                    }
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// The body is empty and does not call base.InitializeFields, so this broker registers no
        /// fields. The helpers read their fields straight from the element's domain element
        /// manager.
        /// </summary>
        protected override void InitializeFields()
        {
        }

        private double GetGutterDepth(GravityOutputReaderBase outputReader, int elementID, int scenarioID, int timeStep)
        {
            return GetCatchBasinGutterValueImpl(outputReader, elementID, scenarioID, timeStep, "CatchBasinGutterResults_Depth");
        }

        private double GetGutterSpread(GravityOutputReaderBase outputReader, int elementID, int scenarioID, int timeStep)
        {
            return GetCatchBasinGutterValueImpl(outputReader, elementID, scenarioID, timeStep, "CatchBasinGutterResults_Spread");
        }

        /// <summary>
        /// Looks up the element's own domain element manager and reads its Physical InletType. The
        /// value returned is the gravity node output named by fieldName at timeStep.
        /// </summary>
        private double GetCatchBasinGutterValueImpl(GravityOutputReaderBase outputReader, int elementID, int scenarioID, int timeStep, string fieldName)
        {
            int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IDomainElementManager domainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID);

            IField inletTypeField = domainElementManager.DomainElementField("InletType", "Physical");
            // The cast assumes the InletType field returns a boxed int and throws
            // InvalidCastException for any other type.
            int inletTypeOption = (int)inletTypeField.GetValue(elementID);

            return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldName);
        }

        /// <summary>
        /// Returns a width only for catalog inlets whose catalog entry is a ditch inlet, computed
        /// as 2 × side slope × gutter depth + bottom width. For example, a slope of 3, a depth of
        /// 0.5 and a bottom width of 2 give 2 × 1.5 + 2 = 5. Every other inlet returns NaN.
        /// </summary>
        private double GetDitchTopWidth(GravityOutputReaderBase outputReader, int elementID, int scenarioID)
        {
            int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IDomainElementManager domainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID);
            
            IField inletTypeField = domainElementManager.DomainElementField("InletType", "Physical");
            int inletType = (int)inletTypeField.GetValue(elementID);

            if (inletType == CATALOG_INLET)
            {
                // The catalog entry is classified by reading the InletType support field at the
                // element's CatalogInletType_InletID. The ditch test therefore follows the
                // catalog's type, not the element's own InletType.
                IField inletTypesEnumOption = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField("InletType", 103);

                int inletCatalogID = (int)domainElementManager.DomainElementField("CatalogInletType_InletID", "Physical").GetValue(elementID);
                int inletCatalogType = (int)inletTypesEnumOption.GetValue(inletCatalogID);

                if (inletCatalogType == DITCH_INLET)
                {
                    double ditchSideSlope = (double)domainElementManager.DomainElementField("Physical_DitchSideSlope", "Physical").GetValue(elementID);
                    double ditchBottomWidth = (double)domainElementManager.DomainElementField("Physical_DitchBottomWidth", "Physical").GetValue(elementID);
                    // Gutter depth is always read at time step 0.
                    double gutterDepth = outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "GVFCatchBasinResults_GutterDepth");

                    double ditchTop = ditchSideSlope * gutterDepth;

                    // A gutter depth of zero or less gives a width of 0, not the bottom width
                    // alone.
                    if (gutterDepth > 0)
                        return (2.0 * ditchTop) + ditchBottomWidth;
                    else
                        return 0;
                }
                else
                    return double.NaN;
            }
            else
                return double.NaN;
        }
    }
}
