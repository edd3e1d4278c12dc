/*
 * Computes a tap's connection elevation from its reference link. Both public methods store the tap
 * in a static field first. Every private helper reads the tap and its link through that field, so
 * the helpers only work after one of the public methods has run. The invert and rise at the tap
 * are the link's start values reduced by their slope times the distance from the start, scaled
 * when the link has a user-defined length.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public static class TapNodeElevationComputater
    {
        private static ITapNodeData _CurrentTapData;

        public static double ComputeElevationFromTap(ITapNodeData tapNodeData)
        {
            _CurrentTapData = tapNodeData;
            // Without a reference link the result is NaN.
            if (_CurrentTapData.ReferenceLinkData == null)
            {
                return double.NaN;
            }

            var phi = ComputePipeInvertAtTapPoint();

            return ComputeConnectionElevation(phi);
        }

        public static double ComputeLinkInvertAtTapLocation(ITapNodeData tapNodeData)
        {
            _CurrentTapData = tapNodeData;
            if (_CurrentTapData.ReferenceLinkData == null)
            {
                return double.NaN;
            }

            return ComputePipeInvertAtTapPoint();
        }


        private static double ComputeConnectionElevation(double invertAtTapPoint)
        {
            var riseAtTapPoint = GetAverageRise();
            switch (_CurrentTapData.TapConnectionType)
            {
                case TapConnectionTypeEnum.Center:
                    // With invert 99.7, rise 0.6 and delta 0.05, center gives 100.05, crown gives
                    // 100.35 and any other type gives 99.75.
                    return invertAtTapPoint + riseAtTapPoint / 2 + _CurrentTapData.ConnectionDelta;
                case TapConnectionTypeEnum.Crown:
                    return invertAtTapPoint + riseAtTapPoint + _CurrentTapData.ConnectionDelta;
                default:
                    return invertAtTapPoint + _CurrentTapData.ConnectionDelta;
            }
        }


        private static double GetAverageRise()
        {
            if (CurrentConduitData != null)
            {
                // A NaN rise at one end falls back to the rise at the other end; only when both
                // ends are set is the rise interpolated.
                if (double.IsNaN(CurrentConduitData.StartRise))
                {
                    return CurrentConduitData.StopRise;
                }
                else if (double.IsNaN(CurrentConduitData.StopRise))
                {
                    return CurrentConduitData.StartRise;
                }
                return GetValueAtTapPoint(CurrentConduitData.StartRise, CurrentConduitData.RiseSlope);
            }
            return double.NaN;
        }
       

        private static double ComputePipeInvertAtTapPoint()
        {
            if (CurrentConduitData != null)
            {
                return GetValueAtTapPoint(CurrentConduitData.StartInvert, CurrentConduitData.Slope);
            }
            return double.NaN;
        }

        private static double GetValueAtTapPoint(double startValue, double slope)
        {
            // A start invert of 100, slope 0.01 and 30 along give 99.7; with a scale of 1.2 the
            // result is 99.64.
            return startValue - slope * _CurrentTapData.LengthFromStartNode * GetCurrentConduitScaleFactor();
        }

        private static double GetCurrentConduitScaleFactor()
        {
            if (!CurrentConduitData.IsUserDefinedLength)
            {
                return 1;
            }
            // A user length of 120 over a scaled length of 100 gives a scale of 1.2; without a
            // user-defined length the scale is 1.
            return CurrentConduitData.UserDefinedLength / CurrentConduitData.ScaledLength;
        }


        private static ILinkData CurrentConduitData
        {
            get
            {
                return _CurrentTapData.ReferenceLinkData;
            }
        }
    }
}
