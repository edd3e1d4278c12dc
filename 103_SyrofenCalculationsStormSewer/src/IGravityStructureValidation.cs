/*
 * Structure elevation checks. The short overload takes the invert and rim; the long one also takes
 * invertPlusHeight plus a conduit label and pipe location.
 */
namespace Syrofen.Calculations.StormSewer
{
    public interface IGravityStructureValidation : IElementValidation
    {
        void ValidateElevations(int id, double invertElevation, double rimElevation, bool isValidating);
        void ValidateElevations(int id, double invertElevation, double invertPlusHeight, double rimElevation, string conduitLabel, string pipeLocation, bool isValidating);
        /// <summary>
        /// Lets callers see afterwards whether an invert-above-rim notification was raised.
        /// </summary>
        bool HasInvertHigherThanRimMessage { get; }
    }
}
