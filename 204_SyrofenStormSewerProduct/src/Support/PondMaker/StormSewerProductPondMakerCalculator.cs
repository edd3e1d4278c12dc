/*
 * Supplies the storm sewer product's answers to two questions from the pond maker base calculator:
 * which alternatives a design run uses, and the pond volume to start from. Both answers read
 * support element fields of the pond maker identified by PondMakerID in the domain data set. The
 * alternatives come from the design scenario stored in the first worksheet row. The starting
 * volume is interpolated from the pond's elevation-volume curve at a user-defined water surface
 * elevation.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.PondMaker
{
    public class StormSewerProductPondMakerCalculator : PondMakerCalculatorBase
    {
        #region Constructors

        public StormSewerProductPondMakerCalculator(IDomainDataSet dataSet, int pondMakerId, IEngineWrapperForPondMaker engineWrapper, IPondMakerFactory pondMakerFactory)
            : base(dataSet, pondMakerId, engineWrapper, pondMakerFactory)
        { }
        #endregion

        #region PondMakerCalculatorBase Overrides

        /// <summary>
        /// All four IDs stay zero unless the worksheet collection has a row whose design scenario
        /// ID is set. Only row 0 is consulted, even when there are several rows.
        /// </summary>
        public override void GetDesignAltIds(out int physicalAltId, out int infiltrationAltId, out int initialConditionAltId, out int activeTopologyAltId)
        {
            //default values
            physicalAltId = 0;
            infiltrationAltId = 0;
            initialConditionAltId = 0;
            activeTopologyAltId = 0;

            ISupportElementManager pondMakerElementsManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            ICollectionField worksheetCollectionField = (ICollectionField)pondMakerElementsManager.SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager worksheetCollectionManager = (ICollectionFieldListManager)worksheetCollectionField.GetValue(PondMakerID);
            if (worksheetCollectionManager.Count > 0)
            {
                IField designScenarioIdField = worksheetCollectionManager.Field("PondMakerWorksheetCollection_DesignScenarioID");
                object designScenarioId = designScenarioIdField.GetValue(0);
                if (designScenarioId != null)
                {
                    // The stored value is unboxed straight to int, so the field must hold a boxed
                    // int.
                    int refDesignScenarioId = (int)designScenarioId;
                    IScenario refDesignScenario = (IScenario)DomainDataSet.ScenarioManager.Element(refDesignScenarioId);

                    // Each alternative ID is looked up on the referenced scenario by a fixed
                    // alternative type index.
                    physicalAltId = refDesignScenario.AlternativeID(4);
                    infiltrationAltId = refDesignScenario.AlternativeID(13);
                    initialConditionAltId = refDesignScenario.AlternativeID(21);
                    activeTopologyAltId = refDesignScenario.AlternativeID(3);
                }
            }
        }

        protected override double GetInitialPondVolume(double[] elevationsFeet, double[] volumesCubicFeet)
        {
            ISupportElementManager pondMakerElementsManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IField startingPondWaterElevationsTypeField = pondMakerElementsManager.SupportElementField("StartingWSType");
            StartingWSTypeEnum startingWaterElevationsType = (StartingWSTypeEnum)startingPondWaterElevationsTypeField.GetValue(PondMakerID);

            // Only a user-defined starting elevation yields a volume; any other starting type
            // starts the pond empty at 0.
            if (startingWaterElevationsType == StartingWSTypeEnum.UserDefinedWSElevationType)
            {
                IUnitizedField initialElevationField = (IUnitizedField)pondMakerElementsManager.SupportElementField("UserDefinedWSElevationType_InitialElevation");
                // The working unit is set to feet before reading, so the elevation is in the same
                // units as elevationsFeet and the interpolation compares like with like.
                initialElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double initialWaterSurfaceElevationFeet = initialElevationField.GetDoubleValue(PondMakerID);
                // The elevation is checked against the curve first, and then the volume in cubic
                // feet at that elevation is interpolated from the paired arrays.
                ValidateInitialWaterSurfaceElevation(elevationsFeet, initialWaterSurfaceElevationFeet);
                return Interpolate(elevationsFeet, volumesCubicFeet, initialWaterSurfaceElevationFeet);
            }
            else
            {
                return 0.0;
            }
        }

        #endregion

    }
}
