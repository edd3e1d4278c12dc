/*
 * Holds one return period row: its label text, its numeric ReturnEvent value and a Use flag, all
 * set by callers.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ReturnPeriodElement
    {
        #region Constructor

        public ReturnPeriodElement() { }

        #endregion Constructor

        #region Properties

        public bool Use { get; set; }
        public string ReturnPeriod { get; set; }
        public double ReturnEvent { get; set; }

        #endregion Properties
    }
}
