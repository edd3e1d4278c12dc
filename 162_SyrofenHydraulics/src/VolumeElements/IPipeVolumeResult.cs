/*
 * Holds settable elevation, upstream and downstream depths and areas, two lengths and the
 * resulting volume for one pipe.
 */
namespace Syrofen.Hydraulics.VolumeElements
{
    public interface IPipeVolumeResult
    {
        double Elevation { get; set; }

        double DepthUS { get; set; }

        double AreaUS { get; set; }

        double LengthS { get; set; }

        double LengthW { get; set; }

        double DepthDS { get; set; }

        double AreaDS { get; set; }

        double Volume { get; set; }
    }
}
