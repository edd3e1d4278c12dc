/*
 * Holds one storm duration row: a Duration value and a Use flag, both set by callers.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class DurationElement
    {
        #region Constructor

        public DurationElement() { }

        #endregion Constructor

        #region Properties

        public bool Use { get; set; }
        public double Duration { get; set; }

        #endregion Properties
    }
}
