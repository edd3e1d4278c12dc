/*
 * Pairs an integer element id with a file name; the parameterless constructor leaves the id 0 and
 * the name null.
 */
namespace Syrofen.Calculations.SWMM5
{
    public class LIDResult
    {
        public LIDResult() { }
        public LIDResult(int elementID, string filename)
        {
            this.ElementId = elementID;
            this.Filename = filename;
        }
        public int ElementId { get; set; }
        public string Filename { get; set; }
    }
}
