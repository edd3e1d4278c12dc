/*
 * Engine calls used by the pond design tools. Each method returns a bool and passes results back
 * through out parameters. Their names give US units: feet, cubic feet and cubic feet per second.
 * The ids name pond maker worksheets, ponds, outlet structures, scenarios, hydrographs and
 * elements.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer
{
    public interface IEngineWrapperForPondMaker
    {
        bool ComputeModel(int[] scenarioIds);
        bool GetPeakFlowAndVolumeFromHydrograph(int hydrographId, out double peakFlowCfs, out double volumeCubicFeet);
        bool GetTargetPeakFlowAndVolumeResultFromElement(int scenarioId, int elementId, PondMakerTargetSourceEnum targetSource, out double peakFlowCfs, out double volumeCubicFeet);
        bool GetDesignPeakFlowAndVolumeResultFromElement(int scenarioId, int elementId, out double peakFlowCfs, out double volumeCubicFeet);
        bool GetEstimatedPondVolume(int pondMakerId, PondMakerEstimatedStorageMethodEnum estimatedStorageMethod, out double[] volumesCubicFeet);
        bool ComputePondDimensionsForElevationTypes(int pondMakerId, out double[] elevationFeet, out double[] volumeCubicFeet);
        bool ComputePondDimensionsForPipeTypes(int pondMakerId, out double estimatedLengthOrDiamterFeet);
        bool ComputePondElevationVolumeCurve(int pondMakerId, int pondId, int scenarioId, out double pondTopElevationFeet, out double[] elevationsFeet, out double[] volumeCubicFeet);
        bool GetOutletStructureRatingCurve(int pondMakerId, int outletStructureId, int ratingCurveIndex, out double[] elevationsFeet, out double[] flowsCFS);
        bool GetRoutingResults(int pondMakerId, int scenarioId, int pondId, out double peakFlowCFS, out double peakVolumeCubicFeet, out double maxWaterElevationFeet, out double freeboardFeet, out double maxStorageCubicFet);
    }
}
