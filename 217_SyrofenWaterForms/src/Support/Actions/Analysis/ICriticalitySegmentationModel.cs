// Written for the build: the segmentation model that WaterActionFactory.GetOpenCriticalityAction and
// OpenCriticalityAction hand on to the criticality forms, which no file of the first commit declares.
// Its callers only pass it along, so it declares no members.
namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public interface ICriticalitySegmentationModel
    {
    }
}
