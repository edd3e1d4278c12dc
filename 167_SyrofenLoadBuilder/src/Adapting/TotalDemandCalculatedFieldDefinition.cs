/*
 * Supplies a read-only calculated field whose value is the demand list manager's total demand. The
 * constructor keeps the manager and builds the flow conversion handler once, from the manager's
 * flow unit and the flow formatter. Each later read of the value goes back to the manager.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Adapting
{
    /// <summary>
    /// The summary page's read-only total of the load build's demands (the demand types' total,
    /// global multiplier applied), shown in the flow formatter.
    /// </summary>
    public class TotalDemandCalculatedFieldDefinition : CalculatedFieldDefinition
    {
        public TotalDemandCalculatedFieldDefinition(IEditorModel amodel, NumericPresentationManager anpm, DemandTypeListManager amanager)
            : base(amodel, anpm)
        {
            m_manager = amanager;
            m_handler = new NumericConversionHandler(amanager.FlowUnit,
                anpm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
        }

        public override string Name
        {
            get { return "TotalDemand"; }
        }

        protected override string DefaultLabel
        {
            get { return TextManager.Current["TotalDemand"]; }
        }

        protected override object GetValueAtBasic(int aposition)
        {
            // The total is recomputed before every read, so the field follows the current demand
            // types. The position argument is ignored because there is only one total.
            m_manager.ComputeTotalDemand();
            return m_manager.TotalDemand;
        }

        protected override NumericConversionHandler NumericConversionHandler
        {
            get { return m_handler; }
        }

        private readonly DemandTypeListManager m_manager;
        private readonly NumericConversionHandler m_handler;
    }
}
