/*
 * Reads one pump definition element and returns its type together with two arrays of curve points:
 * volume, depth or head, and flow. Volume-flow, depth-flow and multiple-point definitions are read
 * directly from the element's point collections. Working units are set first so that the values
 * come back in cubic feet, feet and cubic feet per second. Formula-based definitions are turned
 * into head and flow points by a PumpCurveGenerator that is created on first use, and are reported
 * to the caller as MultiplePointType. Any other type returns null arrays.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer.Library
{
    public class PumpDefinitionLibrary
    {
        #region Private Members

        /// <summary>
        /// Support element type ID used both to look up pump definition elements and to build the
        /// curve generator.
        /// </summary>
        private const int HmiIdahoPumpDefinitionTypeID = 51;

        /// <summary>
        /// Left null until the PumpCurveGenerator property creates it on the first formula-based
        /// request.
        /// </summary>
        private Calculations.Support.PumpHelper.PumpCurveGenerator _PumpCurveGenerator;
        private Domain.IDomainDataSet m_domainDataSet;

        #endregion

        #region Constructors

        public PumpDefinitionLibrary(Domain.IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        #endregion

        #region Public Methods

        public void GetPumpDefinitionData(int pumpDefId, out PumpDefinitionTypeEnum pumpDefType, out double[] volumeDepthOrHead, out double[] flows)
        {
            // The cast throws if the element found for this ID is not an
            // IdahoPumpDefinitionElement.
            Domain.ModelingObjects.Dynamic.IdahoPumpDefinitionElement pumpElement = (Domain.ModelingObjects.Dynamic.IdahoPumpDefinitionElement)DomainDataSet.SupportElementManager(HmiIdahoPumpDefinitionTypeID).Element(pumpDefId);

            // The out type is set from the element first. The formula-based branch below
            // overwrites it.
            pumpDefType = pumpElement.PumpDefinitionType;
            switch (pumpDefType)
            {
                case PumpDefinitionTypeEnum.VolumeFlow:
					// Volume-flow curve: in this case volumeDepthOrHead holds volumes.
					Domain.ICollectionFieldListManager pumpDefPointCollection = pumpElement.PumpFlowVolumeCurve;
					IField volumeField = pumpDefPointCollection.Field("PumpFlowVolumeCurve_Volume");
					IField flowField = pumpDefPointCollection.Field("PumpFlowVolumeCurve_Flow");
					((Domain.IUnitizedField)volumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
					((Domain.IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					// Values are read after the working units are set, so volumes come back in
					// cubic feet and flows in cubic feet per second.
					IDictionary volumeValues = volumeField.GetValues();
					IDictionary flowValues = flowField.GetValues();
					volumeDepthOrHead = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(volumeValues);
					flows = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(flowValues);
                    break;
                // Variable-speed depth-flow definitions share the plain depth-flow curve fields.
                case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
                case PumpDefinitionTypeEnum.DepthFlow:
					Domain.ICollectionFieldListManager pumpDefDepthCollection = pumpElement.PumpFlowDepthCurve;
					IField depthField = pumpDefDepthCollection.Field("PumpFlowDepthCurve_Depth");
					IField depthFlowField = pumpDefDepthCollection.Field("PumpFlowDepthCurve_Flow");
					((Domain.IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					((Domain.IUnitizedField)depthFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					// Depths come back in feet and flows in cubic feet per second.
					IDictionary depthValues = depthField.GetValues();
					IDictionary depthFlowValues = depthFlowField.GetValues();
					volumeDepthOrHead = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(depthValues);
					flows = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(depthFlowValues);
                    break;
                // Stored head-discharge points: in this case volumeDepthOrHead holds heads in
                // feet.
                case PumpDefinitionTypeEnum.MultiplePointType:
					Domain.ICollectionFieldListManager headPumpProgressiveCurve = pumpElement.PumpCurve;
					IField headField = headPumpProgressiveCurve.Field("PumpCurve_Head");
					IField flowPumpField = headPumpProgressiveCurve.Field("PumpCurve_Discharge");
					((Domain.IUnitizedField)headField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					((Domain.IUnitizedField)flowPumpField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					IDictionary headValues = headField.GetValues();
					IDictionary pumpFlowValues = flowPumpField.GetValues();
					volumeDepthOrHead = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(headValues);
					flows = Garvivik.Validation.ValidationUtility.GetValuesFromHashtable(pumpFlowValues);
                    break;
                // These types have no stored point table, so their head-flow points are generated
                // from the definition.
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    {
                        GetHeadsUndFlows(pumpDefId, pumpDefType, out volumeDepthOrHead, out flows);
                        // The type is rewritten so the caller handles the generated points the
                        // same way as a stored multiple-point head curve.
                        pumpDefType = PumpDefinitionTypeEnum.MultiplePointType;
                        break;
                    }
                default:
                    // Both arrays are null for any unhandled type, so callers must check for null
                    // before using them.
                    volumeDepthOrHead = null;
                    flows = null;
                    break;
            }

          }

        #endregion

        #region Private Methods

        private void GetHeadsUndFlows(int pumpDefID, PumpDefinitionTypeEnum pumpDefType, out double[] heads, out double[] flows)
        {
            // Heads and flows are taken straight from the generated PumpCurve.
            Calculations.Support.PumpHelper.PumpCurve pumpDefinition = PumpCurveGenerator.GetPumpCurve(pumpDefID, pumpDefType);
            heads = pumpDefinition.Heads;
            flows = pumpDefinition.Flows;
        }        
        #endregion

        #region Properties

        /// <summary>
        /// Builds the generator from the pump definition support element manager the first time it
        /// is needed, then returns the same instance on every later call.
        /// </summary>
        private Calculations.Support.PumpHelper.PumpCurveGenerator PumpCurveGenerator
        {
            get
            {
                if (_PumpCurveGenerator == null)
                {
                    _PumpCurveGenerator = new Calculations.Support.PumpHelper.PumpCurveGenerator(DomainDataSet.SupportElementManager(HmiIdahoPumpDefinitionTypeID));
                }
                return _PumpCurveGenerator;
            }
        }

        private Domain.IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        #endregion
    }
}
