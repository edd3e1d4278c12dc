/*
 * Holds one labelled set of energy-cost summary figures; the label is fixed at construction, and
 * each figure is a settable double that starts at zero and is never computed here.
 */
namespace Syrofen.Water.Forms.Support.Support
{
    public class EnergyCostsScenarioSummaryResults
    {
        private string m_elementLabel;
        public EnergyCostsScenarioSummaryResults(string label)
        {
            m_elementLabel = label;
        }

        public string ElementLabel
        {
            get { return m_elementLabel; }
        }

        public double Energy { get; set; }
        public double EnergyCost { get; set; }
        public double DailyEnergyCost { get; set; }
        public double Volume { get; set; }
        public double UnitEnergyUse { get; set; }
        public double PeakDemandCost { get; set; }
        public double CarbonEmission { get; set; }
        public double RunDuaration { get; set; }
    }
}
