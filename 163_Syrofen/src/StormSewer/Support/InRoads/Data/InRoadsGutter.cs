/*
 * Gutter link with no record fields of its own: its crown elevations and length are all reported
 * as 0.0, and its domain type is 10.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    public class InRoadsGutter : InRoadsLink
    {
        public InRoadsGutter()
        {
        }

        public override int DomainElementType()
        {
            return 10;
        }

        public override double GetDownstreamCrownElevation()
        {
            return 0.0;
        }

        public override double GetElementLength()
        {
            return 0.0;
        }

        public override string GetElementType()
        {
            return "Gutter";
        }

        public override double GetUpstreamCrownElevation()
        {
            return 0.0;
        }
    }
}
