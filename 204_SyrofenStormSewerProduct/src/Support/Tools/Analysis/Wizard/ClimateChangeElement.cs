/*
 * Holds one ClimateChange value, zero unless given to the constructor.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ClimateChangeElement
    {
        public ClimateChangeElement() { }
        public ClimateChangeElement(double climateChange)
        {
            ClimateChange = climateChange;
        }

        public double ClimateChange { get; set; }
    }
}
