/*
 * Abstract base that gives derived element records an integer ID and a label, both fixed at
 * construction.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public abstract class ElementData
    {
        public ElementData(int id, string label)
        {
            ID = id;
            Label = label;
        }

        public int ID { get; private set; }
        public string Label { get; private set; }
    }
}
