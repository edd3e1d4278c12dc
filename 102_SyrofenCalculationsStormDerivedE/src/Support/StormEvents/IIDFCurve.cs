/*
 * Contract for an IDF curve, exposing its label, return event, time and intensity arrays, and an
 * intensity lookup for a td value.
 */
namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public interface IIDFCurve
    {
        double[] IDFQ
        {
            get;
        }

        double[] IDFT
        {
            get;
        }

        string Label
        {
            get;
        }

        double ReturnEvent
        {
            get;
        }

        double GetIntensity( double td );
    }
}
